/*
 * Runs every game test against a fresh, isolated setup. The constructor gives each test its own
 * temporary data folder and sets the phone's language, network, installed apps and web server as
 * environment variables. It then clears two static game fields, resets the engine and redirects
 * Console.Out into a buffer; Dispose restores the console and deletes the folder. Tests drive the
 * game only with text commands sent to Commands.Run and read results back by hierarchy path. The
 * assembly attribute runs tests one at a time, because they share these variables, static fields
 * and the console.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Shared setup: own data folder and phone settings, captured output, a fresh engine.
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Each path constant ends in '/', so a test appends a child name to it. Row names the first
    /// added-rule row by its "(Clone)" name, and Continue is a whole command rather than a path.
    /// </summary>
    protected const string Home = "Canvas/_Home/", Users = "Canvas/_ChoosePlayer/user_content/", Play = "Canvas/_Play/", Round = "Canvas/_Play/secondRound/";
    protected const string Rules = "Canvas/master_panel_rules/", Form = Rules + "addARule_panel/panel_addARule/", Row = Rules + "addedRules_panel/ScrollView/content/contentRed(Clone)/";
    protected const string Ask = "Canvas/_ChoosePlayer/removePlayerPanel/panel/", Continue = "click Canvas/_ChoosePlayer/btn_continue", Board = "Canvas/leaderboardPanel/img_back/";
    /// <summary>
    /// Market and Google are the prefixes of OpenURL lines in the output. Dead is the default
    /// WEB_SERVER, so every engine GET is sent to loopback port 1 instead of its own host.
    /// </summary>
    protected const string Market = "OpenURL market://details?id=", Google = "OpenURL https://play.google.com/store/apps/details?id=", Dead = "http://127.0.0.1:1";
    /// <summary>
    /// xUnit makes a new instance for each test, so this field initializer gives each test a new
    /// folder before the constructor body runs.
    /// </summary>
    protected readonly string Data = Directory.CreateTempSubdirectory("tod-test-").FullName;
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// Kept so that Dispose can put back the real console.
    /// </summary>
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Data);
        Phone("English", "reachable", "", Dead);
        Advertisement.isOnline = false;
        Purchaser.m_StoreController = null;
        EngineHost.Reset();
        // The console is captured last, so anything printed during the reset goes to the real
        // console and Output starts empty.
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(Data, true);
    }

    /// <summary>
    /// Tests call this before Launch to change the phone. An empty server turns redirection off,
    /// because Web.Get skips WEB_SERVER when it is null or empty.
    /// </summary>
    protected static void Phone(string language, string network, string apps, string server)
    {
        Environment.SetEnvironmentVariable("PHONE_LANGUAGE", language);
        Environment.SetEnvironmentVariable("PHONE_NETWORK", network);
        Environment.SetEnvironmentVariable("PHONE_INSTALLED_APPS", apps);
        Environment.SetEnvironmentVariable("WEB_SERVER", server);
    }

    protected string Output => output.ToString();

    /// <summary>
    /// Looked up again on each use, so after a relaunch it returns the new scene's UISetup.
    /// </summary>
    protected static UISetup UI => Commands.Find("Canvas/GameManager").GetComponent<UISetup>();

    /// <summary>
    /// Scene 1 is the game and scene 0 the splash. The final wait advances game time by 0.1 s
    /// before the test looks at the screen.
    /// </summary>
    protected static void Launch(string language = "EN", string mode = "Family", int scene = 1)
    {
        EngineHost.Reset();
        Scenes.Register(language, mode);
        EngineHost.LoadScene(scene);
        Run("wait 0.1");
    }

    /// <summary>
    /// Each line is a verb and its arguments, such as "click path", "wait seconds" or "type path
    /// text", run in the given order.
    /// </summary>
    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Commands.Run(line);
        }
    }

    protected static GameObject Find(string path) => Commands.Find(path);

    protected static string Text(string path) => Find(path).GetComponent<Text>().text;

    protected static bool Active(string path) => Find(path).activeInHierarchy;

    protected string[] Lines(string file) => File.ReadAllLines(Path.Combine(Data, file));

    /// <summary>
    /// The player list starts with one entry, so n names need n - 1 ADDUser clicks. With two names
    /// there is one click, then Alice goes into USER#1 and Bob into USER#2.
    /// </summary>
    protected static void StartGame(params string[] names)
    {
        Run("click " + Home + "btn_play", "wait 0.1");
        for (int i = 1; i < names.Length; i++)
        {
            Run("click " + Users + "ADDUser", "wait 0.1");
        }
        for (int i = 0; i < names.Length; i++)
        {
            Run("type " + Users + "USER#" + (i + 1) + " " + names[i]);
        }
        Run(Continue);
    }

    /// <summary>
    /// The question is read from txt_up before any answer. With result null, neither done nor skip
    /// is clicked before moving to the next player.
    /// </summary>
    protected static string Turn(string pick, string result = null)
    {
        Run("click " + Play + "btn_" + pick, "wait 1");
        string shown = Text(Round + "txt_up");
        if (result != null)
        {
            Run("click " + Round + "btn_" + result);
        }
        Run("click " + Round + "btnNextPlayer");
        return shown;
    }

    /// <summary>
    /// ToList plays the turns at once, in order; without it the lazy Select would play none of
    /// them.
    /// </summary>
    protected static List<string> Turns(int count, string pick = "truth") => Enumerable.Range(0, count).Select(i => Turn(pick)).ToList();

    protected static void AddRule(string text, bool dare = false)
    {
        Run("click " + Play + "btn_addRule", "wait 0.5");
        Run("click " + Rules + (Active(Rules + "noRules_panel") ? "noRules_panel/btn_createARule" : "addedRules_panel/btn_addARule"));
        // The first branch above is taken while no rule exists and the empty panel is showing;
        // after that, the list's add button is used.
        Run("wait 0.5", "click " + Form + (dare ? "dareSide" : "truthSide"), "type " + Form + "InputField " + text, "click " + Form + "img_done");
    }
}

// The studio's server stand-in (stubs/carousel) on a free loopback port, with its access log.
public sealed class Server : IDisposable
{
    readonly Process process;
    /// <summary>
    /// stderr lines are added on the process's reader thread while Logged reads on the test thread,
    /// so both lock the builder.
    /// </summary>
    readonly StringBuilder log = new StringBuilder();

    public Server()
    {
        string dir = AppContext.BaseDirectory;
        // The trailing '/' is trimmed so that GetDirectoryName climbs one level. At the filesystem
        // root it returns null, which ends the loop.
        while (dir != null && !Directory.Exists(Path.Combine(dir, "stubs")))
        {
            dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        }
        // If no ancestor holds a stubs folder, the repository root from the source path is used.
        dir ??= Source();
        var start = new ProcessStartInfo("python3") { RedirectStandardOutput = true, RedirectStandardError = true };
        // -u stops stdout buffering, so the port line arrives at once. Port 0 lets the OS choose a
        // free port.
        foreach (string arg in new[] { "-u", "-m", "http.server", "--bind", "127.0.0.1", "--directory", Path.Combine(dir, "stubs", "carousel"), "0" })
        {
            start.ArgumentList.Add(arg);
        }
        process = Process.Start(start);
        process.ErrorDataReceived += (sender, e) => { lock (log) { log.AppendLine(e.Data); } };
        process.BeginErrorReadLine();
        // ReadLine blocks until the server prints its first line, so the constructor returns only
        // once the server is listening.
        Address = "http://127.0.0.1:" + Regex.Match(process.StandardOutput.ReadLine(), @"port (\d+)").Groups[1].Value;
    }

    public string Address { get; }

    /// <summary>
    /// CallerFilePath is filled in at compile time with this file's path. Two GetDirectoryName
    /// calls go from tests/Helpers.cs up to the repository folder.
    /// </summary>
    static string Source([CallerFilePath] string file = "") => Path.GetDirectoryName(Path.GetDirectoryName(file));

    /// <summary>
    /// Access-log lines arrive some time after a request, so this polls for up to 3000 ms and
    /// returns false if the text never appears.
    /// </summary>
    public bool Logged(string text) => SpinWait.SpinUntil(() => { lock (log) { return log.ToString().Contains(text); } }, 3000);

    public void Dispose()
    {
        process.Kill();
        // Waiting for exit makes sure the port and process are released before the next test
        // starts another server.
        process.WaitForExit();
        process.Dispose();
    }
}
