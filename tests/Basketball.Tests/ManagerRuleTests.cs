/*
 * Calls the manager singletons directly to check achievements earned by counts, ad rewards per
 * placement, the daily share reward, the loaded level files and the ground index. Before each test
 * the constructor resets the player's info, achievement list and both counters. It routes
 * achievement announcements and hints into the shown list, where hints carry their hint type after
 * a slash.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The managers' rules: earned achievements, ad rewards by placement, the daily share count, the level files.
[Collection("rules")]
public class ManagerRuleTests
{
    readonly PersonInfoManager person = PersonInfoManager.Instance;
    readonly AchievementManager achievements = AchievementManager.Instance;
    readonly List<string> shown = new List<string>();

    public ManagerRuleTests()
    {
        person.gameInfo = new PersonGameInfo(0, new List<int> { -1 }, 0, 0, 0, 0, 0);
        person.achievementList = new AchievementList(new List<int> { 0, 100, 200 }, 0, 100, 200);
        achievements.adTimeCnt = 0;
        achievements.usedBombCnt = 0;
        achievements.finishAchievement = shown.Add;
        PlazaManager.Instance.showHintDelegate = (content, hintType, goodType) => shown.Add(content + "/" + hintType);
    }

    [Fact]
    public void CountedAchievementsUnlockByThemselvesOnceEachAndAreAnnounced()
    {
        // Four ad successes and ten used bombs add ids 2, 102 and 201 after the starting three,
        // each once, with one announcement apiece in that order.
        for (int i = 0; i < 4; i++) ADManager.Instance.ADCallback("success");
        for (int i = 0; i < 10; i++) person.ChangeBombValue(-1);

        Assert.Equal(new List<int> { 0, 100, 200, 2, 102, 201 }, person.achievementList.achievementList);
        Assert.Equal(new[] { "恭喜解锁成就:足球", "恭喜解锁成就:爆破专家", "恭喜解锁成就:雪地球场" }, shown);
        Assert.Equal(4, achievements.adTimeCnt);
        Assert.Equal(10, achievements.usedBombCnt);
    }

    [Fact]
    public void EachAdPlacementGivesItsOwnRewardOnlyOnSuccess()
    {
        int disappeared = 0, doubled = 0;
        ADManager ads = ADManager.Instance;
        ads.disappearGetItemBox = () => disappeared++;
        ads.signUpDoubleAward = () => doubled++;

        // The fail callback gives nothing, while the six successes give one draw, the item set
        // twice, 20 diamonds and one call to each delegate. The slash filter keeps only
        // hint-delegate entries, since achievement announcements set off by the ad count land in
        // the same list without one.
        ads.Play1AD();
        ads.ADCallback("fail");
        ads.ADCallback("success");
        ads.Play2AD();
        ads.ADCallback("success");
        ads.Play3AD();
        ads.ADCallback("success");
        ads.Play4AD();
        ads.ADCallback("success");
        ads.Play5AD();
        ads.ADCallback("success");
        ads.PlayAllVideoAD();
        ads.ADCallback("success");

        PersonGameInfo info = person.gameInfo;
        Assert.Equal(new[] { 1, 2, 2, 2, 20 }, new[] { info.chouJiangCnt, info.eraserItemCnt, info.bombItemCnt, info.timerItemCnt, info.diamond });
        Assert.Equal(1, disappeared);
        Assert.Equal(1, doubled);
        Assert.Equal(new[] { "恭喜获得抽奖次数 X1/0", "恭喜获得:橡皮檫X1,炸弹X1,暂停道具X1/0", "恭喜获得钻石 X20/0", "恭喜获得:橡皮檫X1,炸弹X1,暂停道具X1/2" },
            shown.FindAll(s => s.Contains("/")));
    }

    [Fact]
    public void OnlyTheFirstShareOfADayGivesADraw()
    {
        ShareManager share = ShareManager.Instance;
        // The stored info is from an earlier day, so the first callback restarts the day's count
        // and gives a draw, while the second only counts.
        share.plazaShareInfo = new SaveCntInfo(4, 2019, 100);

        share.PlazaShareCallBack();
        share.PlazaShareCallBack();

        Assert.Equal(2, share.plazaShareInfo.cnt);
        Assert.Equal(DateTime.Now.DayOfYear, share.plazaShareInfo.signDay);
        Assert.Equal(1, person.gameInfo.chouJiangCnt);
    }

    [Fact]
    public void LevelFilesAreReadInOrderWithTheirMovingParts()
    {
        PlazaManager plaza = PlazaManager.Instance;
        plaza.GetMapData();

        Assert.Equal(10, plaza.mapCnt);
        // Indexes start at 0, so index 2 is the level named 3.
        Level third = plaza.GetOneMapWithIdx(2);
        Assert.Equal("3", third.Name);
        Assert.Equal("4", third.CollisionTime);
        Assert.Equal(2, third.BallMovePos.Count);
        ObstacleInfo moving = plaza.GetOneMapWithIdx(6).ObstaclesHolder[0];
        Assert.Equal(new[] { 100, 100, 100, -100 }, new[] { moving.movePoint1X, moving.movePoint1Y, moving.movePoint2X, moving.movePoint2Y });
        Assert.Equal(200, moving.W);
    }

    [Fact]
    public void TheSnowGroundIsTheSecondGround()
    {
        // Ground ids 200 and 201 give indexes 0 and 1.
        Assert.Equal(0, achievements.GetCurGroundIdx());
        person.achievementList.useGroundId = 201;
        Assert.Equal(1, achievements.GetCurGroundIdx());
    }
}
