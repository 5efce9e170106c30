/*
 * Holds the player's profile and game data in memory. Each Change method adjusts one field and
 * then asks DataManager to save that piece. Level progress lives in gameInfo.levelStarList, whose
 * length is the number of opened levels. ChangeLevelStar and UnlockStar grow that list up to
 * PlazaManager.mapCnt and then call refreshMapBtns so map buttons can redraw. Using bombs and
 * gaining achievements also update AchievementManager.
 */
using System.Collections.Generic;
using FrameWork;

public class PersonInfoManager : Singleton<PersonInfoManager>
{
    //角色信息
    public PersonInfo info = new PersonInfo("无敌最俊朗2", "", 1, "0002");
    //游戏数据，-1是已开启未玩过，0-3是玩过的星级，超出列表的关卡未解锁
    public PersonGameInfo gameInfo = new PersonGameInfo(0, new List<int>(100) { -1 }, 0, 0, 0, 0, 0);
    //成就列表
    public AchievementList achievementList = new AchievementList(new List<int>(100) { 0, 100, 200 }, 0, 100, 200);
    //已打开的关卡宝箱
    public List<int> boxArray = new List<int>(100);
    //签到信息
    public SignUpInfo signUpInfo = new SignUpInfo(0, 2019, 0);
    //领取挑战券信息
    public SaveCntInfo takeTickInfo = new SaveCntInfo(0, 2019, 0);
    //1是新玩家，0不是
    public int isNewPlayer = 1;
    //每日挑战最高分
    public int challengeMaxScore = 0;

    public delegate void RefreshMapBtns();
    public RefreshMapBtns refreshMapBtns;

    /// <summary>
    /// Diamonds paid for each level box, once per box index.
    /// </summary>
    private int boxAwardDiamond = 50;

    public void GiveInfo(PersonInfo p)
    {
        info = p;
        // Replaces the local profile, then asks DataManager to fetch the player's data from the
        // server.
        SingletonMonoBehaviour<DataManager>.Instance.GetPersonInfoWithServer();
    }

    public bool IsNewPlayer()
    {
        return isNewPlayer == 1;
    }

    public void ChangeNewPlayerStatus()
    {
        isNewPlayer = 0;
        SingletonMonoBehaviour<DataManager>.Instance.SaveIsNewPlayer();
    }

    public void ChangeGoldDiamondValue(int value)
    {
        gameInfo.diamond += value;
        SingletonMonoBehaviour<DataManager>.Instance.SaveDiamond();
    }

    public void ChangeEraserValue(int value)
    {
        gameInfo.eraserItemCnt += value;
        SingletonMonoBehaviour<DataManager>.Instance.SaveEraserCnt();
    }

    public void ChangeBombValue(int value)
    {
        gameInfo.bombItemCnt += value;
        SingletonMonoBehaviour<DataManager>.Instance.SaveBombCnt();
        // A negative value means bombs were used: usedBombCnt -= value adds the amount, so -1
        // raises usedBombCnt by 1. Only then are achievements rechecked.
        if (value < 0)
        {
            //使用了炸弹
            Singleton<AchievementManager>.Instance.usedBombCnt -= value;
            SingletonMonoBehaviour<DataManager>.Instance.SaveUsedBombCnt();
            Singleton<AchievementManager>.Instance.UnlockEarnedAchievements();
        }
    }

    public void ChangeTimerValue(int value)
    {
        gameInfo.timerItemCnt += value;
        SingletonMonoBehaviour<DataManager>.Instance.SaveTimerCnt();
    }

    public void ChangeTicketValue(int value)
    {
        gameInfo.tiaoZhanQuanCnt += value;
        SingletonMonoBehaviour<DataManager>.Instance.SaveTiaoZhanQuanCnt();
    }

    public void ChangeChouJiangCnt(int value)
    {
        gameInfo.chouJiangCnt += value;
        SingletonMonoBehaviour<DataManager>.Instance.SaveChouJiangCnt();
    }

