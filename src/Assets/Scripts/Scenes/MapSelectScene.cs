/*
 * Builds the level selection grid. Each map becomes a button in rows of five, and after each full
 * row comes a reward box whose state comes from the stars in levelStarList. Awake builds the grid,
 * Start subscribes to manager events, and ClearDelegates removes them when a game starts or the
 * player exits. PersonInfoManager's refreshMapBtns rebuilds the grid through CreateMapsBtnWithPos,
 * which keeps the scroll position. Hint boxes and the item box are spawned into hintBoxPanel.
 */
using FrameWork;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapSelectScene : SingletonMonoBehaviour<MapSelectScene>
{
    public GameObject mapPrefab;
    public GameObject mapPanel;
    public Transform scrollviewContent;
    public GameObject hintBoxPanel;
    public GameObject getItemBoxPrefab;
    public GameObject hintBoxPrefab;
    public GameObject boxPrefab;

    /// <summary>
    /// First button's position in content space; offsetSize holds the column and row steps.
    /// </summary>
    Vector2 basePos = new Vector2(145, -80);
    Vector2 offsetSize = new Vector2(200, 180);
    List<GameObject> mapBtnList = new List<GameObject>(100);
    List<GameObject> boxBtnList = new List<GameObject>(100);

    /// <summary>
    /// Buttons per row, which is also the number of levels each box covers.
    /// </summary>
    int maxRowCnt = 5;

    void Awake()
    {
        CreateMapsBtn();
    }

    /// <summary>
    /// Destroys all buttons and boxes so a rebuild starts empty.
    /// </summary>
    public void ClearList()
    {
        foreach (var btn in mapBtnList)
        {
            GameObject.Destroy(btn);
        }
        foreach(var box in boxBtnList)
        {
            GameObject.Destroy(box);
        }
        mapBtnList.Clear();
        boxBtnList.Clear();
    }

    private void Start()
    {
        // The managers are singletons that outlive this scene, so these handlers are removed by
        // ClearDelegates when the scene is left.
        Singleton<PlazaManager>.Instance.showHintDelegate += ShowHintBox;
        Singleton<GameManager>.Instance.enterGameStart += GameStart;
        Singleton<PersonInfoManager>.Instance.refreshMapBtns += CreateMapsBtnWithPos;
        Singleton<AchievementManager>.Instance.finishAchievement += ShowFinishAchievement;
    }

    private void ClearDelegates()
    {
        Singleton<AchievementManager>.Instance.finishAchievement -= ShowFinishAchievement;
        Singleton<PlazaManager>.Instance.showHintDelegate -= ShowHintBox;
        Singleton<GameManager>.Instance.enterGameStart -= GameStart;
        Singleton<PersonInfoManager>.Instance.refreshMapBtns -= CreateMapsBtnWithPos;
    }

    public void ShowFinishAchievement(string info)
    {
        // hintType 0 gives a plain box with no exit action.
        ShowHintBox(info, 0, -1);
    }

    private void GameStart()
    {
        ClearDelegates();
    }

    private void EnterGameScene()
    {
        Debug.Log("=========EnterGameScene========");
        SceneManager.LoadScene(2);
    }

    public void ShowHintBox(string content,int hintType, int goodType)
    {
        GameObject hintBoxGo = GameObject.Instantiate(hintBoxPrefab);
        hintBoxGo.transform.SetParent(hintBoxPanel.transform, false);
        hintBoxGo.GetComponent<HintBox>().InitInfo(content);
        // Only type 2 attaches EnterGameScene, which loads scene 2, as an exit action of the box.
        if (hintType == 2)
        {
            hintBoxGo.GetComponent<HintBox>().AddAllExitAction(EnterGameScene);
        }
    }

    public void CreateGetItemBox()
    {
        GameObject.Instantiate(getItemBoxPrefab).transform.SetParent(hintBoxPanel.transform, false);

        Singleton<ADManager>.Instance.LoadRewardVideoAD();
    }

    private void CreateMapsBtnWithPos()
    {
        // The position is saved and restored around the rebuild so the view stays where the player
        // left it.
        Vector3 pos = scrollviewContent.localPosition;
        CreateMapsBtn();
        scrollviewContent.localPosition = pos;
    }

    private void CreateMapsBtn()
    {
        ClearList();
        for (int i = 0; i < Singleton<PlazaManager>.Instance.mapCnt; i++)
        {
            CreateOneMapBtn(i);
            // A box follows every fifth map and is indexed by the number of maps so far: 5, 10,
            // 15. With 12 maps, boxes 5 and 10 are made and the last two maps have none.
            if ((i + 1) % maxRowCnt == 0)
            {
                CreateOneBoxBtn(i + 1);
            }
        }
        RefreshContentSize();
    }

    private void CreateOneBoxBtn(int idx)
    {
        int curRowPos = 0;
        int curColPos = 0;
        GameObject curBoxGo = GameObject.Instantiate(boxPrefab);
        curBoxGo.transform.SetParent(scrollviewContent, false);
        // Box 5 sits in row 0 and box 10 in row 1, both at x = 145 + 190*5 = 1095, past the five
        // map columns. Box 10 goes to (1095, -260).
        curColPos = (idx / maxRowCnt) - 1;
        curRowPos = maxRowCnt;
        float offsetPos = 190;
        curBoxGo.transform.localPosition = new Vector3(basePos.x + (offsetPos * curRowPos), basePos.y - offsetSize.y * curColPos, 0);
        // If all five levels of its row have entries, the box gets their summed stars, ignoring
        // non-positive values. With stars 3,2,0,1,3 for levels 5-9, box 10 gets 9.
        if (Singleton<PersonInfoManager>.Instance.gameInfo.levelStarList.Count >= idx)
        {
            int boxStarCnt = 0;
            for (int i = 0; i < 5; i++)
            {
                if (Singleton<PersonInfoManager>.Instance.gameInfo.levelStarList[(idx + i) - 5] > 0)
                {
                    boxStarCnt += Singleton<PersonInfoManager>.Instance.gameInfo.levelStarList[(idx + i) - 5];
                }
            }
            curBoxGo.GetComponent<MapSelectedBox>().InitData(boxStarCnt, idx);
        }
        else if (Singleton<PersonInfoManager>.Instance.gameInfo.levelStarList.Count >= idx-5)
        {
            int haveStarCnt = 0;
            if (idx>5)
            {
                for (int i = 0; i < 5; i++)
                {
                    if (Singleton<PersonInfoManager>.Instance.gameInfo.levelStarList[(idx + i) - 10] > 0)
                    {
                        haveStarCnt += Singleton<PersonInfoManager>.Instance.gameInfo.levelStarList[(idx + i) - 10];
                    }
                }
            }
            if (haveStarCnt >= 10)
            {
                curBoxGo.GetComponent<MapSelectedBox>().InitData(-1, idx);
            }
            else
            {
                curBoxGo.GetComponent<MapSelectedBox>().InitData(-2, idx);
            }
        }
        else
        {
            // Rows not reached at all also get -2.
            curBoxGo.GetComponent<MapSelectedBox>().InitData(-2, idx);
        }
        boxBtnList.Add(curBoxGo);
    }

    private void RefreshContentSize()
    {
        int createrMapCnt = mapBtnList.Count;
        // The height uses the first button's size, so with no maps it is left unchanged.
        if (createrMapCnt == 0)
        {
            return;
        }
        float btnInterval = 10f;
        float oneBtnHeight = mapBtnList[0].GetComponent<RectTransform>().sizeDelta.y + 45;
        // Row count rounded up, so 12 maps give 3 rows.
        int twoColCnt = createrMapCnt / maxRowCnt;
        if (mapBtnList.Count % maxRowCnt > 0)
        {
            twoColCnt += 1;
        }
        // The height reaches from the top to half a button below the last row plus a margin, and
        // is never below 655. With 12 maps and 150-high buttons: 80 + 360 + 97.5 + 10 = 547.5,
        // raised to 655.
        float contentHeight = -basePos.y + offsetSize.y * (twoColCnt-1) + oneBtnHeight/2 + btnInterval;
        if (contentHeight < 655)
        {
            contentHeight = 655;
        }
        scrollviewContent.GetComponent<RectTransform>().sizeDelta = new Vector2(scrollviewContent.GetComponent<RectTransform>().sizeDelta.x, contentHeight);
    }

    private void CreateOneMapBtn(int idx)
    {
        Level curMap = Singleton<PlazaManager>.Instance.GetOneMapWithIdx(idx);
        int curRowPos = 0;
        int curColPos = 0;

        GameObject curMapGo = GameObject.Instantiate(mapPrefab);
        curMapGo.transform.SetParent(scrollviewContent, false);
        // Row is idx / 5 and column is idx % 5, so map 7 lands at (145 + 200*2, -80 - 180*1) =
        // (545, -260).
        curColPos = idx / maxRowCnt;
        curRowPos = idx % maxRowCnt;
        curMapGo.transform.localPosition = new Vector3(basePos.x + offsetSize.x * curRowPos, basePos.y - offsetSize.y * curColPos, 0);
        mapBtnList.Add(curMapGo);
        // -2 marks a level with no star entry yet; otherwise the stored count is passed on.
        int starCnt = -2;
        if (Singleton<PersonInfoManager>.Instance.gameInfo.levelStarList.Count > idx)
        {
            starCnt = Singleton<PersonInfoManager>.Instance.gameInfo.levelStarList[idx];
        }
        curMapGo.GetComponent<MapSelectedBtn>().InitInfo(curMap, idx, starCnt);
    }

    public void OnExitCallback()
    {
        // Loads scene 1 and drops the manager subscriptions.
        SceneManager.LoadScene(1);
        ClearDelegates();
    }
}
