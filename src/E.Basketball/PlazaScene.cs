/*
 * Runs the main menu scene: it opens popups such as the mall, achievements and settings under one
 * panel, animates two buttons, and redraws the diamond and ticket counts every frame. Awake
 * publishes the instance in a static field so other components can show hint boxes. Start
 * subscribes to events on AchievementManager and PlazaManager, and each scene change here calls
 * ClearDelegates so those singletons drop their handlers for this object.
 */
using UnityEngine.SceneManagement;
using System;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;


public class PlazaScene : MonoBehaviour {

    private static PlazaScene _instance;
    public static PlazaScene Instance
    {
        // Whichever PlazaScene ran Awake last is returned.
        get { return _instance; }
    }

    public GameObject hintBoxPanel;
    public GameObject hintBoxPrefab;
    public Text diamondText;
    public Text nicknameText;


    public GameObject signUpBoxPrefab;
    public GameObject settingBoxPrefab;
    public GameObject rouletteBoxPrefab;
    public GameObject mallBoxPrefab;
    public GameObject achievementBoxPrefab;
    public GameObject helpBoxPrefab;

    public GameObject[] diamondImages;
    public Sprite[] numberSprs;
    public Image protrait;
    public GameObject[] ticketImages;


    public GameObject startGameBtn;   
    public Sprite[] heroSprs;
    public GameObject challengeBtn;
    public Sprite[] challengeSprs;


    private int curHeroIdx;
    private int curChallengeIdx;

    public GameObject announceBoxPrefab;

    private void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        nicknameText.text = Singleton<PersonInfoManager>.Instance.info.nickname;
        Singleton<AchievementManager>.Instance.finishAchievement += ShowFinishAchievement;
        Singleton<PlazaManager>.Instance.showHintDelegate += ShowHintBox;
        SingletonMonoBehaviour<SpriteMgr>.Instance.SetPlayerIcon(protrait, Singleton<PersonInfoManager>.Instance.info.img);
         // Frame animations for the start and challenge buttons, one every 0.1 s and 0.15 s.
         InvokeRepeating("ChangeHeroPic", 0f, 0.1f);
         InvokeRepeating("ChangeChallengePic", 0f, 0.15f);

