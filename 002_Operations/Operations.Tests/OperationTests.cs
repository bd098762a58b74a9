/*
 * Tests for Operation: a disposable scope that writes start and finish lines, chains parents
 * through Operation.Current, writes progress messages at log levels and collects statistics. The
 * constructor runs before every test. It installs fresh settings that write to a StringWriter,
 * clears the shared log and the current operation, and redirects Console. Settings and Console are
 * process-wide, so the assembly runs its tests one at a time.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Operations;
using Operations.Logger;
using Operations.Settings;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class OperationTests
{
    /// <summary>
    /// xUnit makes a new class instance per test, so each test starts with empty log and console
    /// buffers.
    /// </summary>
    private readonly StringWriter _log = new StringWriter();
    private readonly StringWriter _console = new StringWriter();

    public OperationTests()
    {
        // Tests change LogLevel or the Allow flags on this same object. The next test's
        // constructor replaces it.
        Operation.Settings = new OperationsSettings { LogWriter = _log, AllowReportToConsole = true };
        Operation.SharedLog = null;
        Operation.Current = null;
        Console.SetOut(_console);
    }

    private string Log => _log.ToString();

    private string StatisticsLine(string name)
    {
        // Report writes the statistics table into the log. The regex takes the line for name,
        // indented four spaces. If name is absent the match is empty, so the result is "".
        Operation.Statistics.Report();
        return Regex.Match(Log, "^    " + Regex.Escape(name) + ": .*$", RegexOptions.Multiline).Value.Trim();
    }

    [Fact]
    public void ScopedOperationWritesStartAndFinishWithParentChain()
    {
        long outerId, innerId;
        // 250 is the item count and shows as x250 in both lines. The inner operation finds outer
        // as Parent through Operation.Current, and disposing it puts Current back to outer.
        using (var outer = new Operation("Load", 250))
        {
            outerId = outer.Id;
            using (var inner = new Operation("Parse"))
            {
                innerId = inner.Id;
                Assert.Same(outer, inner.Parent);
            }
            Assert.Same(outer, Operation.Current);
        }

        Assert.Null(Operation.Current);
        Assert.Contains($"Started: Load x250 [{outerId}]", Log);
        // The finish line carries the elapsed time, matched as two digits, a point and three
        // digits.
        Assert.Matches($@"Finished: Load x250 \[{outerId}\] \d\d\.\d\d\d", Log);
        // A child's lines end with "<< [parentId]".
        Assert.Contains($"Started: Parse [{innerId}] << [{outerId}]", Log);
        Assert.Contains($"Finished: Parse [{innerId}] << [{outerId}]", _console.ToString());
    }

    [Fact]
    public void ConsoleIsWrittenOnlyWhenAllowed()
    {
        // Turning off console reports does not stop the log lines.
        Operation.Settings.AllowReportToConsole = false;
        using (new Operation("Quiet"))
        {
        }

        Assert.Contains("Started: Quiet", Log);
        Assert.Equal("", _console.ToString());
    }

    [Fact]
    public void DelayedOperationPublishesOnFirstMessage()
    {
        // With delayedPublish nothing is written until the first message. The Warn then writes the
        // start line ahead of its own progress line.
        using (var op = new Operation("Later", delayedPublish: true))
        {
            Assert.Equal("", Log);
            op.Warn("careful {0}", 1);
            Assert.True(op.IsPublished);
        }

        Assert.True(Log.IndexOf("Started: Later") < Log.IndexOf("Progress: careful 1"));
    }

    [Fact]
    public void NeverPublishedOperationWritesNoFinish()
    {
        using (var op = new Operation("Silent", delayedPublish: true))
        {
            // Debug is below the default level, so it does not publish the operation, and Dispose
            // writes no finish line.
            op.Debug("not enabled");
        }

        Assert.Equal("", Log);
    }

    [Fact]
    public void OneRowWithoutStartFlag()
    {
        // Finish alone gives one "Done" line and no "Started" line.
        using (new Operation("Once", 0, ReportLogModes.Finish))
        {
        }

        Assert.DoesNotContain("Started: Once", Log);
        Assert.Contains("Done: Once", Log);
    }

    [Fact]
    public void MessagesAreWrittenOnlyAtEnabledLevels()
    {
        using (var op = new Operation("Levels"))
        {
            op.Debug("debug line");
            op.Info("info {0}", "line");
            // WarnEx joins the exception chain as "outer ---> inner". FatalEx returns its text
            // unchanged and writes it unformatted, braces included.
            op.WarnEx(new Exception("outer", new Exception("inner")), "warn");
            Assert.Equal("fatal {x}", op.FatalEx("fatal {x}"));

            // Error and Fatal with an exception and format args write the formatted text, then ":
            // " and the exception message.
            op.Error(new Exception("bad {x}"), "saving {0}", "a");
            op.Fatal(new Exception("bad {x}"), "saving {0}", "b");

            // Raising the level to Debug in mid-operation lets the next Debug line through to both
            // the log and the console.
            Operation.Settings.LogLevel = LogLevel.Debug;
            op.Debug("now {0}", "debug");
        }

        Assert.DoesNotContain("debug line", Log);
        Assert.Matches(@"INFO  Operation: Progress: info line \[\d+\]", Log);
        Assert.Contains("WARN  Operation: Progress: warn: outer ---> inner", Log);
        Assert.Contains("FATAL Operation: Progress: fatal {x}", Log);
        Assert.Contains("DEBUG Operation: Progress: now debug", Log);
        // The console line has no log name after the level.
        Assert.Contains("DEBUG    : Progress: now debug", _console.ToString());
        Assert.Contains("ERROR Operation: Progress: saving a: bad", Log);
        Assert.Contains("FATAL Operation: Progress: saving b: bad", Log);
    }

    [Fact]
    public void ErrorsAndFatalsAreCountedEvenWhenDisabled()
    {
        // A LogLevel of 99 is above Fatal, so every level is disabled. The four Error and Fatal
        // calls are still counted; the Warn is not.
        Operation.Settings.LogLevel = (LogLevel)99;
        using (var op = new Operation("Counted errors"))
        {
            op.Error(new InvalidOperationException("x"));
            op.Error(new ArgumentException("y"), "bad arg");
            op.Fatal("gone");
            op.Fatal(new Exception("z"), 42);
            op.Warn("not counted");
        }

        Operation.Settings.LogLevel = LogLevel.Info;
        // Error keys are 42, the two exception type names and "gone", in ordinal order. The time
        // varies, so it is replaced before comparing.
        Assert.Equal("Counted errors: count 1, time 00:00:00.0000000, items 0, errors 4 (42: 1, ArgumentException: 1, gone: 1, InvalidOperationException: 1)",
            Regex.Replace(StatisticsLine("Counted errors"), @"time [\d:.]+", "time 00:00:00.0000000"));
    }

    [Fact]
    public void ExtensionWrappersNameTheCallerLogAndRethrow()
    {
        // The wrapper names the operation after the class and the calling test method, and passes
        // 7 as the item count.
        var result = this.Operation(() => 42, 7);
        Assert.Equal(42, result);
        Assert.Contains("Started: OperationTests.ExtensionWrappersNameTheCallerLogAndRethrow x7", Log);

        // When the body throws, the wrapper logs an error naming the delegate type and writes the
        // finish line with each arg in brackets. It then rethrows the same exception.
        var ex = Assert.Throws<InvalidOperationException>(() =>
            this.Operation(op => throw new InvalidOperationException("boom"), args: new object[] { 5, "x" }));
        Assert.Equal("boom", ex.Message);
        Assert.Contains("ERROR OperationTests: Progress: Error during 'System.Action`1[Operations.Operation]': boom", Log);
        Assert.Contains("Finished: OperationTests.ExtensionWrappersNameTheCallerLogAndRethrow: [5] [x]", Log);
        // A null methodName is rejected with ArgumentNullException.
        Assert.Throws<ArgumentNullException>(() => this.Operation(() => { }, methodName: null));
    }

    [Fact]
    public void StatisticsCountPublishedOperationsAndReportOnFinish()
    {
        for (var i = 0; i < 2; i++)
        {
            using (new Operation("Counted", 10))
            {
            }
        }

        // WriteStatisticsOnFinished makes this operation's finish print the statistics header to
        // the console.
        using (var op = new Operation("Reporter") { WriteStatisticsOnFinished = true })
        {
        }

        Assert.Contains("STATS    : Statistics:", _console.ToString());
        Assert.StartsWith("Counted: count 2, time ", StatisticsLine("Counted"));
        // Two runs of 10 items each add up to count 2 and items 20.
        Assert.EndsWith(", items 20, errors 0", StatisticsLine("Counted"));

        // With collection off, the operation leaves no line in the report.
        Operation.Settings.AllowCollectStatistics = false;
        using (new Operation("Uncounted"))
        {
        }
        Assert.Equal("", StatisticsLine("Uncounted"));
    }

    [Fact]
    public void AppWorkingOperationWritesBannersWorkingLineAndStatistics()
    {
        // AppWorkingOperation writes nothing until Publish and then becomes the parent of new
        // operations. Its "==== Working" line is polled for up to 200 × 10 ms.
        Operation.Settings.LogLevel = LogLevel.Debug;
        System.Threading.Timer statisticsTimer;
        using (var app = new AppWorkingOperation())
        {
            Assert.Equal("", Log);
            app.Publish();
            using (var child = new Operation("Child"))
            {
                Assert.Same(app, child.Parent);
            }

            for (var i = 0; i < 200 && !Log.Contains("==== Working"); i++)
            {
                System.Threading.Thread.Sleep(10);
            }

            // A statistics period of 59 seconds is rejected as out of range.
            Assert.Throws<ArgumentOutOfRangeException>(() => app.SetLogStatisticsPeriod(TimeSpan.FromSeconds(59)));
            // The private timer is read here so that it can still be checked after Dispose. The
            // test expects Change to return false at that point.
            statisticsTimer = (System.Threading.Timer)typeof(AppWorkingOperation).GetField("_logStatisticsTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(app);
        }

        Assert.False(statisticsTimer.Change(0, System.Threading.Timeout.Infinite));

        var log = Log;
        Assert.Contains("=== STARTED ===", log);
        Assert.Contains("Title             : Operations.Tests", log);
        Assert.Contains($"Progress: ==== Working ", log);
        // Statistics come before the FINISHED banner, and the STARTED banner comes before any
        // child line.
        Assert.True(log.IndexOf("Statistics:") < log.IndexOf("=== FINISHED ==="));
        Assert.True(log.IndexOf("=== STARTED ===") < log.IndexOf("Started: Child"));
    }
}
