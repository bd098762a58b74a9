/*
 * Tests for the conflicting-app dialog and the helpers around it. Some tests run the agent UI as a
 * real process through AgentUi's helpers. The others build a ConflictingAppDialog in process, feed
 * it messages through its private handler and read its private fields by reflection. Each process
 * gets a fresh temp folder through TMPDIR, and the FIFO test shows the program looks for its pipe
 * files there.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using agentui;
using Xunit;

public class ConflictingAppTests
{
    /// <summary>
    /// Five levels up from the test binary's folder. The agent service DLL and the appwiz folder
    /// are both found relative to this, so changing the depth of the test output breaks both paths.
    /// </summary>
    private static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));

    private static string NewTempDir()
    {
        // A GUID in "N" format is 32 hex digits with no dashes, so each call gets a folder no
        // other run uses. Nothing here deletes it.
        var dir = Path.Combine(Path.GetTempPath(), "agentui-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    private static Process Start(string file, string args, string tempDir, string pathDir = null)
    {
        // UseShellExecute must be false for output redirection and for the environment changes
        // below to apply to the child.
        var info = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true };
        info.EnvironmentVariables["TMPDIR"] = tempDir;
        // pathDir goes in front of PATH with a Unix ':' separator, so a program in that folder
        // wins over one of the same name found later.
        if (pathDir != null) info.EnvironmentVariables["PATH"] = pathDir + ":" + info.EnvironmentVariables["PATH"];
        return Process.Start(info);
    }

    /// <summary>
    /// Reads a private instance field by name. A wrong name makes GetField return null, and the
    /// call then throws NullReferenceException.
    /// </summary>
    private static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);

    private static void Receive(ConflictingAppDialog dialog, string message)
    {
        // Invoke wraps any exception from the handler in TargetInvocationException, which the "not
        // json" check relies on. DoEvents then runs queued UI work so the asserts see the result.
        dialog.GetType().GetMethod("OnPipeMessageReceived", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { message });
        Application.DoEvents();
    }

    [Fact]
    public void OpenBackupUiWakesTheWaitingBackupUi()
    {
        var dir = NewTempDir();
        // With no FIFO present, the command answers 1: no waiting backup UI was found.
        Assert.Equal(1, AgentUi.Exit(AgentUi.StartIn(dir, "-dialog", "open-backup-ui"), 20));

        // mkfifo makes a named pipe. The bash reader blocks on it until the command opens it and
        // writes a line, and only then prints "woke".
        Process.Start("mkfifo", Path.Combine(dir, "Global_CbEventOpenUI")).WaitForExit();
        using (var waiter = Start("bash", $"-c 'read line < {dir}/Global_CbEventOpenUI && echo woke'", dir))
        {
            // With a reader waiting, the same command answers 0, and the reader's line proves it
            // was woken.
            Assert.Equal(0, AgentUi.Exit(AgentUi.StartIn(dir, "-dialog", "open-backup-ui"), 20));
            Assert.Equal("woke", waiter.StandardOutput.ReadLine());
        }
    }

    [Fact]
    public void ConflictingAppsAreListedUntilTheUninstallResultAndFixLaterQuitsTheAgent()
    {
        var dir = NewTempDir();
        var apps = Path.Combine(dir, "apps.json");
        // The first app has state 1 and an icon path that does not exist. The other two leave out
        // icon and state.
        var list = @"""apps"": [ { ""id"": ""a1"", ""name"": ""Shield Antivirus"", ""version"": ""2.1.0"", ""icon"": ""/nowhere/shield.exe,0"", ""state"": 1 },
            { ""id"": ""a2"", ""name"": ""Guard Endpoint"", ""version"": ""10.4"" }, { ""id"": ""a3"", ""name"": ""Sentinel Pro"", ""version"": ""7.0.3"" } ]";
        File.WriteAllText(apps, "{ " + list + " }");
        // The agent service is a separate dotnet program that reads apps.json. The dialog runs
        // under mono with the appwiz folder first on PATH, so its appwiz program is the one
        // started.
        var agentService = Path.Combine(Root, "stubs/AgentService/bin/Debug/net10.0/AgentService.dll");
        var output = new StringBuilder();
        // Printed takes the same lock as the output handler, which runs on another thread.
        bool Printed(string text) { lock (output) return output.ToString().Contains(text); }
        using (var agent = Start("dotnet", $"\"{agentService}\" \"{apps}\"", dir))
        using (var dialog = Start("mono", $"\"{AgentUi.Exe}\" -dialog conflictingapp", dir, Path.Combine(Root, "stubs/appwiz")))
        {
            dialog.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            dialog.BeginOutputReadLine();
            // The first row gets 20 seconds to allow for both processes starting. Later rows get 1
            // second, since the list is already drawn.
            Assert.True(AgentUi.Shows("Sentinel Pro", 20));
            Assert.True(AgentUi.Shows("Guard Endpoint", 1));
            Assert.True(AgentUi.Shows("10.4", 1));

            // Clicking this point must start the appwiz program, whose line reaches the dialog's
            // stdout. The loop waits up to 100 × 100 ms = 10 s.
            AgentUi.Click("MIDALIN Business Center", 549, 353, 116, 307);
            for (var i = 0; i < 100 && !Printed("programs panel opened"); i++) System.Threading.Thread.Sleep(100);
            Assert.True(Printed("appwiz.cpl: the programs panel opened"));

            // Rewriting apps.json with an uninstalled array makes the agent send results: a1 and
            // a3 with exit code 0, a2 with 3010.
            File.WriteAllText(apps, "{ " + list + @", ""uninstalled"": [ { ""id"": ""a1"", ""exit_code"": 0 }, { ""id"": ""a2"", ""exit_code"": 3010 }, { ""id"": ""a3"", ""exit_code"": 0 } ] }");
            Assert.True(AgentUi.Shows("The application has been uninstalled", 20));
            // Detection has stopped, so no later list brings the list's texts back.
            System.Threading.Thread.Sleep(5500);
            Assert.True(AgentUi.Shows("The application has been uninstalled", 1));

            // A second click point closes the dialog with 0. The agent must then exit within 10
            // seconds with "quit" as its last line.
            AgentUi.Click("MIDALIN Business Center", 549, 353, 274, 307);
            Assert.Equal(0, AgentUi.Exit(dialog, 20));
            Assert.True(agent.WaitForExit(10000));
            var agentLines = agent.StandardOutput.ReadToEnd().Split('\n').Where(l => l != "").ToList();
            Assert.Equal("quit", agentLines.Last());
            Assert.Contains("sent uninstall_result", agentLines);
            // Each "sent" line of the agent must be matched by one "Client connected" line from
            // the dialog, so every message came over its own connection.
            Assert.Equal(agentLines.Count(l => l.StartsWith("sent ")), Regex.Matches(output.ToString(), "Client connected").Count);
        }
    }

    [Fact]
    public void DialogFollowsTheAgentMessagesUntilNoAppIsLeft()
    {
        using (var dialog = new ConflictingAppDialog())
        {
            dialog.Show();
            var appList = Field<Panel>(dialog, "appList");
            Receive(dialog, @"{ ""msg_type"": ""av_products"", ""data"": { ""apps"": [ { ""id"": ""a"", ""name"": ""Alpha"", ""version"": ""1"", ""state"": 1 },
                { ""id"": ""b"", ""name"": ""Beta"", ""version"": ""2"" }, { ""id"": ""c"", ""name"": ""Gamma"", ""version"": ""3"", ""state"": 1 } ] } }");
            // Every app takes four controls: one that is not a label, then labels for name,
            // version and state. State 1 reads Uninstalling, and a missing state reads Installed.
            Assert.Equal(new[] { "", "Alpha", "1", "Uninstalling", "", "Beta", "2", "Installed", "", "Gamma", "3", "Uninstalling" }, appList.Controls.Cast<Control>().Select(c => c is Label ? c.Text : "").ToArray());
            // Three apps are enough to show the custom scroll bar.
            Assert.True(Field<CustomScrollBar>(dialog, "m_customScrollBar").Visible);

            // A payload that does not fit, and text that is no JSON, leave the list as it was.
            Receive(dialog, @"{ ""msg_type"": ""av_products"", ""data"": { ""apps"": 5 } }");
            // Non-JSON text throws inside the handler, whereas apps: 5 is ignored without
            // throwing. Either way the 12 controls stay.
            Assert.Throws<TargetInvocationException>(() => Receive(dialog, "not json"));
            Assert.Equal(12, appList.Controls.Count);

            // State reads the live app collection, so each check sees the state after the message
            // just received.
            AppState State(string id) => Field<AppCollection>(dialog, "m_appCollection").apps.First(a => a.id == id).state;
            // As the asserts show, exit code 3010 gives REBOOT_REQUIRED, 1603 gives
            // UNINSTALL_FAILED and 0 gives UNINSTALLED, each for the app named by id.
            Receive(dialog, @"{ ""msg_type"": ""uninstall_result"", ""data"": { ""id"": ""b"", ""exit_code"": 3010 } }");
            Assert.Equal(AppState.REBOOT_REQUIRED, State("b"));
            Receive(dialog, @"{ ""msg_type"": ""uninstall_result"", ""data"": { ""id"": ""a"", ""exit_code"": 1603 } }");
            Assert.Equal(AppState.UNINSTALL_FAILED, State("a"));
            Receive(dialog, @"{ ""msg_type"": ""uninstall_result"", ""data"": { ""id"": ""c"", ""exit_code"": 0 } }");
            Assert.Equal(AppState.UNINSTALLED, State("c"));

            // An app whose uninstall failed is still there: no all-clear view yet.
            Assert.Contains(appList, dialog.Controls.Cast<Control>());

            // With no app left, detection stops and the all-clear view shows.
            Assert.True(Field<Timer>(dialog, "m_timer").Enabled);
            // An empty apps array disables m_timer, removes appList from the form and sets the
            // all-clear title.
            Receive(dialog, @"{ ""msg_type"": ""av_products"", ""data"": { ""apps"": [] } }");
            Assert.False(Field<Timer>(dialog, "m_timer").Enabled);
            Assert.DoesNotContain(appList, dialog.Controls.Cast<Control>());
            Assert.Equal("The application has been uninstalled", Field<Label>(dialog, "title").Text);
        }
    }

    [Fact]
    public void PipeClientAnswersConnectionErrorWhenNoServerListens()
    {
        // A pipe name with a fresh GUID has no server, so Send returns ErrConnectionError rather
        // than throwing.
        Assert.Equal(ErrCode.ErrConnectionError, new PipeClient("nobody-listens-" + Guid.NewGuid().ToString("N")).Send("{}"));
    }
}
