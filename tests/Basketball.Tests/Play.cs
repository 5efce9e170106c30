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

public sealed class Server : IDisposable
{
    readonly WebApplication app;

    public Server()
    {
        app = GameServerApp.Build(new[] { "--urls", "http://127.0.0.1:0" });
        app.StartAsync().GetAwaiter().GetResult();
        Address = new Uri(app.Urls.First()).Authority;
    }

    public string Address { get; }

    public string Post(string path, string key, string value)
    {
        using var client = new HttpClient();
        var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["key"] = key, ["value"] = value });
        return client.PostAsync("http://" + Address + "/v1/games/" + path, form).Result.Content.ReadAsStringAsync().Result;
    }

    public void Dispose() => app.StopAsync().GetAwaiter().GetResult();
}

[CollectionDefinition("server")]
public class ServerCollection : ICollectionFixture<Server> { }

public static class Play
{
    /// <summary>Starts the host as a player, types the commands, and returns what it printed.</summary>
    public static string Run(Server server, string user, string commands, string dataDir = null)
    {
        dataDir ??= Path.Combine(Path.GetTempPath(), "basketball-" + user);
        var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        info.Environment["WWW_HOST_MAP"] = "api.game-backend.example=" + server.Address;
        info.Environment["WX_USER_ID"] = user;
        info.Environment["UNITY_DATA_PATH"] = dataDir;
        using Process host = Process.Start(info);
        host.ErrorDataReceived += (s, e) => { };
        host.BeginErrorReadLine();
        host.StandardInput.Write(commands.Replace("\r", ""));
        host.StandardInput.Close();
        string output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        return output;
    }

    public static string NewUser() => "t" + Guid.NewGuid().ToString("N").Substring(0, 10);

    /// <summary>The text printed from the last command that starts with the given one.</summary>
    public static string After(string output, string command) => output.Substring(output.LastIndexOf("> " + command, StringComparison.Ordinal));
}
