/*
 * Runs a tabbed announcement window whose second tab lets the player claim one challenge ticket
 * per calendar day. Start selects tab 0 and wires a click on the shader object to close the
 * window. OnBtnCallback switches tabs and, for tab 1, refreshes the claim state. TakeBtnCallback
 * grants the ticket, stamps today's year and day-of-year into PersonInfoManager, saves through
 * DataManager, then refreshes so the claim button hides.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using FrameWork;

public class AnnouncementBox : BaseUI
{
    public GameObject[] btnsOn;
    public GameObject[] btnsOff;
    public GameObject[] contentPanels;

    public GameObject takeBtn;
    public GameObject haveTakeLabel;

    public GameObject shader;

    protected override void Start()
    {
        OnBtnCallback(0);
        // The click handler closes the window only when the clicked object is named "Shader", so
        // this shader object must keep that name.
        EventListen.GetEventListen(shader.gameObject).onClick += ButtonClick;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    private void ButtonClick(GameObject gameObject, BaseEventData baseEventData)
    {
        string objName = gameObject.name;

        if (objName == "Shader")
        {
            Close();
        }
       
    }

    private void RefreshTickStatus()
    {
        int year = (System.DateTime.Now).Year;
        int day = (System.DateTime.Now).DayOfYear;

        // Both year and day-of-year must match, since day 45 of one year would otherwise count as
        // already claimed on day 45 of the next. Both values come from local time.
        bool isTodaySignUp = FrameWork.Singleton<PersonInfoManager>.Instance.takeTickInfo.signUpYear == year && FrameWork.Singleton<PersonInfoManager>.Instance.takeTickInfo.signDay == day;

        Debug.Log(isTodaySignUp + "====isTodaySignUp=====");

        takeBtn.SetActive(!isTodaySignUp);
        haveTakeLabel.SetActive(isTodaySignUp);
    }

    public void OnBtnCallback(int idx)
    {
        // btnsOff and contentPanels are indexed with btnsOn's length, so they need at least as
        // many entries; with idx 1, only btnsOn[1] and contentPanels[1] are shown and every other
        // btnsOff entry is shown.
        for (int i = 0; i < btnsOn.Length; i++)
        {
            btnsOn[i].SetActive((i == idx));
            btnsOff[i].SetActive(!(i == idx));
            contentPanels[i].SetActive((i == idx));
        }

        // Tab 1 holds the ticket claim, so its button state is recomputed each time that tab
        // opens.
        if (idx == 1)
        {
            RefreshTickStatus();
        }
    }

    public void OnExitBtn()
    {
        Close();
    }

    public void TakeBtnCallback()
    {
        FrameWork.Singleton<PersonInfoManager>.Instance.ChangeTicketValue(1);
        FrameWork.Singleton<PlazaManager>.Instance.showHintDelegate("恭喜获得挑战券 X1", 0, -1);

        int year = (System.DateTime.Now).Year;
        int day = (System.DateTime.Now).DayOfYear;

        FrameWork.Singleton<PersonInfoManager>.Instance.takeTickInfo.cnt = 1;
        FrameWork.Singleton<PersonInfoManager>.Instance.takeTickInfo.signUpYear = year;
        FrameWork.Singleton<PersonInfoManager>.Instance.takeTickInfo.signDay = day;

        FrameWork.SingletonMonoBehaviour<DataManager>.Instance.SaveTakeTicketInfo();

        // Refreshing right after saving swaps the claim button for the already-taken label.
        RefreshTickStatus();
    }
}
