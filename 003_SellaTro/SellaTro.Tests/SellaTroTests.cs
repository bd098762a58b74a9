/*
 * Tests for the SellaTro console program: backup, restore, pause, resume, cancel, proxy settings
 * and sign-in. Each test instance builds a temp folder holding an agent folder, with account and
 * backupset files, and a data folder of two files. It points SOS_AGENT_FOLDER there and deletes
 * the folder on Dispose. Main is invoked in process through reflection with a counted line list on
 * stdin, while Events collects what Main publishes through named shared memory, an event and a
 * mutex. One test also runs a second copy of the program as a process to act on its running
 * backup.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json.Linq;
using SOS.SDK.Contracts.DataContracts.Enums;
using SOS.SDK.Contracts.DataContracts.Jobs.Backup;
using SOS.SDK.Contracts.DataContracts.Jobs.Recovery;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs SellaTro's Main with its standard input against an agent folder of its own, as the SDK
/// stand-in reads it, and reads the events that Main writes into the shared memory.
/// </summary>
public class SellaTroTests : IDisposable
{
    /// <summary>
    /// A new GUID folder per instance. xUnit creates one instance per test, so tests never share
    /// storage or sessions.
    /// </summary>
    private readonly string _dir = Path.Combine(Path.GetTempPath(), "sellatro-" + Guid.NewGuid().ToString("N"));
    private readonly string _agent;
    private readonly string _data;

    public SellaTroTests()
    {
        _agent = Path.Combine(_dir, "agent");
        _data = Path.Combine(_dir, "data");
        Directory.CreateDirectory(_agent);
        Directory.CreateDirectory(Path.Combine(_data, "docs"));
        // account holds the two lines the sign-in checks. backupset names the folder to back up.
        File.WriteAllLines(Path.Combine(_agent, "account"), new[] { "alice", "secret" });
        File.WriteAllText(Path.Combine(_agent, "backupset"), _data);
        File.WriteAllText(Path.Combine(_data, "a.txt"), "hello");
        File.WriteAllText(Path.Combine(_data, "docs", "b.txt"), "world!");
        // This is process-wide: the constructor sets it for every test, and the sign-in test
        // points it at a missing folder.
        Environment.SetEnvironmentVariable("SOS_AGENT_FOLDER", _agent);
    }

    public void Dispose() => Directory.Delete(_dir, true);

    private static int Main(out string output, params string[] lines)
    {
        // The first stdin line is the number of lines that follow. For example, Main("pause", x,
        // y) reads "3" and then three lines.
        var input = new StringReader(lines.Length + "\n" + string.Join("\n", lines) + "\n");
        var writer = new StringWriter();
        // Console In and Out are swapped, then restored in finally, so a throwing Main cannot
        // leave later tests reading this input.
        var (oldIn, oldOut) = (Console.In, Console.Out);
        Console.SetIn(input);
        Console.SetOut(writer);
        try
        {
            // Main is private and static and takes a string array. Its int result is the exit code
            // the tests compare.
            var main = typeof(SellaTro.DataManager).Assembly.GetType("SellaTro.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            return (int)main.Invoke(null, new object[] { new string[0] });
        }
        finally
        {
            Console.SetIn(oldIn);
            Console.SetOut(oldOut);
            output = writer.ToString();
        }
    }

    private static int Main(params string[] lines) => Main(out _, lines);

    /// <summary>
    /// Runs Main while collecting each event it signals: two integers, then the JSON text.
    /// </summary>
    private static List<JObject> Events(Func<int> run, int exitCode = 0)
    {
        var events = new List<string>();
        // These names and the 10 × 1024-byte size are the ones Main opens. The event resets itself
        // after each wait that it releases.
        using (var memory = MemoryMappedFile.CreateOrOpen(@"Global\CbEventInfo", 10 * 1024))
        using (var view = memory.CreateViewStream())
        using (var signal = new EventWaitHandle(false, EventResetMode.AutoReset, @"Global\CbEventData"))
        using (var mutex = new Mutex(false, @"Global\CbEventMutex"))
        {
            var done = false;
            var reader = new Thread(() =>
            {
                var binary = new BinaryReader(view);
                // The loop goes on while signals arrive, and after done until a 200 ms wait passes
                // with none, so events written just before Main returns are still read. Each read
                // holds the mutex, skips the first 8 bytes and reads a length-prefixed string.
                // Empty text and a repeat of the last text are dropped.
                while (signal.WaitOne(200) || !done)
                {
                    mutex.WaitOne();
                    view.Position = 8;
                    var text = binary.ReadString();
                    mutex.ReleaseMutex();
                    if (text != "" && (events.Count == 0 || events.Last() != text))
                    {
                        events.Add(text);
                    }
                }
            });
            reader.Start();
            // done is set only once Main has returned. Join then waits out the final quiet 200 ms.
            Assert.Equal(exitCode, run());
            done = true;
            reader.Join();
        }

        // Every collected text must be a JSON object, or Parse throws.
        return events.Select(JObject.Parse).ToList();
    }

    /// <summary>
    /// The leading slash is trimmed because Path.Combine would otherwise drop the storage prefix in
    /// front of a rooted path.
    /// </summary>
    private string Stored(string file) => Path.Combine(_agent, "storage", file.TrimStart('/'));

    [Fact]
    public void BackupStoresNewAndChangedFilesAndWritesItsEvents()
    {
        // The first backup uploads both files, 5 + 6 = 11 bytes. The last event is Completed at
        // 100 percent, with the task id and backup event type 0.
        var first = Events(() => Main("backup", "alice", "secret", "task-1"));
        Assert.Equal("world!", File.ReadAllText(Stored(Path.Combine(_data, "docs", "b.txt"))));
        Assert.Equal("Running", (string)first.First()["data"]["jobState"]["sessionState"]);
        var completed = first.Last();
        Assert.Equal("Completed", (string)completed["data"]["jobState"]["sessionState"]);
        Assert.Equal("task-1", (string)completed["data"]["taskId"]);
        Assert.Equal(0, (int)completed["backupEventType"]);
        Assert.Equal(0, (int)completed["scheduled"]);
        Assert.Equal(100, (int)completed["data"]["jobState"]["progressPercentage"]);
        Assert.NotNull(completed["data"]["jobState"]["completedUtc"]);
        var progress = completed["data"]["jobProgress"];
        Assert.Equal(2, (int)progress["uploadedFiles"]["count"]);
        Assert.Equal(11, (int)progress["uploadedFiles"]["sizeBytes"]);
        Assert.Equal(2, (int)progress["backupSetFiles"]["count"]);

        // After a.txt changes, a second run with scheduled "1" finds b.txt unchanged and only
        // a.txt modified and uploaded, so it compares against the earlier run's storage.
        File.WriteAllText(Path.Combine(_data, "a.txt"), "changed");
        progress = Events(() => Main("backup", "alice", "secret", "task-1", "1")).Last()["data"]["jobProgress"];
        Assert.Equal(1, (int)progress["unchangedFiles"]["count"]);
        Assert.Equal(1, (int)progress["modifiedFiles"]["count"]);
        Assert.Equal(1, (int)progress["uploadedFiles"]["count"]);
        Assert.Equal(0, (int)progress["failedFiles"]["count"]);
        Assert.Equal("changed", File.ReadAllText(Stored(Path.Combine(_data, "a.txt"))));
    }

    [Fact]
    public void ScheduledIsSetOnlyByExactlyOne()
    {
        // The command word is matched without case. "1" sets scheduled, while "yes" gives 0.
        Assert.Equal(1, (int)Events(() => Main("BACKUP", "alice", "secret", "t", "1")).Last()["scheduled"]);
        Assert.Equal(0, (int)Events(() => Main("backup", "alice", "secret", "t", "yes")).Last()["scheduled"]);
    }

    [Fact]
    public void BackupFailsWhenTheAgentCannotRunIt()
    {
        // Without backupset, Main returns -3, and its printed error is the event's errorMessage.
        File.Delete(Path.Combine(_agent, "backupset"));
        string output = null;
        var failed = Events(() => Main(out output, "backup", "alice", "secret", "t"), -3).Last();
        Assert.Contains("backupset", output);
        Assert.Equal(output.Trim(), (string)failed["data"]["jobState"]["errorMessage"]);
    }

    [Fact]
    public void EventsStayJsonWithoutProgressAndWithQuotedErrors()
    {
        // SerializeEvent is called directly. A job without progress still yields valid JSON, and
        // an error holding a backslash, quotes and a newline comes back unchanged after parsing,
        // so it is escaped.
        var backup = new SellaTro.CommandHandlerBackupNow(null, "t", false);
        var started = JObject.Parse(backup.SerializeEvent(new OnlineBackupJobSessionContract { JobId = Guid.NewGuid(), StartedUtc = DateTime.UtcNow }, false));
        Assert.Equal("Running", (string)started["data"]["jobState"]["sessionState"]);

        var restore = new SellaTro.CommandHandlerRestore(null, "t", _dir, ConflictResolutionContract.Override);
        var failed = JObject.Parse(restore.SerializeEvent(new RecoveryJobSessionContract { StartedUtc = DateTime.UtcNow, ErrorMessage = "C:\\a \"b\"\n" }, true));
        Assert.Equal("C:\\a \"b\"\n", (string)failed["data"]["jobState"]["errorMessage"]);
    }

    [Fact]
    public void RestoreRecoversEveryItemWithItsPath()
    {
        // A backup must exist first. Restore writes each file under target plus its original path
        // without the leading slash.
        Assert.Equal(0, Main("backup", "alice", "secret", "t"));
        var target = Path.Combine(_dir, "restored");
        string output = null;
        var events = Events(() => Main(out output, "restore", "alice", "secret", "t", target));

        Assert.Equal("hello", File.ReadAllText(Path.Combine(target, _data.TrimStart('/'), "a.txt")));
        Assert.Equal("world!", File.ReadAllText(Path.Combine(target, _data.TrimStart('/'), "docs", "b.txt")));
        Assert.Contains("GetRecoveryItems returned 2 file(s).", output);
        Assert.Contains("conflict resolution: Override", output);
        Assert.Contains("Restore of 2 file(s) is completed.", output);
        var completed = events.Last();
        // Restore events use backupEventType 1 and jobType Restore.
        Assert.Equal(1, (int)completed["backupEventType"]);
        Assert.Equal("Completed", (string)completed["data"]["jobState"]["sessionState"]);
        Assert.Equal("Restore", (string)completed["data"]["jobState"]["jobType"]);
        Assert.Equal(2, (int)completed["data"]["jobProgress"]["completedFiles"]["count"]);
        Assert.Equal(2, (int)completed["data"]["jobProgress"]["totalFiles"]["count"]);
    }

    [Fact]
    public void RestoreOverwritesOnlyWithOverrideAndSignsOutOnlyWithLogout()
    {
        Assert.Equal(0, Main("backup", "alice", "secret", "t"));
        var target = Path.Combine(_dir, "restored");
        var copy = Path.Combine(target, _data.TrimStart('/'), "a.txt");
        Directory.CreateDirectory(Path.GetDirectoryName(copy));
        // Counts the files in the agent's sessions folder.
        int Sessions() => Directory.GetFiles(Path.Combine(_agent, "sessions")).Length;

        File.WriteAllText(copy, "local");
        // A local copy exists and "keep" gives Skip, so the copy is left alone.
        Assert.Equal(0, Main(out var output, "restore", "alice", "secret", "t", target, "keep"));
        Assert.Contains("conflict resolution: Skip", output);
        Assert.Equal("local", File.ReadAllText(copy));

        var sessions = Sessions();
        // "OVERRIDE" is matched without case and replaces the copy. "LOGOUT" leaves the session
        // count as it was, while "logout" below adds one.
        Assert.Equal(0, Main(out output, "restore", "alice", "secret", "t", target, "OVERRIDE", "LOGOUT"));
        Assert.Equal("hello", File.ReadAllText(copy));
        Assert.Contains("LOGOUT alice", output);
        Assert.Equal(sessions, Sessions());

        Assert.Equal(0, Main("restore", "alice", "secret", "t", target, "OVERRIDE", "logout"));
        Assert.Equal(sessions + 1, Sessions());
    }

    [Fact]
    public void RestoreNeedsAFolder()
    {
        // A missing or blank folder answers -6.
        Assert.Equal(-6, Main("restore", "alice", "secret", "t"));
        Assert.Equal(-6, Main("restore", "alice", "secret", "t", " "));
    }

    [Fact]
    public void PauseResumeAndCancelActOnTheBackupOfAnotherProcess()
    {
        for (var i = 0; i < 20; i++)
        {
            File.WriteAllText(Path.Combine(_data, $"f{i}.txt"), i.ToString());
        }

        // The 200 ms upload delay keeps the 22-file backup running while pause, resume and cancel
        // arrive. The "running" file marks that it started and is polled for up to 10 s.
        File.WriteAllText(Path.Combine(_agent, "upload-delay-ms"), "200");
        var exe = typeof(SellaTro.DataManager).Assembly.Location;
        var info = new ProcessStartInfo("mono", $"\"{exe}\"") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
        using (var backup = Process.Start(info))
        {
            // The piped input uses the same counted form: 4, then four lines. Closing stdin ends
            // it.
            backup.StandardInput.Write("4\nbackup\nalice\nsecret\nt\n");
            backup.StandardInput.Close();
            for (var i = 0; i < 100 && !File.Exists(Path.Combine(_agent, "running")); i++) Thread.Sleep(100);

            // Pause from this process stops the other one: the stored count stays the same over a
            // second. After resume it grows.
            Assert.Equal(0, Main("pause", "alice", "secret"));
            Thread.Sleep(1000);
            var stored = Directory.GetFiles(Path.Combine(_agent, "storage"), "*", SearchOption.AllDirectories).Length;
            Thread.Sleep(1000);
            Assert.Equal(stored, Directory.GetFiles(Path.Combine(_agent, "storage"), "*", SearchOption.AllDirectories).Length);

            Assert.Equal(0, Main("resume", "alice", "secret"));
            Thread.Sleep(1000);
            Assert.True(Directory.GetFiles(Path.Combine(_agent, "storage"), "*", SearchOption.AllDirectories).Length > stored);

            // Cancel makes the other process exit with 0 before all 22 files are stored.
            Assert.Equal(0, Main("cancel", "alice", "secret"));
            Assert.True(backup.WaitForExit(20000));
            Assert.Equal(0, backup.ExitCode);
            Assert.True(Directory.GetFiles(Path.Combine(_agent, "storage"), "*", SearchOption.AllDirectories).Length < 22);
        }

        // With no backup running, pause gives -8, resume -9, and cancel -7 with a message.
        Assert.Equal(-8, Main("pause", "alice", "secret"));
        Assert.Equal(-9, Main("resume", "alice", "secret"));
        Assert.Equal(-7, Main(out var output, "cancel", "alice", "secret"));
        Assert.Contains("No online backup is running", output);
    }

    [Fact]
    public void ProxyStoresTheInternetSettings()
    {
        // Proxy writes one Key=Value line each for enable, address, port, user and password.
        Assert.Equal(0, Main("proxy", "alice", "secret", "1", "proxy.test", "8080", "bob", "pw"));
        Assert.Equal(new[] { "ProxyEnable=True", "Address=proxy.test", "Port=8080", "User=bob", "Password=pw" },
            File.ReadAllLines(Path.Combine(_agent, "internet-settings")));

        // "yes" does not enable, and port 0 is accepted. 65536 and a non-number give -4.
        Assert.Equal(0, Main("proxy", "alice", "secret", "yes", "", "0", "", ""));
        Assert.Equal("ProxyEnable=False", File.ReadAllLines(Path.Combine(_agent, "internet-settings"))[0]);
        Assert.Equal(-4, Main("proxy", "alice", "secret", "1", "proxy.test", "65536", "bob", "pw"));
        Assert.Equal(-4, Main("proxy", "alice", "secret", "1", "proxy.test", "port", "bob", "pw"));
    }

    [Fact]
    public void SignInRefusesWrongCredentialsAndEmptyInputStopsBeforeConnecting()
    {
        // A wrong password answers -2 and prints a single line.
        Assert.Equal(-2, Main(out var output, "backup", "alice", "wrong", "t"));
        Assert.Equal("Invalid login or password", output.Trim());

        // With the agent folder missing, an empty login, command or password still answers -6, so
        // those checks run before the folder is used. A full sign-in then fails with -4.
        Environment.SetEnvironmentVariable("SOS_AGENT_FOLDER", Path.Combine(_dir, "missing"));
        Assert.Equal(-6, Main("backup", "", "secret", "t"));
        Assert.Equal(-6, Main("", "alice", "secret"));
        Assert.Equal(-6, Main("pause", "alice", ""));
        Assert.Equal(-4, Main("pause", "alice", "secret"));
    }
}
