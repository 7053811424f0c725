/*
 * Drives the game as the start (example/) does. Run plays one session of the built start as a child
 * process with its own data folder and game server stand-in, feeding it command lines on standard
 * input and returning what it printed. World loads the start's own scene once in this process, signed
 * in, for the rule tests that reach into the game's classes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    public static readonly string[] SignIn = { "toggle Canvas/WXLoadingUI/toggle on", "click Canvas/WXLoadingUI/wxBtn", "wait 8" };

    public static string Dir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // One session of the start, commands in and all it printed out.
    public static string Run(Server server, string dir, params string[] lines)
    {
        using var session = new Session(server, dir);
        return session.Send(lines);
    }

    // What `show` printed last in this output.
    public static string Shown(string output) => output.Split("> show\n").Last().Split("\n> ")[0];

    public static string[] Posts(Server server, string path)
    {
        lock (server.Requests)
            return server.Requests.Where(r => r.Path == path).Select(r => r.Body).ToArray();
    }

    // The board `show` printed, one string a row.
    public static string[] Board(string shown) =>
        shown.Split("board:\n")[1].Split('\n').Take(10).Select(r => new string(r.Where((ch, i) => i % 2 == 0).ToArray())).ToArray();

    public static string HostLog(string dir) => File.ReadAllText(Path.Combine(dir, "host.log"));
}

// The start as a child process with its own data folder and game server, driven a few lines at a time.
sealed class Session : IDisposable
{
    readonly Process p;
    public readonly string Dir;

    // settings: extra environment variables as "NAME=value".
    public Session(Server server, string dir = null, params string[] settings)
    {
        Dir = dir ?? Game.Dir();
        var start = new ProcessStartInfo("dotnet")
        {
            WorkingDirectory = Dir,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
        start.Environment["GAME_DATA_DIR"] = Dir;
        start.Environment["GAME_SERVER_URL"] = server.Url;
        foreach (string s in settings)
            start.Environment[s.Split('=')[0]] = s.Substring(s.IndexOf('=') + 1);
        p = Process.Start(start);
        string log = Path.Combine(Dir, "stderr.txt");
        p.ErrorDataReceived += (o, e) => { lock (p) File.AppendAllText(log, e.Data + "\n"); };
        p.BeginErrorReadLine();
    }

    // Sends the lines, then a marker whose error line ends their output.
    public string Send(params string[] lines)
    {
        foreach (string line in lines.Append("mark"))
            p.StandardInput.WriteLine(line);
        p.StandardInput.Flush();
        var output = new StringBuilder();
        string got;
        while ((got = p.StandardOutput.ReadLine()) != null && got != "error: unknown command mark")
            output.Append(got).Append('\n');
        File.AppendAllText(Path.Combine(Dir, "stdout.txt"), output.ToString());
        return output.ToString().Replace("> mark\n", "");
    }

    public string Show() => Game.Shown(Send("show"));

    public void Dispose()
    {
        p.StandardInput.WriteLine("quit");
        p.StandardInput.Close();
        if (!p.WaitForExit(60000))
            p.Kill(true);
        p.Dispose();
    }
}

static class World
{
    public static Server Server;
    static Action<string> run;

    // The start's scene, loaded and signed in once for the whole test run.
    public static void Load()
    {
        if (run != null)
            return;
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Game.Dir());
        Server = new Server();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url);
        Assembly start = Assembly.Load("Example");
        EngineHost.LoadScene(start.GetType("Scene").GetMethod("Build").CreateDelegate<Action>());
        run = start.GetType("Commands").GetMethod("Run").CreateDelegate<Action<string>>();
        EngineHost.Run(1f);
        Do(Game.SignIn);
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
            run(line);
    }

    // Runs frames until done() holds (or a minute of game time has passed).
    public static void Until(Func<bool> done)
    {
        for (int i = 0; i < 600 && !done(); i++)
            EngineHost.Run(0.1f);
    }

    public static string Toast()
    {
        ToastUI toast = UnityEngine.Object.FindObjectsOfType<ToastUI>().LastOrDefault();
        return toast == null ? null : toast.textContent.text;
    }
}
