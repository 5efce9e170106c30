/*
 * Plays the host through level select and levels 1 to 3 as a player would, checking level buttons,
 * tier boxes, the item box, in-level counters, result and loss boxes, sharing and a moving hoop.
 * Goal and Miss are reusable scripts: Goal launches, brings the ball into the hoop and ends the
 * hoop animation, while each Miss launches and hits Buttom four times. Results come from dumps in
 * the printed output and from the fields the game saved on the shared server.
 */
using System.IO;
using System.Linq;
using Xunit;

public class LevelTests
{
    readonly Server server = Server.Shared;

    const string Goal = "send GameController OnLaunchBtn\nsend LaunchAni LaunchAniEnd\nmove Ball(Clone) 420 60\nhit Ball(Clone) LanKuang\nsend LankuangAni(Clone) LanKuangAniEnd\n";
    const string Miss = "send GameController OnLaunchBtn\nhit Ball(Clone) Buttom\nhit Ball(Clone) Buttom\nhit Ball(Clone) Buttom\nhit Ball(Clone) Buttom\n";

    [Fact]
    public void TheLevelSelectShowsStarsLocksAndTierBoxesThatOpenAndUnlock()
    {
        // Five three-star levels give 15 stars: enough for box #0 to show CanOpen, while level 6
        // stays locked until tier box #1 is unlocked.
        string user = server.Known("\"starArray\":{\"0\":3,\"1\":3,\"2\":3,\"3\":3,\"4\":3}");
        string output = Play.Run(server, user, Play.Start + Play.ToLevelSelect + "dump MapBtn(Clone)#0\ndump MapBtn(Clone)#5\ndump MapBox(Clone)#0\n" +
            "send MapBox(Clone)#0 OnOpenBox\nwait 1.5\ndump HintBox(Clone)\nclick ExitBtn\nsend MapBox(Clone)#1 OnUnlockBtn\nwait 0.1\ndump MapBtn(Clone)#5\n");

        Assert.Contains("starObs[2]", Play.Between(output, "dump MapBtn(Clone)#0", "dump MapBtn(Clone)#5"));
        Assert.Contains("LockOb", Play.Between(output, "dump MapBtn(Clone)#5", "dump MapBox"));
        string box = Play.Between(output, "dump MapBox(Clone)#0", "send");
        Assert.Contains("CanOpen", box);
        Assert.Contains("starArray[14]", box);
        Assert.Equal(new[] { "恭喜获得钻石 X50" }, Play.Hints(output));
        Assert.Contains("UnPlayBtn", Play.After(output, "dump MapBtn(Clone)#5"));
        Assert.Equal("50", server.Field(user, "diamond"));
        // The opened box is saved by the same id, 5, that OpenMapBox takes, and unlocking adds
        // level 6 to starArray as -1.
        Assert.Equal("{\"0\":5}", server.Field(user, "openMapBox"));
        Assert.Equal("{\"0\":3,\"1\":3,\"2\":3,\"3\":3,\"4\":3,\"5\":-1}", server.Field(user, "starArray"));
    }

    [Fact]
    public void TheItemBoxAdGivesItemsThenEntersTheLevel()
    {
        string user = server.Known();
        string output = Play.Run(server, user, Play.Start + Play.ToLevelSelect + "click UnPlayBtn\nclick GetBtn\nwait 0.2\ndump HintBoxPanel\nclick SureBtn\nwait 0.2\ndump GameScene\n" +
            "wait 1\nsend GameScene StopOnlyCountDown\nwait 0.5\nsend GameScene RestartOnlyCountDown\nwait 1.3\nsend GameScene StopOnlyCountDown\ndump timerNumbers[0]\n" +
            "send GameScene RestartOnlyCountDown\nwait 1\nsend GameScene StopCountDown\ndump timerNumbers[0]\nsend GameScene OnPlayAgain\nwait 0.5\ndump timerNumbers[0]\n");

        Assert.Equal(new[] { "恭喜获得:橡皮檫X1,炸弹X1,暂停道具X1" }, Play.Hints(output));
        // the clock adds up the time between its stops, and starts again from 0 on a new try
        var clock = System.Text.RegularExpressions.Regex.Matches(output, "> dump timerNumbers\\[0\\]\ntimerNumbers\\[0\\] \\[numberSprs\\[(\\d)\\]\\]").Select(m => m.Groups[1].Value);
        Assert.Equal(new[] { "2", "3", "0" }, clock);
        Assert.DoesNotContain("GetItemBox(Clone)", Play.After(output, "dump HintBoxPanel"));
        Assert.Contains("eraserCntNumbers[0] [number1Sprs[1]]", Play.After(output, "dump GameScene"));
        // The ad's timer item reaches the server, and the eraser count shown in the level uses
        // sprite 1.
        Assert.Equal("1", server.Field(user, "timer"));
    }

