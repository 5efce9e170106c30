using Xunit;

public class GuideTests
{
    readonly Server server = Server.Shared;

    /// <summary>
    /// Launching 0.7 s after aiming lands inside the strength window.
    /// </summary>
    const string AimAndLaunch = "click stepNodes[0]\ntouch 168 126\nuntouch\nwait 0.7\nsend NewGuideScene OnLaunchBtnDown\nclick LaunchBtn\n";
    const string Finish = "hit GuideBall(Clone) LanKuang\nclick stepNodes[3]\nclick stepNodes[4]\nclick stepNodes[5]\nclick stepNodes[6]\n" +
        "send NewGuideScene NextStep\nclick stepNodes[8]\nclick stepNodes[9]\nwait 0.5\ndump\n";

    [Fact]
    public void ANewPlayerAimsLaunchesScoresGetsTheGiftAndReachesThePlaza()
    {
        string user = Play.NewUser();
        // Clicking LaunchBtn before aiming fails, because the button is not active yet.
        string output = Play.Run(server, user, Play.Start + "click LaunchBtn\n" + AimAndLaunch + "dump NewGuideScene\n" + Finish);

        Assert.Contains("ERROR: no active object LaunchBtn", output);
        Assert.Contains("GuideBall(Clone)", Play.After(output, "dump NewGuideScene"));
        Assert.Contains("PlazaScene", Play.After(output, "dump"));
        Assert.Equal("0", server.Field(user, "isNewPlayer"));
        Assert.Equal("1", server.Field(user, "eraser"));
        Assert.Equal("1", server.Field(user, "bomb"));
        Assert.Equal("1", server.Field(user, "timer"));
    }

    [Fact]
    public void LaunchingOutsideTheStrengthWindowSendsNoBall()
    {
        // A launch 0.2 s after aiming is too early. The next press, about 1 s after aiming, is too
        // late.
        string output = Play.Run(server, Play.NewUser(), Play.Start + "click stepNodes[0]\ntouch 168 126\nuntouch\nwait 0.2\nclick LaunchBtn\nwait 0.8\nclick LaunchBtn\ndump NewGuideScene\n");

        Assert.DoesNotContain("GuideBall(Clone)", Play.After(output, "dump NewGuideScene"));
    }

    [Fact]
    public void TheHelpButtonReplaysTheGuideWithoutASecondGift()
    {
        string user = server.Known();
        // Known starts with eraser 0, so a replay that keeps it at 0 gave no second gift.
        string output = Play.Run(server, user, Play.Start + "send PlazaScene OnHelpBtn\nwait 0.2\n" + AimAndLaunch + Finish);

        Assert.Contains("PlazaScene", Play.After(output, "dump"));
        Assert.Equal("0", server.Field(user, "eraser"));
    }
}
