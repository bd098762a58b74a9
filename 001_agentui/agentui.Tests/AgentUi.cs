using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

/// <summary>
/// Runs agentui.exe under Mono on the test run's display, and clicks and types on its notice with
/// xdotool at places given in the form's own designer coordinates.
/// </summary>
static class AgentUi
{
    public static readonly string Exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "agentui.exe");

    public static Process Start(params string[] args) => StartIn(null, args);

    /// <summary>
    /// Starts agentui with its temp folder, where its pipes and events live, set to tempDir.
    /// </summary>
    public static Process StartIn(string tempDir, params string[] args)
    {
        var info = new ProcessStartInfo("mono", "\"" + Exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
        };
        if (tempDir != null)
        {
            info.EnvironmentVariables["TMPDIR"] = tempDir;
        }

        var process = Process.Start(info);
        process.OutputDataReceived += (s, e) => { };
        process.BeginOutputReadLine();
        return process;
    }

    public static int Run(int seconds, params string[] args)
    {
        using (var process = Start(args))
        {
            return Exit(process, seconds);
        }
    }

    public static int Exit(Process process, int seconds)
    {
        if (!process.WaitForExit(seconds * 1000))
        {
            process.Kill();
            throw new TimeoutException("agentui did not exit within " + seconds + " s");
        }

        return process.ExitCode;
    }

    /// <summary>
    /// Clicks the point (x, y) of a window named title whose client area is width by height in
    /// designer pixels; the window may be scaled on screen.
    /// </summary>
    public static void Click(string title, int width, int height, int x, int y)
    {
        string[] geometry = null;
        for (var i = 0; i < 100 && geometry == null; i++)
        {
            var lines = XDoTool($"search --onlyvisible --name \"^{title}$\" getwindowgeometry --shell").Split('\n');
            geometry = lines.Length > 4 ? lines : null;
            if (geometry == null) Thread.Sleep(100);
        }

        int Value(string name) => int.Parse(geometry.First(l => l.StartsWith(name + "=")).Substring(name.Length + 1));
        Thread.Sleep(500);
        XDoTool($"mousemove {Value("X") + x * Value("WIDTH") / width} {Value("Y") + y * Value("HEIGHT") / height} click 1");
    }

    /// <summary>
    /// Waits until a window or control titled title is on the display.
    /// </summary>
    public static bool Shows(string title, int seconds)
    {
        for (var i = 0; i < seconds * 10; i++)
        {
            if (XDoTool($"search --onlyvisible --name \"^{title}$\"").Trim() != "") return true;
            Thread.Sleep(100);
        }

        return false;
    }

    public static string XDoTool(string args)
    {
        var info = new ProcessStartInfo("xdotool", args) { UseShellExecute = false, RedirectStandardOutput = true };
        using (var process = Process.Start(info))
        {
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }
}
