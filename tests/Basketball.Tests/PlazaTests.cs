/*
 * Plays the host through the plaza to check the player panel, the announcement and its daily
 * ticket, signing in, the roulette, the mall and sharing. It reads hints from the dumps and saved
 * fields from the shared server. The ticket test runs the host twice for one user, so the second
 * run sees only what the first saved on the server.
 */
using System;
using Xunit;

public class PlazaTests
{
    readonly Server server = Server.Shared;

    [Fact]
    public void ThePlazaShowsThePlayerAndTheAnnouncementOnlyOnTheFirstVisit()
    {
        string user = server.Known("\"diamond\":1280,\"tiaoZhanQuanCnt\":3");
        string output = Play.Run(server, user, Play.Start + "dump\nsend PlazaScene OnStartGameBtnCallback\nwait 0.2\nsend MapSelectScene OnExitCallback\nwait 0.2\ndump\n");

        // The first dump, taken on arrival, must show the announcement; the last, after going to
        // level select and back, must not.
        string first = Play.Between(output, "dump", "send");
        Assert.Contains("NicknameText \"疾风玩家\"", first);
        Assert.Contains("diamondImages[0] [numberSprs[1]]\n    diamondImages[1] [numberSprs[2]]\n    diamondImages[2] [numberSprs[8]]\n    diamondImages[3] [numberSprs[0]]", first);
        Assert.Contains("ticketImages[0] [numberSprs[3]]", first);
        Assert.Contains("Protrait [image 46x46]", first);
        Assert.Contains("AnnouncementBox(Clone)", first);
        Assert.DoesNotContain("TakeBtn", first);
        string again = Play.After(output, "dump");
        Assert.Contains("PlazaScene", again);
        Assert.DoesNotContain("AnnouncementBox(Clone)", again);
    }

    [Fact]
    public void TheAnnouncementGivesTheDailyTicketOnce()
    {
        string user = server.Known();
        // The second run repeats only the OnBtnCallback step and must find the ticket already
        // taken.
        string take = "send AnnouncementBox(Clone) OnBtnCallback 1\nsend AnnouncementBox(Clone) TakeBtnCallback\nwait 0.3\ndump HintBoxPanel\n";
        string output = Play.Run(server, user, Play.Start + take);
        string next = Play.Run(server, user, Play.Start + "send AnnouncementBox(Clone) OnBtnCallback 1\ndump AnnouncementBox(Clone)\n");

        Assert.Contains("Content \"恭喜获得挑战券 X1\"", output);
        Assert.Contains("HaveTakeLabel", Play.After(output, "dump"));
        Assert.DoesNotContain("TakeBtn", Play.After(output, "dump"));
        Assert.Equal("1", server.Field(user, "tiaoZhanQuanCnt"));
        Assert.Contains("HaveTakeLabel", Play.After(next, "dump"));
        Assert.DoesNotContain("TakeBtn", Play.After(next, "dump"));
    }

    [Fact]
    public void SigningInGivesTheDaysDiamondsOnceAndNotAheadOfTime()
    {
        string user = server.Known();
        string output = Play.Run(server, user, Play.Start + "click Shader\nsend PlazaScene OnSignUpBtn\nwait 0.1\nclick SignUp\nclick SignUp\n" +
            "send SignUpBox(Clone) DayBtn 3\nwait 0.3\ndump HintBoxPanel\n");

        // The first SignUp pays day 1's 20 diamonds, the second is refused as already done, and
        // day 3 is refused as not yet due.
        Assert.Equal(new[] { "签到成功，恭喜获得钻石 20", "您已经签到了", "还不能签到" }, Play.Hints(output));
        Assert.Equal("20", server.Field(user, "diamond"));
        Assert.Equal("1", server.Field(user, "signUpDay"));
        Assert.Equal(DateTime.Now.DayOfYear.ToString(), server.Field(user, "signUpDayOfYear"));
    }

    [Fact]
    public void TheSeventhDayDoubledByAnAdGivesThreeHundredAndStartsTheWeekAgain()
    {
        // With six days signed, this sign-in is the seventh; AwardBtn's ad doubles it to 300,
        // counts one ad, and signUpDay goes back to 0.
        string user = server.Known("\"signUpDay\":6");
        string output = Play.Run(server, user, Play.Start + "click Shader\nsend PlazaScene OnSignUpBtn\nwait 0.1\nclick ExitBtn\nsend PlazaScene OnSignUpBtn\nwait 0.1\nclick AwardBtn\nwait 0.5\ndump HintBoxPanel\n");

        Assert.Contains("Content \"签到成功，恭喜获得钻石 300\"", output);
        Assert.Equal("300", server.Field(user, "diamond"));
        Assert.Equal("0", server.Field(user, "signUpDay"));
        Assert.Equal("1", server.Field(user, "adTimeCnt"));
    }

