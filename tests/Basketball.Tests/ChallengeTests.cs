using Xunit;

public class ChallengeTests
{
    readonly Server server = Server.Shared;

    const string Perfect = "send LaunchChallengeScene OnLaunchBall\nmove ChallengeBall(Clone) 200 -50\nsend LaunchChallengeScene OnKouLanBtn\nsend LaunchChallengeScene SetBreatheStatus kouLanSuccess\n";
    const string Floor = "send LaunchChallengeScene OnLaunchBall\nhit ChallengeBall(Clone) Buttom\n";

    [Fact]
    public void ATicketBuysAChallengeWhoseDunksScoreIntoDiamondsABestScoreAndARank()
    {
        // Another player holds a best score of 500, so this player's rank is counted against a
        // higher score.
        server.Known("\"cMaxScore\":500");
        // There is exactly one ticket, so the second entry at the end has none left.
        string user = server.Known("\"tiaoZhanQuanCnt\":1,\"cMaxScore\":30");
        string output = Play.Run(server, user, Play.Start + "click Shader\nsend PlazaScene OnDailyChallengeBtn\nwait 0.2\ndump Audio\n" + Perfect + Perfect + Perfect + "dump combTimeNumbers[0]\n" +
            "send LaunchChallengeScene OnLaunchBall\nmove ChallengeBall(Clone) 0 0\nsend LaunchChallengeScene OnKouLanBtn\nhit ChallengeBall(Clone) Buttom\n" +
            "send LaunchChallengeScene SetBreatheStatus jump\n" + Floor + Floor + Floor + Floor + "wait 2\ndump ChallengeGamesettlement(Clone)\n" +
            "click Bg\nwait 0.2\nsend PlazaScene OnDailyChallengeBtn\ndump HintBox(Clone)\n");

        Assert.Contains("Audio (playing herecomestheking)", output);
        Assert.Contains("[audio] effect cool", output);
        Assert.Contains("[numberSprs[2]]", Play.Between(output, "dump combTimeNumbers[0]", "send"));
        string result = Play.Between(output, "dump ChallengeGamesettlement(Clone)", "click");
        // A score of 80 shows and stores 8 diamonds.
        Assert.Contains("diamondNumbers[0] [diamondSprs[8]]", result);
        Assert.Contains("totalNumbers[1] [totalScoreSprs[8]]\n  totalNumbers[2] [totalScoreSprs[0]]", result);
        Assert.Contains("prefectNumbers[0] [number3Sprs[6]]", result);
        Assert.Contains("combNumbers[0] [number3Sprs[2]]", result);
        Assert.Contains("rankNumbers[4] [rankSprs[2]]", result);
        // The only hint comes from entering again after the single ticket was spent.
        Assert.Equal(new[] { "挑战券不够，,请跳转商城购买" }, Play.Hints(output));
        // The new score of 80 beats the stored 30 and replaces it.
        Assert.Equal("80", server.Field(user, "cMaxScore"));
        Assert.Equal("8", server.Field(user, "diamond"));
        Assert.Equal("0", server.Field(user, "tiaoZhanQuanCnt"));
    }
}
