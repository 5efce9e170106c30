using Xunit;

public class ItemTests
{
    readonly Server server = Server.Shared;

    const string ToLevel2 = Play.ToLevelSelect + "click UnPlayBtn\nclick ExitBtn\nwait 0.3\n";

    [Fact]
    public void HoldingAnObstacleHalfASecondErasesItWhileAnEraserLasts()
    {
        string user = server.Known("\"eraser\":1,\"starArray\":{\"0\":3,\"1\":-1}");
        string output = Play.Run(server, user, Play.Start + ToLevel2 + "send EraserBtn OnBtnCallback\nsend Obstacle1(Clone) OnTouchDown\nwait 0.3\ndump ObstacleHolder\n" +
            "wait 0.3\ndump ObstacleHolder\n");

        Assert.Contains("Obstacle1(Clone)", Play.Between(output, "dump ObstacleHolder", "wait"));
        Assert.DoesNotContain("Obstacle1(Clone)", Play.After(output, "dump ObstacleHolder"));
        Assert.Equal("0", server.Field(user, "eraser"));
    }

    [Fact]
    public void WithoutAnEraserTheObstacleStaysAndTheMallIsOffered()
    {
        string user = server.Known("\"starArray\":{\"0\":3,\"1\":-1}");
        string output = Play.Run(server, user, Play.Start + ToLevel2 + "send EraserBtn OnBtnCallback\nsend Obstacle1(Clone) OnTouchDown\nwait 0.6\n" +
            "dump HintBox(Clone)\ndump ObstacleHolder\nclick SureBtn\nwait 0.1\ndump ItemInrouduceText\n");

        Assert.Equal(new[] { "橡皮檫数量不够,请跳转商城购买" }, Play.Hints(output));
        Assert.Contains("Obstacle1(Clone)", Play.Between(output, "dump ObstacleHolder", "click"));
        Assert.Contains("\"按住障碍物0.5秒即可擦除障碍物\"", Play.After(output, "dump ItemInrouduceText"));
    }

    [Fact]
    public void ABombCutsWhatItTouchesAndThePieceFallsWhileBombsLast()
    {
        string user = server.Known("\"bomb\":1,\"starArray\":{\"0\":3,\"1\":-1}");
        string output = Play.Run(server, user, Play.Start + ToLevel2 + "send BombBtn OnBtnCallback\nsend GameController OnLaunchBtn\nmove Bomb(Clone) -50 100\n" +
            "hit Bomb(Clone) Obstacle\nwait 0.1\ndump ObstacleHolder\nsend BombBtn OnBtnCallback\nsend GameController OnLaunchBtn\ndump HintBox(Clone)\n");

        string cut = Play.After(output, "dump ObstacleHolder");
        Assert.Contains("[audio] effect Bomb", output);
        Assert.Contains("Obstacle1(Clone) [verticalBlockSpr[0]] @-50,-85 40x130", cut);
        Assert.Contains("FallingObstacle(Clone) [verticalBlockSpr[0]] @-50,65 40x170", cut);
        Assert.Equal(new[] { "炸弹数量不够,请跳转商城购买" }, Play.Hints(output));
        Assert.Equal("0", server.Field(user, "bomb"));
        Assert.Equal("1", server.Field(user, "bombCnt"));
    }
}
