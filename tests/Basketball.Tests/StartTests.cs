using Xunit;

public class StartTests
{
    readonly Server server = Server.Shared;

    [Fact]
    public void NewAccountGoesToTheGuideAndAKnownOneToThePlazaWithItsMusic()
    {
        string user = Play.NewUser();
        string first = Play.Run(server, user, "wait 0.1\ndump LoadingScene\nwait 6\ndump\n");
        Assert.Contains("TipsText \"", first);
        Assert.Contains("VersionText \"1.0.0\"", first);
        string afterLoad = Play.After(first, "wait 6");
        Assert.Contains("NewGuideScene", afterLoad);
        Assert.Contains("\"isNewPlayer\":1", server.Post("getjfsn", user, "isNewPlayer,diamond"));
        Assert.Equal("{\"0\":0,\"1\":100,\"2\":200}", server.Field(user, "achievementList"));
        Assert.Equal("{\"0\":-1}", server.Field(user, "starArray"));

        server.Post("setjfsn", user, "{\"isNewPlayer\":0}");
        string second = Play.Run(server, user, "wait 6\ndump\n");
        string plaza = Play.After(second, "dump");
        Assert.Contains("PlazaScene", plaza);
        Assert.DoesNotContain("NewGuideScene", plaza);
        Assert.Contains("Audio (playing streetJazz)", plaza);
    }
}
