/*
 * Shows an achievement window with three tabs, each listing the achievements whose type matches
 * the tab index. Selecting a tab scrolls back to the top and rebuilds the list: stale items are
 * destroyed, one prefab is created per match, and the content height is sized to fit. While the
 * window is enabled, PlazaManager's refreshAchievement event rebuilds the list in place and keeps
 * the scroll position. Start wires the background, shader and exit clicks to ButtonClick, but only
 * the exit button acts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using FrameWork;

public class AchievementBox : FrameWork.BaseUI
{
    [SerializeField]
    private Image bg;
    [SerializeField]
    private Image shader;
    [SerializeField]
    private GameObject[] menuBtns;
    [SerializeField]
    private GameObject scrollviewContent;
    [SerializeField]
    private GameObject achievementBtnPrefab;
    [SerializeField]
    private GameObject exitBtn;
    public GameObject[] selectedBtns;
    public GameObject[] unselectedBtns;

    /// <summary>
    /// The achievement type currently shown. It is 0, 1 or 2, matching the tab loop and
    /// DealWithUnlock.
    /// </summary>
    private int curBtnIdx = 0;

    /// <summary>
    /// Holds the items made by the last rebuild so the next rebuild can destroy them.
    /// </summary>
    private List<GameObject> contentItemList = new List<GameObject>(50);

    /// <summary>
    /// Item i sits at basePos - i * offsetPos: item 0 at y -80, item 1 at -230, item 2 at -380.
    /// </summary>
    private Vector2 basePos = new Vector2(0f,-80f);
    private Vector2 offsetPos = new Vector2(0f,150f);
    protected override void Start()
    {
        base.Start();
        EventListen.GetEventListen(bg.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(shader.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(exitBtn.gameObject).onClick += ButtonClick;

        // Opening on tab 0 runs the first build.
        OnMenuBtncCallback(0);
    }

    public void OnMenuBtncCallback(int idx)
    {
        // Assumes exactly three tabs; selectedBtns and unselectedBtns each need at least three
        // entries.
        for (int i = 0; i < 3; i++)
        {
            selectedBtns[i].SetActive(i == idx);
            unselectedBtns[i].SetActive(i != idx);
        }

        curBtnIdx = idx;

        // Resetting y to 0 before the rebuild puts a new tab at the top, because
        // RefreshScrollviewContent saves and restores whatever y it finds.
        scrollviewContent.transform.localPosition = new Vector3(scrollviewContent.transform.localPosition.x
                                                            ,0, scrollviewContent.transform.localPosition.z);

        RefreshScrollviewContent();
    }

    void RefreshScrollviewContent()
    {
        float curPosY = scrollviewContent.transform.localPosition.y;
        List<AchievementItem> showAchievementInfoList = new List<AchievementItem>(50);

        foreach (AchievementItem item in FrameWork.Singleton<AchievementManager>.Instance.achievementItemList)
        {
            if (item.achievementType == curBtnIdx)
            {
                showAchievementInfoList.Add(item);
            }
        }

        foreach (GameObject obj in contentItemList)
        {
            Destroy(obj);
        }
        contentItemList.Clear();

        for (int i = 0; i < showAchievementInfoList.Count; i++)
        {
            CreateOneAchievementBtn(showAchievementInfoList[i], i);
        }

        // The height reaches from the top to the last item, plus 70 of margin. For 3 items that is
        // 80 + 300 + 70 = 450; for 1 item it is 150, and for 0 items it is 0, both raised to the
        // 405 minimum.
        var maxOffsitY = -basePos.y + offsetPos.y * (showAchievementInfoList.Count - 1) + 60f + 10f;
        if( maxOffsitY <= 405f )
        {
            maxOffsitY = 405f;
        }

        // Restores the saved scroll position, so an event-driven rebuild does not jump the view.
        scrollviewContent.transform.localPosition = new Vector3(scrollviewContent.transform.localPosition.x
                                                    , curPosY, scrollviewContent.transform.localPosition.z);

        scrollviewContent.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(scrollviewContent.gameObject.GetComponent<RectTransform>().sizeDelta.x, maxOffsitY);
    }

    void DealWithUnlock( AchievementItem info )
    {
        // Type 0 selects a ball, type 1 a star and type 2 a ground, each using the achievement's
        // id.
        if (info.achievementType == 0)
        {
            FrameWork.Singleton<PersonInfoManager>.Instance.ChangeUseBallId(info.achievementId);
        }
        else if (info.achievementType == 1)
        {
            FrameWork.Singleton<PersonInfoManager>.Instance.ChangeUseStarId(info.achievementId);
        }
        else if (info.achievementType == 2)
        {
            FrameWork.Singleton<PersonInfoManager>.Instance.ChangeUseGroundId(info.achievementId);
        }
    }

    void CreateOneAchievementBtn(AchievementItem info, int idx)
    {
        GameObject tmp = GameObject.Instantiate(achievementBtnPrefab);

        // Setting localPosition before SetParent with worldPositionStays false keeps the value as
        // the local offset under the content.
        tmp.transform.localPosition = basePos - idx * offsetPos;
        tmp.transform.SetParent(scrollviewContent.transform, false);
        contentItemList.Add(tmp);
        tmp.GetComponent<AchievementBtn>().RefreshInfo(info,idx);
    }

    protected override void OnEnable()
    {
        // Subscribing only while enabled means hidden windows are not rebuilt; OnDisable removes
        // the handler so the event does not keep this box.
        FrameWork.Singleton<PlazaManager>.Instance.refreshAchievement += RefreshScrollviewContent;
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        FrameWork.Singleton<PlazaManager>.Instance.refreshAchievement -= RefreshScrollviewContent;
        base.OnDisable();
    }

    //对于三个Btn绑定的公用的回调可以通过当前点击的物体名称判断出具体物体
    private void ButtonClick(GameObject gameObject, BaseEventData baseEventData)
    {
        // The three sources are told apart by GameObject name, so the exit button must be named
        // exactly "ExitBtn"; clicks on the background or shader do nothing.
        string objName = gameObject.name;

        if (objName == "ExitBtn")
        {
            Close();
        }
    }
}