    [Fact]
    public void AGoalScoresStarsAndTheNextLevelFollowsWhileThreeMissesLose()
    {
        string user = server.Known();
        string data = Path.Combine(Path.GetTempPath(), "basketball-" + user);
        string output = Play.Run(server, user, Play.Start + Play.ToLevelSelect + "click UnPlayBtn\nclick ExitBtn\nwait 2.2\n" +
            "send GameController OnLaunchBtn\nhit Ball(Clone) Obstacle\nhit Ball(Clone) Obstacle\ndump GameScene\nmove Ball(Clone) 420 60\nhit Ball(Clone) LanKuang\n" +
            "send LankuangAni(Clone) LanKuangAniEnd\nwait 1.5\ndump GameSettlementBox(Clone)\nsend GameSettlementBox(Clone) OnNextLevelBtn\nwait 0.2\ndump levelIdNumbers[1]\n" +
            Miss + Miss + Miss + "wait 0.2\nsend LossBox(Clone) OnNextLevelBtn\nwait 0.1\ndump HintBoxPanel\ndump HintBoxHolder\nclick PlayAgainBtn\nwait 0.1\ndump HintBoxHolder\n" + Miss + Miss + Miss + "click ExitBtn\nwait 0.2\ndump\n", data);

        // Dumped after 2.2 s, one launch and two obstacle hits: clock 2, collisions 2, launches 1.
        string flying = Play.Between(output, "dump GameScene", "move");
        Assert.Contains("timerNumbers[0] [numberSprs[2]]", flying);
        Assert.Contains("collisionNumbers[0] [numberSprs[2]]", flying);
        Assert.Contains("launchNumbers[0] [numberSprs[1]]", flying);
        string result = Play.Between(output, "dump GameSettlementBox(Clone)", "send");
        // The goal's score shows as the digits 3 and 0.
        Assert.Contains("totalScoreImages[0] [totalScoreNumberSprs[3]]\n  totalScoreImages[1] [totalScoreNumberSprs[0]]", result);
        Assert.Contains("starImages[2]", result);
        // After OnNextLevelBtn, the level id shows 2 in its second digit, so level 2 is loaded.
        Assert.Contains("levelIdNumbers[1] [number3Sprs[2]]", Play.Between(output, "dump levelIdNumbers[1]", "send"));
        // Three misses lose level 2 with 0 stars, so the loss box's next-level button refuses with
        // this hint; the loss box stays in HintBoxHolder until PlayAgainBtn closes it.
        Assert.Contains("Content \"请提高通关评价，解锁关卡\"", Play.Between(output, "dump HintBoxPanel", "dump HintBoxHolder"));
        Assert.Contains("LossBox(Clone)", Play.Between(output, "dump HintBoxHolder", "click"));
        Assert.DoesNotContain("LossBox(Clone)", Play.Between(Play.After(output, "dump HintBoxHolder"), "dump HintBoxHolder", "send"));
        Assert.Contains("MapSelectScene", Play.After(output, "dump\n"));
        // Level 1 keeps 3 stars, level 2 is saved with 0 after two lost tries, and no level 3 is
        // opened.
        Assert.Equal("{\"0\":3,\"1\":0}", server.Field(user, "starArray"));
    }

    [Fact]
    public void SharingAResultSendsAScreenshotAndTheFirstShareOfTheDayGivesADraw()
    {
        string user = server.Known();
        string data = Path.Combine(Path.GetTempPath(), "basketball-" + user);
        string output = Play.Run(server, user, Play.Start + Play.ToLevelSelect + "click UnPlayBtn\nclick ExitBtn\nwait 0.3\n" + Goal +
            "send GameSettlementBox(Clone) OnShareBtn\nwait 0.3\ndump HintBox(Clone)\n", data);

        // The share goes out with a picture, and the screenshot is written to Cache/lastss.png
        // under the data directory handed to the host.
        Assert.Contains("[android] wxShareWithPic", output);
        Assert.True(File.Exists(Path.Combine(data, "Cache", "lastss.png")));
        Assert.Equal(new[] { "分享成功，恭喜获得抽奖次数 X1" }, Play.Hints(output));
        Assert.Equal("1", server.Field(user, "chouJiangCnt"));
        Assert.Equal("1", server.Field(user, "gameShareCnt"));
    }

    [Fact]
    public void AMovingHoopMovesUntilTheBallGoesIn()
    {
        string user = server.Known("\"starArray\":{\"0\":3,\"1\":3,\"2\":-1}");
        string output = Play.Run(server, user, Play.Start + Play.ToLevelSelect + "click UnPlayBtn\nclick ExitBtn\nwait 0.3\ndump LanKuang(Clone)\nwait 0.5\ndump LanKuang(Clone)\n" +
            "send GameController OnLaunchBtn\nhit Ball(Clone) LanKuang\ndump LanKuang(Clone)\nwait 0.5\ndump LanKuang(Clone)\n");

        // Four hoop positions: the two before the shot must differ, and the two after the ball
        // hits the hoop must match.
        var positions = System.Text.RegularExpressions.Regex.Matches(output, "LanKuang\\(Clone\\) \\[lanKuangSprs\\[0\\]\\] (@\\S+)");
        Assert.Equal(4, positions.Count);
        Assert.NotEqual(positions[0].Groups[1].Value, positions[1].Groups[1].Value);
        Assert.Equal(positions[2].Groups[1].Value, positions[3].Groups[1].Value);
    }
}
