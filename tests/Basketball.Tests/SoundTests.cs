/*
 * Runs three sessions for one known user that share a data directory. The first reaches a level
 * with default sound. The second switches music and effects off in settings before reaching the
 * same level. The third only opens settings. The asserts check that sound plays at first, that
 * music is stopped once switched off and nothing more plays afterwards, and that the fresh third
 * session shows both buttons off and logs no audio.
 */
using System.IO;
using Xunit;

public class SoundTests
{
    readonly Server server = Server.Shared;

    /// <summary>
    /// Script used by the first two runs, so both reach the same point from the plaza before Audio
    /// is dumped.
    /// </summary>
    const string ToLevel = "send PlazaScene OnStartGameBtnCallback\nwait 0.1\nclick UnPlayBtn\nclick ExitBtn\nwait 0.3\n";

    [Fact]
    public void MusicAndEffectsPlayUntilSwitchedOffAndStayOffAfterARestart()
    {
        string user = server.Known();
        // The path depends only on the user, so all three runs read and write the same directory;
        // that is what makes the third run a restart.
        string data = Path.Combine(Path.GetTempPath(), "basketball-" + user);
        string on = Play.Run(server, user, Play.Start + "click Shader\n" + ToLevel + "dump Audio\n", data);
        string off = Play.Run(server, user, Play.Start + "click Shader\nsend PlazaScene OnSettingCallback\nwait 0.1\nclick MusicBtnOn\nclick EffectBtnOn\n" +
            "click ExitBtn\n" + ToLevel + "dump Audio\n", data);
        string later = Play.Run(server, user, Play.Start + "click Shader\nsend PlazaScene OnSettingCallback\nwait 0.1\ndump SettingBox(Clone)\n", data);

        Assert.Contains("[audio] music streetJazz", on);
        Assert.Contains("[audio] effect SelectedLevel", on);
        Assert.Contains("Audio (playing magicNumber)", on);
        Assert.Contains("[audio] stop streetJazz", off);
        // The stop line is checked against the whole run, but silence only against what follows
        // the ExitBtn click.
        string silent = Play.After(off, "click ExitBtn");
        Assert.DoesNotContain("[audio]", silent);
        Assert.Contains("Audio (stopped streetJazz)", silent);
        Assert.DoesNotContain("[audio]", later);
        Assert.Contains("MusicBtnOff", later);
        Assert.Contains("EffectBtnOff", later);
    }
}