    [Fact]
    public void TheRouletteNeedsADrawAnAdGivesOneAndTheSpinAwardsAnItem()
    {
        string user = server.Known();
        // The first DrawBtn has no draw, and LookingBtn's ad gives one. Of the next two DrawBtn
        // presses, the second comes while the wheel spins, and after 9 s the prize hint appears.
        string output = Play.Run(server, user, Play.Start + "click Shader\nsend PlazaScene OnGiftBtn\nwait 0.1\nclick DrawBtn\ndump HintBox(Clone)\nclick ExitBtn\n" +
            "click LookingBtn\nwait 0.3\ndump HintBox(Clone)\nclick ExitBtn\nclick DrawBtn\nclick DrawBtn\ndump HintBox(Clone)\nclick ExitBtn\nwait 9\ndump HintBox(Clone)\n");

        var hints = Play.Hints(output);
        Assert.Equal(new[] { "抽奖次数不够", "恭喜获得抽奖次数 X1", "抽奖中，请稍候" }, hints.GetRange(0, 3));
        Assert.StartsWith("恭喜获得", hints[3]);
        Assert.Equal("0", server.Field(user, "chouJiangCnt"));
        // The prize may be any of four kinds, so only their sum is checked to have grown from 0.
        int items = int.Parse(server.Field(user, "diamond")) + int.Parse(server.Field(user, "eraser")) +
            int.Parse(server.Field(user, "bomb")) + int.Parse(server.Field(user, "timer"));
        Assert.True(items > 0);
    }

    [Fact]
    public void TheMallSellsForDiamondsNeverChargesMoneyAndPaysForAnAd()
    {
        string user = server.Known("\"diamond\":25");
        string output = Play.Run(server, user, Play.Start + "click Shader\nsend PlazaScene OnMallBtn 2\nwait 0.1\ndump ItemInrouduceText\n" +
            "send goodsItems[0] OnBuyBtnCallback\ndump HintBox(Clone)\nsend goodsItems[1] OnBuyBtnCallback\ndump HintBox(Clone)\nclick SureBtn\nwait 0.1\n" +
            "dump ItemInrouduceText\nsend goodsItems[3] OnBuyBtnCallback\nwait 0.3\nclick GetAwarBtn\nwait 0.3\ndump HintBox(Clone)\n");

        Assert.Contains("\"发射炸弹，炸开碰到的障碍物\"", Play.Between(output, "dump ItemInrouduceText", "send"));
        Assert.Contains("\"钻石可以购买道具和成就\"", Play.After(output, "dump ItemInrouduceText"));
        Assert.Equal(new[] { "恭喜获得:炸弹1", "钻石不足,请跳转商城购买", "恭喜获得钻石 X20" }, Play.Hints(output));
        Assert.Contains("[android] Order 12800 0 钻石", output);
        // Diamonds end at 25: 25, less the bomb from goodsItems[0], plus 20 from the ad, so the
        // bomb cost 20. goodsItems[1] is refused, and the order for goodsItems[3] adds no
        // diamonds.
        Assert.Equal("25", server.Field(user, "diamond"));
        Assert.Equal("1", server.Field(user, "bomb"));
    }

    [Fact]
    public void SharingFromThePlazaGivesADrawOnlyForTheFirstShareOfTheDay()
    {
        string user = server.Known();
        // Of the two plaza shares, both are counted in plazaShareCnt, but only the first gives a
        // draw.
        string output = Play.Run(server, user, Play.Start + "click Shader\nsend PlazaScene OnShareBtnCallback\nwait 0.2\nsend PlazaScene OnShareBtnCallback\nwait 0.3\ndump HintBoxPanel\n");

        Assert.Contains("[android] wxShareWithUrl", output);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(Play.After(output, "dump"), "分享成功，恭喜获得抽奖次数 X1"));
        Assert.Equal("1", server.Field(user, "chouJiangCnt"));
        Assert.Equal("2", server.Field(user, "plazaShareCnt"));
    }
}
