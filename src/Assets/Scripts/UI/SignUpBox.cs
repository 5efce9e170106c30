/*
 * Shows a seven-day sign-in calendar and pays diamonds from awardDiamond for the claimed day.
 * PersonInfoManager.signUpInfo holds signDay, the index of the next day to claim (wrapping from 6
 * to 0), plus the year and day of year of the last claim. RefreshData paints each day button from
 * those values and today's date. A normal claim pays at once. The award button sets isDoubleAward,
 * so DealWithSignUp plays an ad and leaves the payment to SignUpDoubleAward, which ADManager
 * invokes through signUpDoubleAward.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;


public class SignUpBox : BaseUI
{    
    [SerializeField]
    private GameObject[] dayBtns;
     [SerializeField]
    private Image bg;
    [SerializeField]
    private Image shader;
    [SerializeField]
    private Button signUpBtn;
    [SerializeField]
    private Button awardBtn;
    [SerializeField]
    private Button exitBtn;
    /// <summary>
    /// Diamonds for day indexes 0–6. The list needs all seven entries because signDay runs from 0
    /// to 6.
    /// </summary>
    private List<int>  awardDiamond = new List<int>(7){20,40,60,80,100,120,150};
    private bool isDoubleAward = false;
    /// <summary>
    /// Holds the day index while the double-award ad plays; SignUpDoubleAward reads it and then
    /// resets it to 0.
    /// </summary>
    private int curSignBtnIdx;

    protected override void Start()
    {
        base.Start();
        EventListen.GetEventListen(bg.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(shader.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(signUpBtn.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(awardBtn.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(exitBtn.gameObject).onClick += ButtonClick;
        // This handler is added here and removed in OnDisable.
        Singleton<ADManager>.Instance.signUpDoubleAward +=SignUpDoubleAward;
         RefreshData();
    }

   void SignUpDoubleAward() { //签到双倍获得钻石完成回调

       int curYear = DateTime.Now.Year;
        int curDayOfYear = DateTime.Now.DayOfYear;
        // Pays double, e.g. day index 3 pays 80 × 2 = 160.
        int diamond = awardDiamond[curSignBtnIdx]*2;
        Singleton<PersonInfoManager>.Instance.ChangeGoldDiamondValue(diamond);
        int nextSignDay = curSignBtnIdx + 1;
        // After day index 6 the cycle restarts at 0.
        if (nextSignDay > 6)
        {
            nextSignDay = 0;
        }
        Singleton<PersonInfoManager>.Instance.ChangeSignInfo(nextSignDay, curYear, curDayOfYear);
        PlazaScene.Instance.ShowHintBox("签到成功，恭喜获得钻石 " + diamond, 0, -1);
    
        RefreshData();
        curSignBtnIdx = 0;
   }
    

    void RefreshData()
    {
        int signUpYear = Singleton<PersonInfoManager>.Instance.signUpInfo.signUpYear;
        int signDayOfYear = Singleton<PersonInfoManager>.Instance.signUpInfo.signDayOfYear;
        int curYear = DateTime.Now.Year;
        int curDayOfYear = DateTime.Now.DayOfYear;
        // A day counts as claimed today only when both year and day of year match, so the same day
        // of year in an earlier year does not count.
        bool isTodaySignUp = signUpYear == curYear && signDayOfYear == curDayOfYear;
        for (int i = 0; i < Singleton<PersonInfoManager>.Instance.signUpInfo.signDay; i++)
        {
            ChangeDayBtnhStatus(i, 1);
        }
        if (!isTodaySignUp)
        {
            // An unclaimed today gets state 3, the star. After a claim the slot is grey (state 2),
            // because signDay already points at the next slot. Example: signDay 2, claimed today,
            // shows days 0–1 checked and days 2–6 grey.
            ChangeDayBtnhStatus(Singleton<PersonInfoManager>.Instance.signUpInfo.signDay, 3);
        }
        else
        {
            ChangeDayBtnhStatus(Singleton<PersonInfoManager>.Instance.signUpInfo.signDay, 2);
        }
        for (int i = Singleton<PersonInfoManager>.Instance.signUpInfo.signDay + 1; i < 7; i++)
        {
            ChangeDayBtnhStatus(i, 2);
        }
    }

    void ChangeDayBtnhStatus(int btnIdx, int value)
    {
        switch (value)
        {
            case 1:
                dayBtns[btnIdx].GetComponent<Image>().color = new Color(255, 255, 255, 255);
                dayBtns[btnIdx].GetComponent<RectTransform>().Find("Check").gameObject.SetActive(true);
                dayBtns[btnIdx].GetComponent<RectTransform>().Find("Star").gameObject.SetActive(false);
                break;
            case 2:
                dayBtns[btnIdx].GetComponent<Image>().color = Color.gray;
                dayBtns[btnIdx].GetComponent<RectTransform>().Find("Check").gameObject.SetActive(false);
                dayBtns[btnIdx].GetComponent<RectTransform>().Find("Star").gameObject.SetActive(false);
                break;
            // State 3 shows the star but leaves Check in whatever state it was.
            case 3:
                dayBtns[btnIdx].GetComponent<Image>().color = new Color(255, 255, 255, 255);
                dayBtns[btnIdx].GetComponent<RectTransform>().Find("Star").gameObject.SetActive(true);
                break;
            default:
                break;
        }

    }
    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        Singleton<ADManager>.Instance.signUpDoubleAward -= SignUpDoubleAward;
        base.OnDisable();
    }
    
    void ButtonClick(GameObject gameObject, UnityEngine.EventSystems.BaseEventData baseEventData)
    {
        Debug.Log(gameObject.name + "=====gameObject.name=====");
        switch (gameObject.name)
        {
            case "SignUp":
                OnSignUpBtn();
                break;
            case "Shader":
                OnExitBtn();
                break;
            case "AwardBtn":
                GetAwardBtn();
                break;
            case "ExitBtn":
                OnExitBtn();
                break;
        }
    }

    void OnExitBtn()
    {
        Close();
    }
     void GetAwardBtn()
    {
        // The flag stays set only for this synchronous call. DealWithSignUp also clears it, so a
        // later click takes the single payout.
        isDoubleAward = true;
        OnSignUpBtn();
        isDoubleAward = false;
    }

    void DealWithSignUp(int btnIdx)
    {
        int signUpYear = Singleton<PersonInfoManager>.Instance.signUpInfo.signUpYear;
        int signDayOfYear = Singleton<PersonInfoManager>.Instance.signUpInfo.signDayOfYear;
        int curYear = DateTime.Now.Year;
        int curDayOfYear = DateTime.Now.DayOfYear;
        bool isTodaySignUp = signUpYear == curYear && signDayOfYear == curDayOfYear;
        // Only the slot equal to signDay can be claimed. Earlier and later slots each show a
        // different hint instead.
        if (btnIdx == Singleton<PersonInfoManager>.Instance.signUpInfo.signDay)
        {
            if (!isTodaySignUp)
            {
                // Single payout: the diamonds are paid, signDay advances, and today's date is
                // stored at once before the calendar is repainted.
                if(!isDoubleAward){
                     int diamond = awardDiamond[btnIdx];
                    Singleton<PersonInfoManager>.Instance.ChangeGoldDiamondValue(diamond);
                    int nextSignDay = btnIdx + 1;
                    if(nextSignDay > 6){
                        nextSignDay = 0;
                    }
                    Singleton<PersonInfoManager>.Instance.ChangeSignInfo(nextSignDay, curYear, curDayOfYear);
                    PlazaScene.Instance.ShowHintBox("签到成功，恭喜获得钻石 " + diamond, 0, -1);
                    RefreshData();
                    return;
                    
                }
                curSignBtnIdx = btnIdx;
// The double payout is deferred. Nothing in signUpInfo changes until the ad flow invokes
// SignUpDoubleAward.
Singleton<ADManager>.Instance.Play5AD();
                    isDoubleAward = false;
                
            }
            else
            {
                // The signDay slot has already been claimed today.
                PlazaScene.Instance.ShowHintBox("还不能签到", 0, -1);
            }
        }
        else if (btnIdx < Singleton<PersonInfoManager>.Instance.signUpInfo.signDay)
        {
            PlazaScene.Instance.ShowHintBox("您已经签到了", 0, -1);
        }
        else if(btnIdx > Singleton<PersonInfoManager>.Instance.signUpInfo.signDay)
        {
             PlazaScene.Instance.ShowHintBox("还不能签到", 0, -1);
        }
    }

    public void DayBtn(int dayIdx)
    {
        DealWithSignUp(dayIdx);
    }

    void OnSignUpBtn()
    {
        int signUpYear = Singleton<PersonInfoManager>.Instance.signUpInfo.signUpYear;
        int signDayOfYear = Singleton<PersonInfoManager>.Instance.signUpInfo.signDayOfYear;
        int curYear = DateTime.Now.Year;
        int curDayOfYear = DateTime.Now.DayOfYear;
        if (signUpYear == curYear && signDayOfYear == curDayOfYear)
        {
            // When today is already claimed, this passes signDay - 1 (or -1 after the wrap to 0).
            // That lands in DealWithSignUp's lower branch, so the click shows a hint instead of
            // claiming.
            DealWithSignUp(Singleton<PersonInfoManager>.Instance.signUpInfo.signDay - 1);

        }
        else
        {
            DealWithSignUp(Singleton<PersonInfoManager>.Instance.signUpInfo.signDay);

        }
    }
}
