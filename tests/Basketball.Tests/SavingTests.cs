/*
 * Runs the host twice for one user. The first run signs in, unlocks and uses achievement 1 and
 * opens tier box #0. The second run checks that the plaza, sign-in, box and ball all reflect those
 * saves from the server.
 */
using Xunit;

public class SavingTests
{
    readonly Server server = Server.Shared;

    [Fact]
    public void ChangesReachTheServerAndComeBackOnTheNextStart()
    {
        string user = server.Known("\"diamond\":100,\"starArray\":{\"0\":3,\"1\":3,\"2\":3,\"3\":3,\"4\":3}");
        Play.Run(server, user, Play.Start + "click Shader\nsend PlazaScene OnSignUpBtn\nwait 0.1\nclick SignUp\nclick ExitBtn\nclick ExitBtn\n" +
            "send PlazaScene OnAchievementBtn\nwait 0.1\nsend AchievementBtn(Clone)#1 OnUnlockBtn\nclick SureBtn\nwait 0.1\nsend AchievementBtn(Clone)#1 OnUseBtn\nclick ExitBtn\nclick ExitBtn\n" +
            "send PlazaScene OnStartGameBtnCallback\nwait 0.1\nsend MapBox(Clone)#0 OnOpenBox\nwait 1.5\n");
        string output = Play.Run(server, user, Play.Start + "dump PlazaScene\nclick Shader\nsend PlazaScene OnSignUpBtn\nwait 0.1\nclick SignUp\ndump HintBox(Clone)\n" +
            "click ExitBtn\nclick ExitBtn\nsend PlazaScene OnStartGameBtnCallback\nwait 0.1\ndump MapBox(Clone)#0\nclick PlayBtn\nclick ExitBtn\nwait 0.3\ndump BallHolder\n");

        // The 100 starting diamonds, plus the sign-in's 20 and the box's 50, less the
        // achievement's price, leave the 70 shown.
        Assert.Contains("diamondImages[0] [numberSprs[7]]\n  diamondImages[1] [numberSprs[0]]", Play.Between(output, "dump PlazaScene", "click"));
        Assert.Equal(new[] { "您已经签到了" }, Play.Hints(output));
        string box = Play.Between(output, "dump MapBox(Clone)#0", "click");
        Assert.Contains("OpenedBox", box);
        Assert.DoesNotContain("CanOpen", box);
        Assert.Contains("Ball(Clone) [ballSprs[1]]", Play.After(output, "dump BallHolder"));
    }
}