        // The announcement appears once for as long as PlazaManager keeps its flag, not on every
        // return to this scene.
        if ( Singleton<PlazaManager>.Instance.isShowAnnounce == false)
        {
            ShowAnnounceBox();
        }
        Singleton<PlazaManager>.Instance.isShowAnnounce = true;
    }

    void Update()
    {
        // Redrawn every frame, so changes to the diamond or ticket count appear without an event.
        ShowDiamondNumber( Singleton<PersonInfoManager>.Instance.gameInfo.diamond);
        Tools.ShowNumberWithSprs(Tools.GetNumberListWithInt(Singleton<PersonInfoManager>.Instance.gameInfo.tiaoZhanQuanCnt), ticketImages, numberSprs, true);
    }


    void ChangeChallengePic()
    {
        // Increments before use, so the first frame shown is index 1; with 4 sprites the order is
        // 1,2,3,0,1 and so on.
        curChallengeIdx++;
        if (curChallengeIdx >= challengeSprs.Length)
        {
            curChallengeIdx = 0;
        }
        challengeBtn.GetComponent<Image>().sprite = challengeSprs[curChallengeIdx];
    }


    void ChangeHeroPic()
    {
        curHeroIdx++;
        if (curHeroIdx >= heroSprs.Length)
        {
            curHeroIdx = 0;
        }
        startGameBtn.GetComponent<Image>().sprite = heroSprs[curHeroIdx];
    }

    void ClearDelegates()
    {
        Singleton<AchievementManager>.Instance.finishAchievement -= ShowFinishAchievement;
        Singleton<PlazaManager>.Instance.showHintDelegate -= ShowHintBox;
    }

    public void ShowFinishAchievement(string info)
    {
        ShowHintBox(info,0,-1);
    }


    void ShowDiamondNumber(int value)
    {
        Tools.ShowNumberWithSprs(Tools.GetNumberListWithInt(value), diamondImages, numberSprs, true);
    }


    public void OnDailyChallengeBtn()
    {
        if (Singleton<PersonInfoManager>.Instance.gameInfo.tiaoZhanQuanCnt > 0)
        {
            // The ticket is spent before the game scene loads.
            Singleton<PersonInfoManager>.Instance.ChangeTicketValue(-1);
            SceneManager.LoadScene((int)EbasketballSceneType.Game);
            ClearDelegates();
        }
        else
        {
            // Hint type 1 with good type 5 attaches a button that opens the mall on page 5, the
            // same page as OnTicketBtnCallback.
            ShowHintBox("挑战券不够，,请跳转商城购买",1,5);
        }
    }


    public void OnShareBtnCallback()
    {
        Debug.Log("======OnShareBtnCallback========");
        // Set before sharing so WXShareCallback sends a success to the plaza share handler.
        Singleton<GameSDK>.Instance.shareType = 1;
        Singleton<GameSDK>.Instance.WChatShareWithUrl();
    }

    public void OnTicketBtnCallback()
    {
        OnMallBtn(5);
    }

    public void OnDiamondBtnCallback()
    {
        if (Singleton<PlazaManager>.Instance.canBuyDiamond)
        {
            OnMallBtn(0);
        }
    }


    public void OnAnnounceBtn()
    {
        ShowAnnounceBox();
    }


    void ShowAnnounceBox()
    {
        // Every popup is parented to hintBoxPanel with worldPositionStays false, so it takes the
        // panel's layout rather than keeping its world position.
        GameObject hintBox = Instantiate(announceBoxPrefab);
        hintBox.transform.SetParent(hintBoxPanel.transform, false);
    }

    public void ShowHintWithCallback(string content, Action<int> callback)
    {
        GameObject hintBox = Instantiate(hintBoxPrefab);
        hintBox.transform.SetParent(hintBoxPanel.transform, false);
        hintBox.GetComponent<HintBox>().InitInfo(content);
        // The callback is registered with argument 0, which is the value BuyAchievement receives.
        hintBox.GetComponent<HintBox>().AddCallbackAction(callback,0);
    }


    public void ShowHintBox(string content, int hintType, int goodType)
    {
        GameObject hintBox = Instantiate(hintBoxPrefab);
        hintBox.transform.SetParent(hintBoxPanel.transform, false);
        hintBox.GetComponent<HintBox>().InitInfo(content);
        // Only hint type 1 adds an action, and goodType becomes the page OnMallBtn opens; other
        // types show plain text.
        if (hintType == 1)
        {
           hintBox.GetComponent<HintBox>().AddCallbackAction(OnMallBtn, goodType);
        }
    }

    public void OnStartGameBtnCallback()
    {
        SceneManager.LoadScene((int)EbasketballSceneType.Level);
        ClearDelegates();
    }

    public void OnTest()
    {
        Debug.Log("========OnTest==========");
    }

    public void OnHelpBtn()
    {
        SceneManager.LoadScene((int)EbasketballSceneType.Help);
        ClearDelegates();
    }

    public void OnAchievementBtn()
    {
        GameObject achievementBox = Instantiate(achievementBoxPrefab);
        achievementBox.transform.SetParent(hintBoxPanel.transform, false);
    }

    public void OnMallBtn(int startPageIdx)
    {
        GameObject mallBox = Instantiate(mallBoxPrefab);
        mallBox.transform.SetParent(hintBoxPanel.transform, false);
        mallBox.GetComponent<MallBox>().OnItemBtnCallback(startPageIdx);        
    }

    public void OnGiftBtn()
    {
        GameObject reouletteBox = Instantiate(rouletteBoxPrefab);
        reouletteBox.transform.SetParent(hintBoxPanel.transform, false);
    }

    public void OnSignUpBtn()
    {
        GameObject signUpBox = Instantiate(signUpBoxPrefab);
        signUpBox.transform.SetParent(hintBoxPanel.transform, false);
    }


    public void OnSettingCallback()
    {
        GameObject settingBox = Instantiate(settingBoxPrefab);
        settingBox.transform.SetParent(hintBoxPanel.transform, false);
    }

}
