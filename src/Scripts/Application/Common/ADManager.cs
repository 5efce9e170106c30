/*
 * Remembers which reward slot started the current rewarded video and pays that slot's reward when
 * the SDK reports back. Each PlayNAD stores its slot in curADIdx before asking GameSDK to play;
 * ADCallback counts every successful view toward achievements, then pays by slot. Slots 4 and 5
 * also call delegates so the item box and sign-up box can react.
 */
using FrameWork;

public class ADManager : Singleton<ADManager>
{
    public delegate void DisappearGetItemBox();
    public DisappearGetItemBox disappearGetItemBox;
    public delegate void SignUpDoubleAward();
    public SignUpDoubleAward signUpDoubleAward;

    //当前广告位：1转盘 2结算 3商城 4关卡道具 5签到双倍，0没有奖励
    private int curADIdx = 0;

    public void Play1AD()
    {
        PlayRewardVideoAD(1);
    }

    public void Play2AD()
    {
        PlayRewardVideoAD(2);
    }

    public void Play3AD()
    {
        PlayRewardVideoAD(3);
    }

    public void Play4AD()
    {
        PlayRewardVideoAD(4);
    }

    public void Play5AD()
    {
        PlayRewardVideoAD(5);
    }

    private void PlayRewardVideoAD(int adIdx)
    {
        // The slot is stored before playing, so the later callback knows what to pay; a second
        // play before the callback replaces the slot.
        curADIdx = adIdx;
        Singleton<GameSDK>.Instance.PlayRewardVideoAD();
    }

    public void PlayAllVideoAD()
    {
        // Slot 0 means the callback only counts the view and pays nothing.
        curADIdx = 0;
        Singleton<GameSDK>.Instance.PlayAllVideoAD();
    }

    public void LoadRewardVideoAD()
    {
        Singleton<GameSDK>.Instance.LoadRewardVideoAD();
    }

    public void ADCallback(string msg)
    {
        // A non-success message returns before the slot is cleared, so the slot stays until the
        // next play replaces it.
        if (msg != "success")
        {
            return;
        }
        Singleton<AchievementManager>.Instance.adTimeCnt++;
        SingletonMonoBehaviour<DataManager>.Instance.SaveAdTimeCnt();
        Singleton<AchievementManager>.Instance.UnlockEarnedAchievements();

        // The slot is read and reset before paying, so a repeated success callback finds slot 0
        // and only counts another view.
        int adIdx = curADIdx;
        curADIdx = 0;
        switch (adIdx)
        {
            case 1:
                Singleton<PersonInfoManager>.Instance.ChangeChouJiangCnt(1);
                ShowHint("恭喜获得抽奖次数 X1", 0);
                break;
            case 2:
                GiveItems();
                ShowHint("恭喜获得:橡皮檫X1,炸弹X1,暂停道具X1", 0);
                break;
            case 3:
                Singleton<PersonInfoManager>.Instance.ChangeGoldDiamondValue(20);
                ShowHint("恭喜获得钻石 X20", 0);
                break;
            // Pays the same items as slot 2 but with hint type 2, and then closes the item box
            // through its delegate.
            case 4:
                GiveItems();
                ShowHint("恭喜获得:橡皮檫X1,炸弹X1,暂停道具X1", 2);
                if (disappearGetItemBox != null)
                {
                    disappearGetItemBox();
                }
                break;
            case 5:
                if (signUpDoubleAward != null)
                {
                    signUpDoubleAward();
                }
                break;
        }
    }

    private void GiveItems()
    {
        Singleton<PersonInfoManager>.Instance.ChangeEraserValue(1);
        Singleton<PersonInfoManager>.Instance.ChangeBombValue(1);
        Singleton<PersonInfoManager>.Instance.ChangeTimerValue(1);
    }

    private void ShowHint(string content, int hintType)
    {
        if (Singleton<PlazaManager>.Instance.showHintDelegate != null)
        {
            Singleton<PlazaManager>.Instance.showHintDelegate(content, hintType);
        }
    }
}
