/*
 * Checks startup against a shared test server for a new account, a known account and an older
 * record holding only two fields. It also runs a throwaway local server that answers every call
 * with an error code.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Xunit;

public class StartTests
{
    readonly Server server = Server.Shared;

    [Fact]
    public async System.Threading.Tasks.Task NewAccountGoesToTheGuideAndAKnownOneToThePlazaWithItsMusic()
    {
        string user = Play.NewUser();
        // The first dump catches the loading screen early, before the six-second wait.
        string first = Play.Run(server, user, "wait 0.1\ndump LoadingScene\nwait 6\ndump\n");
        Assert.Contains("TipsText \"", first);
        Assert.Contains("VersionText \"1.0.0\"", first);
        // WXLogin must appear exactly once in the whole run.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(first, "\\[android\\] WXLogin"));
        string afterLoad = Play.After(first, "wait 6");
        Assert.Contains("NewGuideScene", afterLoad);
        // Read after the first run, so a value of 1 shows the new record has not been marked as
        // seen.
        Assert.Contains("\"isNewPlayer\":1", server.Post("getjfsn", user, "isNewPlayer,diamond"));
        Assert.Equal("{\"0\":0,\"1\":100,\"2\":200}", server.Field(user, "achievementList"));
        Assert.Equal("{\"0\":-1}", server.Field(user, "starArray"));

        // Clearing the flag sends the second run down the known-player path.
        server.Post("setjfsn", user, "{\"isNewPlayer\":0}");
        string second = Play.Run(server, user, "wait 6\ndump\n");
        string plaza = Play.After(second, "dump");
        Assert.Contains("PlazaScene", plaza);
        Assert.DoesNotContain("NewGuideScene", plaza);
        Assert.Contains("Audio (playing streetJazz)", plaza);

        // an older record, without the fields added later, still starts with what it holds
        string older = Play.NewUser();
        // The record holds only these two fields; a diamond value of 70 is expected to show
        // numberSprs[7] in diamondImages[0].
        server.Post("setjfsn", older, "{\"isNewPlayer\":0,\"diamond\":70}");
        Assert.Contains("diamondImages[0] [numberSprs[7]]", Play.After(Play.Run(server, older, "wait 6\ndump PlazaScene\n"), "dump"));

        // a server that answers with an error code: the loading screen waits and nothing is saved over the record
        WebApplication failing = WebApplication.CreateSlimBuilder(new[] { "--urls", "http://127.0.0.1:0" }).Build();
        int saves = 0;
        // Every call gets code 1, and only setjfsn calls are counted, so zero saves means the
        // failed start wrote nothing.
        failing.MapPost("/v1/games/{call}", (string call) => { if (call == "setjfsn") saves++; return Results.Text("{\"code\":1}", "application/json"); });
        await failing.StartAsync();
        string waiting = Play.Run(server, Play.NewUser(), "wait 6\ndump\n", address: new Uri(failing.Urls.First()).Authority);
        await failing.StopAsync();
        Assert.Contains("LoadingScene", Play.After(waiting, "dump"));
        Assert.DoesNotContain("Exception", waiting);
        Assert.Equal(0, saves);
    }
}
