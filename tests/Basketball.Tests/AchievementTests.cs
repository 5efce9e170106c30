using Xunit;

public class AchievementTests
{
    readonly Server server = Server.Shared;

    [Fact]
    public void BuyingUsingAndEarningAchievementsChangesTheBallAndTheGround()
    {
        // The 120 diamonds cover the 100 that the ball costs. With two ads already watched, the
        // mall button supplies the third ad.
        string user = server.Known("\"diamond\":120,\"adTimeCnt\":2");
        string output = Play.Run(server, user, Play.Start + "click Shader\nsend PlazaScene OnAchievementBtn\nwait 0.1\ndump ScrollviewContent\n" +
            "send AchievementBtn(Clone)#2 OnUnlockBtn\ndump HintBox(Clone)\nclick ExitBtn\n" +
            "send AchievementBtn(Clone)#1 OnUnlockBtn\ndump HintBox(Clone)\nclick SureBtn\nwait 0.1\ndump HintBox(Clone)\nclick ExitBtn\n" +
            "send AchievementBtn(Clone)#1 OnUseBtn\ndump AchievementBtn(Clone)#1\nclick ExitBtn\n" +
            "send PlazaScene OnMallBtn 0\nwait 0.1\nclick GetAwarBtn\nwait 0.3\ndump HintBoxPanel\n" +
            "send PlazaScene OnAchievementBtn\nwait 0.1\nsend AchievementBox(Clone) OnMenuBtncCallback 2\nsend AchievementBtn(Clone)#1 OnUseBtn\n" +
            "send PlazaScene OnStartGameBtnCallback\nwait 0.1\nclick UnPlayBtn\nclick ExitBtn\nwait 0.3\ndump\n");

        // This is checked before any ad in this run, so the count still reads 2 of 3.
        Assert.Contains("Info \"解锁要求（累计观看 2/3 次广告）\"", Play.Between(output, "dump ScrollviewContent", "send"));
        // The hints come in this order: the ad unlock asks for one more ad, then the purchase asks
        // to confirm 100 diamonds, then confirms the ball.
        Assert.Equal(new[] { "继续观看1 次广告）", "是否花费100钻石购买黄金篮球", "恭喜获得:黄金篮球" }, Play.Hints(Play.Between(output, "send", "send AchievementBtn(Clone)#1 OnUseBtn")));
        Assert.Contains("UnlockSelected", Play.After(output, "dump AchievementBtn(Clone)#1"));
        string earned = Play.After(output, "dump HintBoxPanel");
        Assert.Contains("恭喜解锁成就:足球", earned);
        Assert.Contains("恭喜解锁成就:篮球收藏家", earned);
        Assert.Contains("恭喜解锁成就:雪地球场", earned);
        string level = Play.After(output, "dump\n");
        Assert.Contains("Ball(Clone) [ballSprs[1]]", level);
        Assert.Contains("Bg [bgSprs[1]]", level);
        Assert.Contains("LanKuang(Clone) [lanKuangSprs[1]]", level);
        // Paying 100 of the 120 diamonds leaves 20, and the mall ad reward raises that to 40.
        Assert.Equal("40", server.Field(user, "diamond"));
        Assert.Equal("201", server.Field(user, "groundID"));
        // Id 1 was bought, and ids 2, 101 and 201 were earned during the run.
        Assert.Equal("{\"0\":0,\"1\":100,\"2\":200,\"3\":1,\"4\":2,\"5\":101,\"6\":201}", server.Field(user, "achievementList"));
    }
}
