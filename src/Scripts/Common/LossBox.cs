/*
 * Drives the level-failed screen: it shows the current level number as sprite digits and routes
 * each button to a retry, exit, shop, ad or next-level action. Next level is gated by stars. When
 * levelStarList has no entry past the current map, the stars of the current five-level group must
 * total at least 10 to unlock one through PersonInfoManager before GameManager plays the next
 * level. Retry and next level destroy this screen after handing off.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LossBox : BaseUI
{
    [SerializeField] Image backBtn;
    [SerializeField] Image playAgainBtn;
    [SerializeField] Image nextLevelBtn;
    [SerializeField] Image butItemBtn;
    [SerializeField] Image lookingBtn;
    public Sprite[] levelNumberSprs;
    public GameObject[] levelImages;

    protected override void Start()
    {
        base.Start();
        EventListen.GetEventListen(backBtn.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(playAgainBtn.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(nextLevelBtn.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(butItemBtn.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(lookingBtn.gameObject).onClick += ButtonClick;
        RefreshData();
    }

    void RefreshData()
    {
        // The level name must parse as an int, or int.Parse throws. A single-entry list is padded
        // to two with a leading zero, so level 7 gives [7], then [7,0], then [7,7], then [0,7],
        // shown as 07.
        var titleInfo = Tools.GetNumberListWithInt(int.Parse(Singleton<GameManager>.Instance.level.Name));
        if (titleInfo.Count == 1)
        {
            titleInfo.Add(0);
            titleInfo[1] = titleInfo[0];
            titleInfo[0] = 0;
        }
        Tools.ShowNumberWithSprs(titleInfo, levelImages, levelNumberSprs, true);
    }
    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }
    void OnBuyItemBtn()
    {
        SingletonMonoBehaviour<GameScene>.Instance.OnMallBtn(1);
    }
    void OnNextLevelBtn()
    {
        // True when the star list holds no entry beyond curMapIdx, so the next level must first be
        // unlocked.
        if (Singleton<PersonInfoManager>.Instance.gameInfo.levelStarList.Count <= Singleton<PlazaManager>.Instance.curMapIdx + 1)
        {
            int totalStar = 0;
            // curMapIdx / 5 * 5 is the first index of the current group of five. For curMapIdx 7
            // it sums indices 5 to 9, stopping early at the end of the list and skipping entries
            // that are not positive.
            for (int i = 1; i <= 5 && Singleton<PlazaManager>.Instance.curMapIdx / 5 * 5 + i - 1 < Singleton<PersonInfoManager>.Instance.gameInfo.levelStarList.Count; i++)
            {
                if (Singleton<PersonInfoManager>.Instance.gameInfo.levelStarList[Singleton<PlazaManager>.Instance.curMapIdx / 5 * 5 + i - 1] > 0)
                    totalStar += Singleton<PersonInfoManager>.Instance.gameInfo.levelStarList[Singleton<PlazaManager>.Instance.curMapIdx / 5 * 5 + i - 1];
            }
            if (totalStar >= 10)
            {
                if (Singleton<PersonInfoManager>.Instance.gameInfo.levelStarList.Count < Singleton<PlazaManager>.Instance.mapCnt)
                {
                    Singleton<PersonInfoManager>.Instance.UnlockStar();
                    // Runs the check again after unlocking, so the call continues down the normal
                    // path with the updated list.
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
        Destroy(this.gameObject);
    }
    void OnAgainBtn()
    {
        Singleton<GameManager>.Instance.PlayAgain();
        Destroy(this.gameObject);
    }
    void OnExitBtn()
    {
        Singleton<GameManager>.Instance.ExitRoom();
    }
    void ButtonClick(GameObject gameObject, BaseEventData baseEventData)
    {
        switch (gameObject.name)
        {
            case "PlayAgainBtn":
                OnAgainBtn();
                break;
            case "ExitBtn":
                OnExitBtn();
                break;
            case "NextLevelBtn":
                OnNextLevelBtn();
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
}