    //记录关卡星级，层内的下一关随之开启
    public void ChangeLevelStar(int idx, int star)
    {
        List<int> starList = gameInfo.levelStarList;
        // The best star count is kept; a worse replay never lowers it.
        if (star > starList[idx])
        {
            starList[idx] = star;
        }
        // Example: the list [3, 2, -1] and idx 2 with star 1 stores 1 and appends -1, opening
        // index 3. For idx 4, (4 + 1) % 5 is 0, so the fifth level of each tier opens nothing here
        // and the next tier waits for UnlockStar. A result of 0 stars opens nothing, and the list
        // never grows past mapCnt.
        bool isLastOpen = idx == starList.Count - 1;
        bool isTierEnd = (idx + 1) % 5 == 0;
        if (star > 0 && isLastOpen && !isTierEnd && starList.Count < Singleton<PlazaManager>.Instance.mapCnt)
        {
            starList.Add(-1);
        }
        SingletonMonoBehaviour<DataManager>.Instance.SaveLevelStar();
        if (refreshMapBtns != null)
        {
            refreshMapBtns();
        }
    }

    //解锁下一层的第一关，调用方检查10星条件
    public void UnlockStar()
    {
        // Appends one opened level, unless every level is already open; it saves and refreshes
        // either way.
        if (gameInfo.levelStarList.Count < Singleton<PlazaManager>.Instance.mapCnt)
        {
            gameInfo.levelStarList.Add(-1);
        }
        SingletonMonoBehaviour<DataManager>.Instance.SaveLevelStar();
        if (refreshMapBtns != null)
        {
            refreshMapBtns();
        }
    }

    public void OpenMapBox(int idx)
    {
        // An index already in boxArray returns at once, so each box pays only once.
        if (boxArray.Contains(idx))
        {
            return;
        }
        boxArray.Add(idx);
        ChangeGoldDiamondValue(boxAwardDiamond);
        if (Singleton<PlazaManager>.Instance.showHintDelegate != null)
        {
            // Called with one argument, the hint uses the delegate's defaults: hintType 0 and
            // goodType -1.
            Singleton<PlazaManager>.Instance.showHintDelegate("恭喜获得钻石 X" + boxAwardDiamond);
        }
        SingletonMonoBehaviour<DataManager>.Instance.SaveOpenBox();
        if (refreshMapBtns != null)
        {
            refreshMapBtns();
        }
    }

    public void UnlockAchievement(AchievementItem item)
    {
        // An id already held is not added a second time.
        if (!achievementList.achievementList.Contains(item.achievementId))
        {
            achievementList.achievementList.Add(item.achievementId);
        }
        //拥有更多篮球或球星，可能达成其他成就；没有新成就时在这里保存
        if (!Singleton<AchievementManager>.Instance.UnlockEarnedAchievements())
        {
            SingletonMonoBehaviour<DataManager>.Instance.SaveAchievementList();
        }
    }

    public void ChangeUseBallId(int id)
    {
        achievementList.useBallId = id;
        SingletonMonoBehaviour<DataManager>.Instance.SaveUseBallID();
    }

    public void ChangeUseStarId(int id)
    {
        achievementList.useStarId = id;
        SingletonMonoBehaviour<DataManager>.Instance.SaveUseStarID();
    }

    public void ChangeUseGroundId(int id)
    {
        achievementList.useGroundId = id;
        SingletonMonoBehaviour<DataManager>.Instance.SaveUseGroundID();
    }

    public void ChangeSignInfo(int signDay, int year, int dayOfYear)
    {
        // All three sign-up fields are written before a single save.
        signUpInfo.signDay = signDay;
        signUpInfo.signUpYear = year;
        signUpInfo.signDayOfYear = dayOfYear;
        SingletonMonoBehaviour<DataManager>.Instance.SaveSignUpInfo();
    }

    public void ChangeChallengeMaxScore(int score)
    {
        // The score is stored as given, with no comparison against the current value.
        challengeMaxScore = score;
        SingletonMonoBehaviour<DataManager>.Instance.SaveChallengeMaxScore();
    }
}
