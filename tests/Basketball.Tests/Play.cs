// Test helpers: the server stand-in in this process, and the host example run as a player would run it.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Collections.Generic;
using Microsoft.AspNetCore.Builder;
using Xunit;

[assembly: CollectionBehavior(MaxParallelThreads = 4)]

/// <summary>The server stand-in, started once in this process for every test.</summary>
public sealed class Server
{
    readonly WebApplication app;

    /// <summary>
    /// One server serves every test in this run. It is built on first use of Shared.
    /// </summary>
    public static Server Shared { get; } = new Server();

    Server()
    {
        // Port 0 lets the system pick a free port. Address reads the real port from Urls after
        // StartAsync.
        app = GameServerApp.Build(new[] { "--urls", "http://127.0.0.1:0" });
        app.StartAsync().GetAwaiter().GetResult();
        // Authority is "host:port", with no scheme or path.
        Address = new Uri(app.Urls.First()).Authority;
    }

    public string Address { get; }

    public string Post(string path, string key, string value)
    {
        using var client = new HttpClient();
        var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["key"] = key, ["value"] = value });
        return client.PostAsync("http://" + Address + "/v1/games/" + path, form).Result.Content.ReadAsStringAsync().Result;
    }

    /// <summary>A stored field of the user, as the game saved it (null where none).</summary>
    public string Field(string user, string name)
    {
        // The answer holds the user's fields under "data". A missing field returns null.
        using var doc = System.Text.Json.JsonDocument.Parse(Post("getjfsn", user, name));
        if (!doc.RootElement.GetProperty("data").TryGetProperty(name, out System.Text.Json.JsonElement value)) return null;
        // Strings come back without quotes, other values as raw JSON, e.g. "40" or {"0":5}.
        return value.ValueKind == System.Text.Json.JsonValueKind.String ? value.GetString() : value.GetRawText();
    }

    /// <summary>A player who has played before (past the guide), with the given fields changed.</summary>
    public string Known(string changes = "")
    {
        string user = Play.NewUser();
        // The full state of a returning player is sent first. changes is posted separately so its
        // fields override these.
        Post("setjfsn", user, "{\"isNewPlayer\":0,\"diamond\":0,\"tiaoZhanQuanCnt\":0,\"chouJiangCnt\":0,\"eraser\":0,\"bomb\":0,\"timer\":0," +
            "\"ballID\":0,\"starID\":100,\"groundID\":200,\"bombCnt\":0,\"adTimeCnt\":0,\"cMaxScore\":0,\"signUpDay\":0,\"signUpYear\":2019,\"signUpDayOfYear\":0}");
        // changes is a list of JSON members without braces, e.g. "\"diamond\":120".
        if (changes.Length > 0) Post("setjfsn", user, "{" + changes + "}");
        return user;
    }

}

public static class Play
{
    /// <summary>Starts the host as a player, types the commands, waits a second, and returns what it printed.</summary>
    public static string Run(Server server, string user, string commands, string dataDir = null, string address = null)
    {
        dataDir ??= Path.Combine(Path.GetTempPath(), "basketball-" + user);
        var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        // Requests to the game's backend host go to this server, or to address when one is given.
        info.Environment["WWW_HOST_MAP"] = "api.game-backend.example=" + (address ?? server.Address);
        info.Environment["WX_USER_ID"] = user;
        info.Environment["UNITY_DATA_PATH"] = dataDir;
        using Process host = Process.Start(info);
        // Standard error is read and dropped, so a full pipe cannot stall the host.
        host.ErrorDataReceived += (s, e) => { };
        host.BeginErrorReadLine();
        // the player keeps the game open a moment, so that the last saves reach the server
        host.StandardInput.Write(commands.Replace("\r", "") + "wait 1\n");
        // Closing input ends the script, so the host reaches the end and exits.
        host.StandardInput.Close();
        // All output is read before WaitForExit. Waiting first could block forever once the output
        // pipe fills.
        string output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        return output;
    }

    /// <summary>Waits out the loading screen, sign-in and the first load from the server.</summary>
    public const string Start = "wait 6\n";

    /// <summary>Closes the announcement and goes from the plaza to the level select.</summary>
    public const string ToLevelSelect = "click Shader\nsend PlazaScene OnStartGameBtnCallback\nwait 0.1\n";

    /// <summary>
    /// The name is "t" followed by 10 hex digits, new for every call.
    /// </summary>
    public static string NewUser() => "t" + Guid.NewGuid().ToString("N").Substring(0, 10);

    /// <summary>The hint texts that the dumps showed, in order (dump HintBox(Clone) shows the newest).</summary>
    public static List<string> Hints(string output) =>
        System.Text.RegularExpressions.Regex.Matches(output, "Content \"(.*)\"").Select(m => m.Groups[1].Value).ToList();

    /// <summary>The text printed from the first command that starts with from, up to the next command that starts with to.</summary>
    public static string Between(string output, string from, string to)
    {
        // If from is missing, start is -1 and Substring throws.
        int start = output.IndexOf("> " + from, StringComparison.Ordinal);
        // The search starts past "> " of the match, so to cannot match from's own line when both
        // share a start.
        int end = output.IndexOf("> " + to, start + 2, StringComparison.Ordinal);
        return output.Substring(start, (end < 0 ? output.Length : end) - start);
    }

    /// <summary>The text printed from the last command that starts with the given one.</summary>
    public static string After(string output, string command) => output.Substring(output.LastIndexOf("> " + command, StringComparison.Ordinal));
}
