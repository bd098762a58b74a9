/*
 * Tests for the restart, shutdown, log-off, device-blocked and remote-access notices. Some run the
 * agent UI as a process with command-line flags, click points of its window and compare exit
 * codes. Others build a restartForm in process through its setters and call its private load or
 * text methods by reflection. Parallel runs are off for the assembly: these tests share the
 * display, the thread's UI culture and a registry key.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using agentui;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class NoticeTests
{
    /// <summary>
    /// Builds a form without showing it. Callers must run restartForm_Load or SetFormTexts
    /// themselves to get the menu or texts. A timeout of 0 is the default.
    /// </summary>
    private static restartForm Notice(string type, string requestor = "Administrator", int timeout = 0, bool postponed = false, bool cancel = false)
    {
        var form = new restartForm();
        form.SetDialogType(type);
        form.SetRequestor(requestor);
        form.SetTimeout(timeout);
        form.SetPostponed(postponed);
        form.SetCancelEnabled(cancel);
        return form;
    }

    /// <summary>
    /// Finds a non-public instance or static method by name. For a static method the target is
    /// ignored. A missing name leaves GetMethod null, so the Invoke throws.
    /// </summary>
    private static void Call(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).Invoke(target, args);

    [Fact]
    public void RestartNoticeExitsOkWhenTheCountdownEnds()
    {
        var watch = Stopwatch.StartNew();
        // A 2-second countdown ends with exit code 10. Taking more than 1.5 s shows the program
        // waited rather than answering at once.
        Assert.Equal(10, AgentUi.Run(30, "-dialog", "reboot", "-timeout", "2"));
        Assert.True(watch.Elapsed > TimeSpan.FromSeconds(1.5));
    }

    [Fact]
    public void RestartNowExitsOk()
    {
        using (var process = AgentUi.Start("-dialog", "shutdown", "-timeout", "60"))
        {
            // Clicking the restart-now point gives the same 10 as an ended countdown.
            AgentUi.Click("Form1", 445, 255, 110, 218);
            Assert.Equal(10, AgentUi.Exit(process, 20));
        }
    }

    [Theory]
    [InlineData(1, 16)]
    [InlineData(5, 255)]
    public void PostponeMenuAnswersTheChosenDelay(int item, int exitCode)
    {
        // The click opens the postpone menu, then item Down keys and Return pick an entry. One
        // Down gives 16. Five Downs reach the fifth entry, which exists only with -cancel, and
        // give 255.
        using (var process = AgentUi.Start("-dialog", "reboot", "-timeout", "60", "-postpone", "1", "-cancel", "1"))
        {
            AgentUi.Click("Form1", 445, 255, 320, 218);
            // The pause lets the menu appear before the keys are sent.
            Thread.Sleep(500);
            AgentUi.XDoTool("key " + string.Join(" ", Enumerable.Repeat("Down", item)) + " Return");
            Assert.Equal(exitCode, AgentUi.Exit(process, 20));
        }
    }

    [Fact]
    public void PostponedRequestCannotBePostponedAgain()
    {
        // With -postponed, picking the first menu entry still ends with 10, the restart answer,
        // not the 16 of a first postpone.
        using (var process = AgentUi.Start("-dialog", "reboot", "-timeout", "4", "-postpone", "1", "-postponed", "1"))
        {
            AgentUi.Click("Form1", 445, 255, 320, 218);
            AgentUi.XDoTool("key Down Return");
            Assert.Equal(10, AgentUi.Exit(process, 20));
        }
    }

    [Fact]
    public void ForeverIsOfferedOnlyWithCancel()
    {
        using (var withCancel = Notice("shutdown", cancel: true))
        using (var withoutCancel = Notice("reboot"))
        {
            Call(withCancel, "restartForm_Load", null, EventArgs.Empty);
            Call(withoutCancel, "restartForm_Load", null, EventArgs.Empty);
            // Reads the texts of the context menu attached to postponeBtn, in menu order.
            string[] Items(Control form) => ((Button)form.Controls["postponeBtn"]).ContextMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();

            Assert.Equal(new[] { "1 hour", "4 hours", "6 hours", "8 hours", "Postpone shutdown forever" }, Items(withCancel));
            Assert.Equal(new[] { "1 hour", "4 hours", "6 hours", "8 hours" }, Items(withoutCancel));
            Assert.Equal("SHUTDOWN LATER", withCancel.Controls["postponeBtn"].Text);
        }
    }

    /// <summary>
    /// Type is matched without case ("SHUTDOWN"). 125 seconds reads as 3 minutes, so minutes round
    /// up, while 60 stays in seconds and 1 takes the singular. For servicereboot the text depends
    /// on the requestor. Unknown and logoff types still get the restart title.
    /// </summary>
    [Theory]
    [InlineData("reboot", "Administrator", 125, false, "Restart required", "Important: Process automatically restarted in 3 minutes.", "RESTART NOW")]
    [InlineData("SHUTDOWN", "Administrator", 60, false, "Shutdown required", "Important: your device will restart in 60 seconds.", "SHUTDOWN NOW")]
    [InlineData("reboot", "Administrator", 1, true, "Restart required", "Important: Process automatically restarted in 1 second after being postponed.", "RESTART NOW")]
    [InlineData("servicereboot", "Antivirus", 61, false, "Restart required", "Your IT administrator (MIDALIN Business Center) wants to restart your device", "RESTART NOW")]
    [InlineData("servicereboot", "other", 5, true, "Restart required", "Your IT administrator (MIDALIN Business Center) wants to perform a process on your device after being postponed. The process cannot complete before it restarts.", "RESTART NOW")]
    [InlineData("unknown", "other", 5, false, "Restart required", "Your IT administrator (MIDALIN Business Center) wants to restart a process on your device. The process cannot complete before it restarts.", "RESTART NOW")]
    [InlineData("logoff", "antivirus", 0, false, "Restart required", "Your IT administrator (MIDALIN Business Center) wants to log off all users and restart your device", "RESTART NOW")]
    public void TextsFollowTypeRequestorAndTime(string type, string requestor, int timeout, bool postponed, string title, string description, string button)
    {
        using (var form = Notice(type, requestor, timeout, postponed))
        {
            Call(form, "SetFormTexts");
            Assert.Equal(title, form.Controls["title"].Text);
            Assert.Equal(description, form.Controls["description"].Text);
            Assert.Equal(button, form.Controls["restartBtn"].Text);
        }
    }

    [Fact]
    public void ServiceRestartHideButtonAnswersOneHourPostpone()
    {
        using (var process = AgentUi.Start("-dialog", "servicereboot", "-requestor", "antivirus", "-timeout", "60"))
        {
            // On a servicereboot notice requested by antivirus, the hide point at the top right
            // answers 16, the same as a one-hour postpone.
            AgentUi.Click("Form1", 445, 255, 423, 18);
            Assert.Equal(16, AgentUi.Exit(process, 20));
        }
    }

    [Fact]
    public void LogOffNoticeHasNoCountdownAndItsCloseButtonHidesIt()
    {
        // With -logoff there is no countdown, so the process is still running 2.5 s after a
        // 1-second timeout. The click hid the window, so xdotool finds no visible Form1. The test
        // kills the process because it would not exit.
        using (var process = AgentUi.Start("-dialog", "reboot", "-logoff", "1", "-timeout", "1", "-postpone", "1"))
        {
            AgentUi.Click("Form1", 445, 255, 300, 218);
            Thread.Sleep(2500);
            Assert.False(process.HasExited);
            Assert.Equal("", AgentUi.XDoTool("search --onlyvisible --name ^Form1$").Trim());
            process.Kill();
        }
    }

    [Fact]
    public void AltF4CannotCloseTheNotice()
    {
        // Close on a shown notice is refused: the form stays undisposed and visible.
        using (var form = Notice("reboot"))
        {
            form.Show();
            form.Close();
            Assert.False(form.IsDisposed);
            Assert.True(form.Visible);
        }
    }

    [Fact]
    public void DeviceBlockedNoticeClosesAfterItsTimeoutOrOnHide()
    {
        var watch = Stopwatch.StartNew();
        // A dc-notification ends with 0 when its timeout runs out, or at once when its hide point
        // is clicked.
        Assert.Equal(0, AgentUi.Run(30, "-dialog", "dc-notification", "-timeout", "2"));
        Assert.True(watch.Elapsed > TimeSpan.FromSeconds(1.5));

        using (var process = AgentUi.Start("-dialog", "dc-notification", "-timeout", "60"))
        {
            AgentUi.Click("DcNotificationDialog", 460, 160, 441, 18);
            Assert.Equal(0, AgentUi.Exit(process, 20));
        }
    }

    [Theory]
    [InlineData(0, 0, 116)]
    [InlineData(270, 377, 97)]
    [InlineData(435, 377, 100)]
    public void RemoteAccessPromptAnswersAllowRejectOrTimeout(int x, int y, int exitCode)
    {
        // x of 0 means no click and a 3-second timeout, which answers 116. The other rows use
        // timeout 0, click one of two buttons and expect 97 or 100.
        using (var process = AgentUi.Start("-dialog", "prc", "-timeout", x == 0 ? "3" : "0", "-email", "it@example.test", "-message", "help"))
        {
            if (x != 0)
            {
                AgentUi.Click("prcDialog", 680, 420, x, y);
            }

            Assert.Equal(exitCode, AgentUi.Exit(process, 20));
        }
    }

    [Fact]
    public void LangCodeSetsTheUiCulture()
    {
        var culture = Thread.CurrentThread.CurrentUICulture;
        // The registry key must be writable where the tests run. The finally block deletes the
        // whole top key and restores both cultures so later tests are unaffected.
        using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\MIDALIN\Business Agent"))
        {
            key.SetValue("LangCode", 1031, RegistryValueKind.DWord);
        }

        try
        {
            // InitCulture is a private static method on Program, reached through the form's
            // assembly. The test expects LangCode 1031 to give de-DE.
            typeof(restartForm).Assembly.GetType("agentui.Program").GetMethod("InitCulture", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            Assert.Equal("de-DE", Thread.CurrentThread.CurrentUICulture.Name);
        }
        finally
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\MIDALIN");
            Thread.CurrentThread.CurrentUICulture = culture;
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    [Fact]
    public void FewerThanTwoArgumentsShowNothing()
    {
        // A notice would wait: the default restart notice has no countdown.
        Assert.Equal(0, AgentUi.Run(10, "-dialog"));
    }
}
