// The host example: does Unity's part for the game's scripts. It loads scene 0, runs frames at 30 a second
// of real time, and reads a player's input as typed commands from standard input until it ends:
//   wait S | click NAME | send NAME METHOD [ARG] | touch X Y | untouch | move NAME X Y | hit NAME TAG | dump [NAME]
// NAME is an active object's name; where several share it, the newest is taken, or NAME#k the k-th (from 0).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Real-time clock that paces frames; nextFrameAt is the time in seconds on this clock when the
    /// next frame may run.
    /// </summary>
    static readonly Stopwatch clock = Stopwatch.StartNew();
    static double nextFrameAt;

    static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Scenes.Register();
        SceneManager.LoadScene(0);
        var input = new BlockingCollection<string>();
        // Background thread, so a blocked ReadLine never keeps the process alive; CompleteAdding
        // at end of input lets the main loop finish.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) input.Add(line);
            input.CompleteAdding();
        }) { IsBackground = true }.Start();

        // One frame runs first, so the scene loaded above has had a frame before any command is
        // handled.
        Frame();
        while (!input.IsCompleted)
        {
            // Queued commands go before idle frames; frames run only while no command is waiting.
            if (input.TryTake(out string line)) Execute(line.Trim());
            else Frame();
        }
    }

    static void Frame()
    {
        double wait = nextFrameAt - clock.Elapsed.TotalSeconds;
        if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
        // Clamping to one frame behind stops a burst of catch-up frames after a stall. Example:
        // the schedule says 1.0 s but it is now 2.0 s, so nextFrameAt becomes 2.0 and the next
        // frame runs at once, then the pace is back to 1/30 s.
        nextFrameAt = Math.Max(nextFrameAt, clock.Elapsed.TotalSeconds - 1.0 / 30) + 1.0 / 30;
        EngineHost.RunFrame();
    }

    static void Execute(string line)
    {
        // Blank lines and lines starting with # are neither echoed nor given a frame.
        if (line.Length == 0 || line.StartsWith("#")) return;
        Console.WriteLine("> " + line);
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // The trimmed line is not empty, so words[0] exists; a missing argument throws and is
            // reported below.
            switch (words[0])
            {
                case "wait":
                    // Seconds become frames at 30 a second, e.g. "wait 0.5" runs 15 frames; no
                    // extra frame follows.
                    int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 30);
                    for (int i = 0; i < frames; i++) Frame();
                    return;
                case "dump":
                    Dump(words.Length > 1 ? Find(words[1]) : null);
                    return;
                case "click":
                    Click(Find(words[1]));
                    break;
                case "send":
                    string arg = words.Length > 3 ? string.Join(" ", words.Skip(3)) : null;
                    // The argument is passed as an int when it parses as one, otherwise as the
                    // joined text, or null when there is none.
                    Find(words[1]).SendMessage(words[2], int.TryParse(arg, out int number) ? number : (object)arg);
                    break;
                case "touch":
                    EngineHost.Touch(new Vector2(Number(words[1]), Number(words[2])));
                    break;
                case "untouch":
                    EngineHost.Touch(null);
                    break;
                case "move":
                    Transform t = Find(words[1]).transform;
                    t.localPosition = new Vector3(Number(words[2]), Number(words[3]), t.localPosition.z);
                    break;
                case "hit":
                    Hit(Find(words[1]), words[2]);
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    return;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("ERROR: " + (e.InnerException ?? e).Message);
        }
        // Every handled command except wait, dump and unknown ones runs one frame, even after an
        // error.
        Frame();
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static GameObject Find(string name)
    {
        int k = -1;
        int hash = name.LastIndexOf('#');
        // "#k" counts only when '#' is not the first character and the rest parses; TryParse
        // leaves 0 on failure, so k is set back to -1.
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out k)) name = name.Substring(0, hash);
        else k = -1;
        GameObject[] found = EngineHost.SceneObjects.Where(go => go.name == name && go.activeInHierarchy).ToArray();
        if (found.Length == 0 || k >= found.Length) throw new Exception("no active object " + name + (k >= 0 ? "#" + k : ""));
        // A negative k (e.g. NAME#-1) is treated like no index and picks the newest, which is the
        // last in SceneObjects.
        return k >= 0 ? found[k] : found[found.Length - 1];
    }

    static void Click(GameObject go)
    {
        foreach (IPointerClickHandler handler in go.GetComponents<IPointerClickHandler>())
            handler.OnPointerClick(new PointerEventData(EventSystem.current));
    }

    static void Hit(GameObject go, string tag)
    {
        // The newest active object with the tag is taken, never go itself.
        GameObject other = EngineHost.SceneObjects.LastOrDefault(o => o.tag == tag && o.activeInHierarchy && o != go)
            ?? throw new Exception("no active object tagged " + tag);
        Collider collider = other.GetComponent<Collider>();
        // A trigger gets OnTriggerEnter with its collider; any other case, including no collider,
        // gets OnCollisionEnter.
        if (collider != null && collider.isTrigger) go.SendMessage("OnTriggerEnter", collider);
        else go.SendMessage("OnCollisionEnter", new Collision(collider));
    }

    static void Dump(GameObject root)
    {
        foreach (GameObject go in root != null ? new[] { root } : EngineHost.SceneObjects.Where(o => o.transform.parent == null).ToArray())
            Dump(go, 0);
    }

    static void Dump(GameObject go, int depth)
    {
        // An inactive object is skipped along with its whole subtree.
        if (!go.activeInHierarchy) return;
        var line = new StringBuilder(new string(' ', depth * 2) + go.name);
        Text text = go.GetComponent<Text>();
        if (text != null) line.Append(" \"" + text.text + "\"");
        Image image = go.GetComponent<Image>();
        if (image != null && image.sprite != null)
            line.Append(" [" + (image.sprite.name.Length > 0 ? image.sprite.name : "image " + image.sprite.rect.width + "x" + image.sprite.rect.height) + "]");
        if (go.GetComponent<Collider>() != null || go.GetComponent<Rigidbody>() != null)
        {
            Vector3 p = go.transform.localPosition;
            // An object with a Collider or Rigidbody must have a RectTransform; the cast throws
            // otherwise.
            Vector2 size = ((RectTransform)go.transform).sizeDelta;
            // Invariant culture keeps '.' as the decimal point; "0.#" keeps at most one decimal,
            // e.g. 12.34 prints as 12.3.
            line.Append(FormattableString.Invariant($" @{p.x:0.#},{p.y:0.#} {size.x:0.#}x{size.y:0.#}"));
        }
        foreach (AudioSource audio in go.GetComponents<AudioSource>())
            if (audio.clip != null) line.Append(" (" + (audio.isPlaying ? "playing " : "stopped ") + audio.clip.name + ")");
        Console.WriteLine(line);
        foreach (Transform child in go.transform) Dump(child.gameObject, depth + 1);
    }
}
