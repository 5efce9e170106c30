/*
 * Shows the end-of-level score screen. On start it reads the level name, scores, counts, used time
 * and star count from the GameManager singleton and draws them as sprite digits. It then reveals
 * three hidden panels one after another with timed Invoke calls, each with a star sound. Its
 * button handlers restart, exit or advance the level. Sharing hides the buttons until the share
 * callback, or a click on the box, shows them again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using FrameWork;

public class GameSettlementBox : BaseUI
{
    public GameObject[] titleImages;
    public GameObject[] launchScoreImages;
    public GameObject[] timeScoremages;
    public GameObject[] collisionScoreImages;
    public GameObject[] totalScoreImages;
    public Sprite[] scoreNumberSprs;
    public Sprite[] numberSprs;
    public Sprite[] levelNumberSprs;
    public Sprite[] totalScoreNumberSprs;
    public UnityEngine.UI.Image launchTimeText;
    public GameObject[] collisionTimeImages;
    public GameObject[] useTimeImages;
    public GameObject[] threePanels;
    public GameObject[] starImages;
    public GameObject[] visibleChangeBtns;
    /// <summary>
    /// Start fills the data, then hides the panels so the delayed calls can reveal them. The delays
    /// set the sequence, not the order of the calls: the first panel appears at 0.3 s, the second
    /// at 0.8 s and the third at 1.3 s.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        RefreshData();
        threePanels[0].SetActive(false);
        threePanels[1].SetActive(false);
        threePanels[2].SetActive(false);
        Singleton<MusicMgr>.Instance.PlayEffect("GameSettlement");
        Invoke("ShowThree", 1.3f);
        Invoke("ShowSecond", 0.8f);
        Invoke("ShowFirst", 0.3f);
        EventListen.GetEventListen(this.gameObject).onClick += ButtonClick;
        
    }

    /// <summary>
    /// A click anywhere on the box's own GameObject brings back the buttons that OnShareBtn hid.
    /// </summary>
    void ButtonClick(GameObject gameObject, BaseEventData baseEventData)
    {
        ChangeBtnsVisible(true);
    }

    void ChangeBtnsVisible(bool value)
    {
        foreach (var item in visibleChangeBtns)
        {
            item.SetActive(value);
        }
    }

    void ShowThree()
    {
        Singleton<MusicMgr>.Instance.PlayEffect("star_3");
        threePanels[2].SetActive(true);
        
    }

    void ShowSecond()
    {
        Singleton<MusicMgr>.Instance.PlayEffect("star_2");
        threePanels[1].SetActive(true);
    }

    void ShowFirst()
    {
        Singleton<MusicMgr>.Instance.PlayEffect("star_1");
        threePanels[0].SetActive(true);
    }

    void RefreshData()
    {
        var titleInfo = Tools.GetNumberListWithInt(int.Parse(Singleton<GameManager>.Instance.level.Name));
        // Pads a one-entry level list to two entries so the title fills both slots. For example,
        // [7] becomes [7, 0], then [7, 7], then [0, 7].
        if (titleInfo.Count == 1)
        {
            titleInfo.Add(0);
            titleInfo[1] = titleInfo[0];
            titleInfo[0] = 0;
        }
        Tools.ShowNumberWithSprs(titleInfo, titleImages, levelNumberSprs, true);
        Tools.ShowNumberWithSprs(Tools.GetNumberListWithInt(Singleton<GameManager>.Instance.totalScore), totalScoreImages, totalScoreNumberSprs, true);
        Tools.ShowNumberWithSprs(Tools.GetNumberListWithInt(Singleton<GameManager>.Instance.colliderScore), collisionScoreImages, scoreNumberSprs, true);
        Tools.ShowNumberWithSprs(Tools.GetNumberListWithInt(Singleton<GameManager>.Instance.timeScore), timeScoremages, scoreNumberSprs, true);
        Tools.ShowNumberWithSprs(Tools.GetNumberListWithInt(Singleton<GameManager>.Instance.launchScore), launchScoreImages, scoreNumberSprs, true);
        
        // Picks one sprite directly by launchTime, so launchTime must be a valid index into
        // numberSprs.
        launchTimeText.sprite = numberSprs[Singleton<GameManager>.Instance.launchTime];
        Tools.ShowNumberWithSprs(Tools.GetNumberListWithInt(Singleton<GameManager>.Instance.collisionCnt), collisionTimeImages, numberSprs, true);
        // usedTime is truncated to whole units before it is split, so 12.9 shows as 12.
        Tools.ShowNumberWithSprs(Tools.GetNumberListWithInt((int)Singleton<GameManager>.Instance.usedTime), useTimeImages, numberSprs, true);
        // Star i is shown only while starCnt exceeds i. With starCnt 2, stars 0 and 1 show and any
        // later ones are hidden.
        for (int i = 0; i < starImages.Length; i++)
        {
            starImages[i].SetActive(Singleton<GameManager>.Instance.starCnt > i);
        }
    }

    protected override void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps GameShareBack attached only while
        // the box is enabled.
        Singleton<ShareManager>.Instance.gameShareBack += GameShareBack;
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        Singleton<ShareManager>.Instance.gameShareBack -= GameShareBack;
        base.OnDisable();
    }
    void GameShareBack()
    {
        ChangeBtnsVisible(true);
    }
    void Clear()
    {
        // Cancels the pending reveal calls before closing, so no panel or star sound is triggered
        // after the box closes.
        CancelInvoke();
        Close();
    }
    //---------button callback-----------
    public void OnShareBtn()
    {
        Debug.Log("==========OnShareBtn==============");
        // The buttons stay hidden until GameShareBack runs or the box is clicked.
        ChangeBtnsVisible(false);
        Singleton<GameSDK>.Instance.shareType = 2;
        Singleton<GameSDK>.Instance.WChatShareWithScreen();
    }
    public void OnAgainBtn()
    {
        Singleton<GameManager>.Instance.PlayAgain();
        Clear();
    }
    public void OnExitBtn()
    {
        Singleton<GameManager>.Instance.ExitRoom();
    }
    public void OnNextLevelBtn()
    {
        // If the saved star list has no entry past the current map, the next level must be
        // unlocked first. The loop sums the star values of the five entries ending at curMapIdx
        // and skips any that are not above zero. With curMapIdx 9 it reads indices 5 to 9, and
        // stars 3, 2, 2, 2, 1 add up to 10, which meets the threshold.
        if (Singleton<PersonInfoManager>.Instance.gameInfo.levelStarList.Count <= Singleton<PlazaManager>.Instance.curMapIdx + 1)
        {
            int totalStar = 0;
            for (int i = 1; i <= 5; i++)
            {
                if (Singleton<PersonInfoManager>.Instance.gameInfo.levelStarList[Singleton<PlazaManager>.Instance.curMapIdx + i - 5] > 0)
                    totalStar += Singleton<PersonInfoManager>.Instance.gameInfo.levelStarList[Singleton<PlazaManager>.Instance.curMapIdx + i - 5];
            }
            if (totalStar >= 10)
            {
                if (Singleton<PersonInfoManager>.Instance.gameInfo.levelStarList.Count < Singleton<PlazaManager>.Instance.mapCnt)
                {
                    Singleton<PersonInfoManager>.Instance.UnlockStar();
                    // After UnlockStar, the method calls itself so the same checks run again.
                    OnNextLevelBtn();
                }
                else
                {
                    Singleton<GameManager>.Instance.showHintBox("当前是最后一关了", 0, 0);
                }
            }
            else
            {
                Singleton<GameManager>.Instance.showHintBox("请提高通关评价，解锁关卡", 0, 0);
            }
            return;
        }
        else if (Singleton<PlazaManager>.Instance.mapCnt <= Singleton<PlazaManager>.Instance.curMapIdx + 1)
        {
            Singleton<GameManager>.Instance.showHintBox("当前是最后一关了", 0, 0);
            return;
        }
        Singleton<GameManager>.Instance.PlayNextLevel();
        // Runs after PlayNextLevel. It cancels the pending reveals and closes this box.
        Clear();
    }
}
