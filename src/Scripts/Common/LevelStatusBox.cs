/*
 * Shows the win or loss status box for a finished level. On start it hooks one shared click
 * handler to seven images. It then fills the two-slot level title, the win, loss, perfect or pass
 * marks and up to three stars from the GameManager singleton. Clicks are routed by GameObject name
 * to restart, exit, advance, share, open the mall or play an ad. Restart, exit and a successful
 * advance destroy the box, and every enable asks the ad manager to play all video ads.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelStatusBox : BaseUI
{
    [SerializeField] Image shader;
    [SerializeField] Image backBtn;
    [SerializeField] Image playAgainBtn;
    [SerializeField] Image nextLevelBtn;
    [SerializeField] Image shareBtn;
    [SerializeField] Image butItemBtn;
    [SerializeField] Image lookingBtn;
    public GameObject[] starImageList;
    public GameObject perfectPassImage;
    public GameObject passImage;
    public GameObject[] titleNumberImages;
    public GameObject winNode;
    public GameObject lossNode;

    public Sprite[] numberSprs;

    protected override void Start()
    {
        base.Start();
        // All seven images share ButtonClick, which tells them apart only by GameObject name.
        EventListen.GetEventListen(shader.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(backBtn.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(playAgainBtn.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(nextLevelBtn.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(shareBtn.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(butItemBtn.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(lookingBtn.gameObject).onClick += ButtonClick;
        RefreshData();
    }

    void RefreshData()
    {
        var titleInfo = Tools.GetNumberListWithInt(int.Parse(Singleton<GameManager>.Instance.level.Name));
        // A one-entry title list is padded so that [5] ends as [0, 5].
        if (titleInfo.Count == 1)
        {
            titleInfo.Add(0);
            titleInfo[1] = titleInfo[0];
            titleInfo[0] = 0;
        }
        Tools.ShowNumberWithSprs(titleInfo, titleNumberImages, numberSprs, true);
        // levelStatus 0 shows the loss node and any other value shows the win node. Only 2 swaps
        // the pass image for the perfect one.
        lossNode.SetActive(Singleton<GameManager>.Instance.levelStatus == 0);
        winNode.SetActive(Singleton<GameManager>.Instance.levelStatus != 0);
        perfectPassImage.SetActive(Singleton<GameManager>.Instance.levelStatus == 2);
        passImage.SetActive(Singleton<GameManager>.Instance.levelStatus != 2);
        // Turns on the first starCnt stars and turns off the rest up to index 2. This requires
        // starCnt between 0 and 3 and at least three entries in starImageList. For example,
        // starCnt 1 shows star 0 and hides stars 1 and 2.
        for (int i = 0; i < Singleton<GameManager>.Instance.starCnt; i++)
        {
            starImageList[i].SetActive(true);
        }
        for (int i = Singleton<GameManager>.Instance.starCnt; i < 3; i++)
        {
            starImageList[i].SetActive(false);
        }
    }
    protected override void OnEnable()
    {
        // Runs on every enable, before the base class handler.
        Singleton<ADManager>.Instance.PlayAllVideoAD();
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    void ButtonClick(GameObject gameObject, BaseEventData baseEventData)
    {
        // Any name not listed here falls to the default case and does nothing.
        switch (gameObject.name)
        {
            case "AgainBtn":
                OnAgainBtn();
                break;
            case "ExitBtn":
                OnExitBtn();
                break;
            case "NextLevelBtn":
                OnNextLevelBtn();
                break;
            case "ShareBtn":
                OnShareBtn();
                break;
            case "BuyItemBtn":
                OnBuyItemBtn();
                break;
            case "LookingBtn":
                OnLookingBtn();
                break;
            default:
                break;
        }
    }

    void OnLookingBtn()
    {
        Singleton<ADManager>.Instance.Play2AD();
    }

    void OnBuyItemBtn()
    {
        SingletonMonoBehaviour<GameScene>.Instance.OnMallBtn(1);
    }
    void OnNextLevelBtn()
    {
        // Same unlock rule as on the settlement box. With no saved entry past curMapIdx, the
        // positive star values of the five entries ending at curMapIdx must add up to at least 10.
        // With curMapIdx 4, the loop reads indices 0 to 4.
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
                    // Calls itself after UnlockStar so the checks run again.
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
        // The box is destroyed only when a next level actually starts; on the hint paths it stays
        // open.
        Destroy(this.gameObject);
    }
    void OnShareBtn()
    {
        // Sets shareType to 2 before the screen share, the same value the settlement box uses.
        // Here the buttons stay visible during the share.
        Singleton<GameSDK>.Instance.shareType = 2;
        Singleton<GameSDK>.Instance.WChatShareWithScreen();
    }
    void OnAgainBtn()
    {
        Singleton<GameManager>.Instance.PlayAgain();
        Destroy(this.gameObject);
    }
    void OnExitBtn()
    {
        // Destroys the box after leaving the room.
        Singleton<GameManager>.Instance.ExitRoom();
        Destroy(this.gameObject);
    }
}
