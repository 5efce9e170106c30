/*
 * Drives the game host with scripted player commands to check the eraser and bomb items, then
 * reads the saved counts back from the shared server. Each test makes its own user with
 * Server.Known, so one server serves every test. Each test checks slices of the printed output,
 * cut out with Play.Between and Play.After.
 */
using Xunit;

public class ItemTests
{
    readonly Server server = Server.Shared;

    /// <summary>
    /// Clicks the open, unplayed level button, which with the star arrays used here is level 2,
    /// then ExitBtn and a short wait to go on into the level.
    /// </summary>
    const string ToLevel2 = Play.ToLevelSelect + "click UnPlayBtn\nclick ExitBtn\nwait 0.3\n";

    [Fact]
    public void HoldingAnObstacleHalfASecondErasesItWhileAnEraserLasts()
    {
        string user = server.Known("\"eraser\":1,\"starArray\":{\"0\":3,\"1\":-1}");
        string output = Play.Run(server, user, Play.Start + ToLevel2 + "send EraserBtn OnBtnCallback\nsend Obstacle1(Clone) OnTouchDown\nwait 0.3\ndump ObstacleHolder\n" +
            "wait 0.3\ndump ObstacleHolder\n");

        // The first dump comes 0.3 s after the touch, short of the half second, so the obstacle is
        // still there; the last, at 0.6 s, has lost it.
        Assert.Contains("Obstacle1(Clone)", Play.Between(output, "dump ObstacleHolder", "wait"));
        Assert.DoesNotContain("Obstacle1(Clone)", Play.After(output, "dump ObstacleHolder"));
        Assert.Equal("0", server.Field(user, "eraser"));
    }

    [Fact]
    public void WithoutAnEraserTheObstacleStaysAndTheMallIsOffered()
    {
        string user = server.Known("\"starArray\":{\"0\":3,\"1\":-1}");
        string output = Play.Run(server, user, Play.Start + ToLevel2 + "send EraserBtn OnBtnCallback\nsend Obstacle1(Clone) OnTouchDown\nsend Obstacle1(Clone) OnTouchEnter\nwait 0.6\n" +
            "dump HintBox(Clone)\ndump ObstacleHolder\nclick SureBtn\nwait 0.1\ndump ItemInrouduceText\n");

        // With Known's default eraser count of 0, the held touch only brings up this hint, and its
        // SureBtn opens the mall on the eraser's description.
        Assert.Equal(new[] { "橡皮檫数量不够,请跳转商城购买" }, Play.Hints(output));
        Assert.Contains("Obstacle1(Clone)", Play.Between(output, "dump ObstacleHolder", "click"));
        Assert.Contains("\"按住障碍物0.5秒即可擦除障碍物\"", Play.After(output, "dump ItemInrouduceText"));
        Assert.Equal("0", server.Field(user, "eraser"));
    }

    [Fact]
    public void ABombCutsWhatItTouchesAndThePieceFallsWhileBombsLast()
    {
        string user = server.Known("\"bomb\":1,\"starArray\":{\"0\":3,\"1\":-1}");
        string output = Play.Run(server, user, Play.Start + ToLevel2 + "send BombBtn OnBtnCallback\nsend GameController OnLaunchBtn\nmove Bomb(Clone) -50 100\n" +
            "hit Bomb(Clone) Obstacle\nwait 0.1\ndump ObstacleHolder\nsend BombBtn OnBtnCallback\nsend GameController OnLaunchBtn\ndump HintBox(Clone)\n");

        // The cut leaves the touched bar in place and adds a falling piece; their heights, 130 and
        // 170, add up to 300.
        string cut = Play.After(output, "dump ObstacleHolder");
        Assert.Contains("[audio] effect Bomb", output);
        Assert.Contains("Obstacle1(Clone) [verticalBlockSpr[0]] @-50,-85 40x130", cut);
        Assert.Contains("FallingObstacle(Clone) [verticalBlockSpr[0]] @-50,65 40x170", cut);
        Assert.Equal(new[] { "炸弹数量不够,请跳转商城购买" }, Play.Hints(output));
        // The second launch finds no bomb left, and bombCnt has counted the one used.
        Assert.Equal("0", server.Field(user, "bomb"));
        Assert.Equal("1", server.Field(user, "bombCnt"));

        // a blast through the middle of level 1's bar keeps both ends; on level 7 the pieces go on moving with the bar
        user = server.Known("\"bomb\":2,\"starArray\":{\"0\":3,\"1\":3,\"2\":3,\"3\":3,\"4\":3,\"5\":3,\"6\":-1}");
        const string Blast = "send BombBtn OnBtnCallback\nsend GameController OnLaunchBtn\nmove Bomb(Clone) {0}\nhit Bomb(Clone) Obstacle\ndump ObstacleHolder\n";
        output = Play.Run(server, user, Play.Start + Play.ToLevelSelect + "click PlayBtn#0\nclick ExitBtn\nwait 0.3\n" + string.Format(Blast, "0 -200") +
            "send GameScene OnBackBtnCallback\nwait 0.1\nclick UnPlayBtn\nclick ExitBtn\nwait 0.3\nmove Obstacle0(Clone) 100 100\n" + string.Format(Blast, "40 210") + "wait 0.5\ndump ObstacleHolder\n");

        string middle = Play.Between(output, "dump ObstacleHolder", "send");
        Assert.Contains("Obstacle0(Clone) [horizontalBlockSpr[0]] @135,-200 30x40", middle);
        Assert.Contains("Obstacle0(Clone) [verticalBlockSpr[0]] @-135,-200 30x40", middle);
        // Level 7's 200-wide bar is cut to a 160-wide piece, found in the dump right after the
        // blast and again 0.5 s later at a different place.
        var piece = System.Text.RegularExpressions.Regex.Matches(Play.After(output, "move Obstacle0"), "Obstacle0\\(Clone\\) \\[horizontalBlockSpr\\[0\\]\\] (@\\S+) 160x");
        Assert.Equal(2, piece.Count);
        Assert.NotEqual(piece[0].Groups[1].Value, piece[1].Groups[1].Value);
    }
}
