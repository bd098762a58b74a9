/*
 * Models the application's lifetime as one long-running operation. The constructor stores itself
 * in the static Instance and builds a start banner from the calling assembly, with delayedPublish
 * set. After a publish, OnPublished switches the message to a short "Working" line and starts a
 * one-shot timer chain that publishes it again. When debug logging is on, it also starts a second
 * chain that reports Statistics. Both chains share _syncObj and the _finished flag, and Dispose
 * sets that flag and stops both timers before it writes the finish banner.
 */
using Operations.Logger;
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Versioning;
using System.Threading;

namespace Operations
{
    public class AppWorkingOperation : Operation
    {
        public static AppWorkingOperation Instance { get; private set; }

        private readonly object _syncObj = new object();
        private readonly Guid _appSessionGuid = Guid.NewGuid();
        private readonly TimeSpan _stillWorkingPeriod = TimeSpan.FromMinutes(15);
        private TimeSpan _logStatisticsPeriod = TimeSpan.FromMinutes(15);
        private Timer _stillWorkingTimer;
        private Timer _logStatisticsTimer;
        private bool _finished;
        private const string WhiteSpace = "            ";

        public AppWorkingOperation(Func<ILog> getLog = null) : base("App started", ReportLogModes.Publish, getLog: getLog, delayedPublish: true)
        {
            // Each new instance overwrites Instance, so the last one constructed wins.
            Instance = this;
            // GetCallingAssembly returns the assembly whose code called this constructor, so the
            // banner describes the host application rather than this library.
            Message = GetMessage(Assembly.GetCallingAssembly());
        }

        public void SetLogStatisticsPeriod(TimeSpan period)
        {
            // A period under one minute is rejected: 30 seconds throws, while exactly one minute
            // is accepted. A running chain picks up the new value the next time it reschedules.
            if (period < TimeSpan.FromMinutes(1))
                throw new ArgumentOutOfRangeException(nameof(period), period, $"Period must be greater than 1 minute");

            _logStatisticsPeriod = period;
        }

        private string GetMessage(Assembly mainAssembly)
        {
            return $@"

{WhiteSpace}=========================================== STARTED ===========================================
{WhiteSpace}Title             : {GetAssemblyAttribute<AssemblyTitleAttribute>(mainAssembly, item => item.Title)}
{WhiteSpace}TargetFramework   : {GetAssemblyAttribute<TargetFrameworkAttribute>(mainAssembly, item => item.FrameworkDisplayName)}
{WhiteSpace}Location          : {mainAssembly.Location}
{WhiteSpace}AssemblyFullName  : {mainAssembly.FullName}
{WhiteSpace}LocalTimeOffset   : {DateTimeOffset.Now}
{WhiteSpace}StillWorkingPeriod: {_stillWorkingPeriod}
{WhiteSpace}AppSessionGUID    : {_appSessionGuid}
{WhiteSpace}OS                : {Environment.OSVersion.VersionString}
{WhiteSpace}Platform          : {Environment.OSVersion.Platform}
{WhiteSpace}=========================================== STARTED ===========================================

";
        }

        private string GetAssemblyAttribute<T>(Assembly assembly, Func<T, string> getValue) where T : Attribute
        {
            // FirstOrDefault yields null when the assembly lacks the attribute, and the banner
            // then shows "Not defined".
            var att = (T)assembly.GetCustomAttributes(typeof(T), false).FirstOrDefault();
            return att != null ? getValue(att) : "Not defined";
        }

        /// <summary>
        /// One-shot timer chain: each tick publishes and then schedules the next tick, so ticks
        /// never overlap even if Publish is slow. No tick is scheduled once Dispose has begun.
        /// </summary>
        private void StillWorking(object state)
        {
            Publish();
            lock (_syncObj)
            {
                if (!_finished)
                {
                    _stillWorkingTimer = new Timer(StillWorking, null, _stillWorkingPeriod, Timeout.InfiniteTimeSpan);
                }
            }
        }

        protected override void OnPublished()
        {
            base.OnPublished();

            // The check is repeated inside the lock, so only the first publish replaces Message
            // and starts the chain. Later publishes, including those from the ticks, find a timer
            // and skip this block. The first tick comes after 1 ms, and each later tick comes
            // after _stillWorkingPeriod.
            if (_stillWorkingTimer == null)
            {
                lock (_syncObj)
                {
                    if (_stillWorkingTimer == null)
                    {
                        Message = $"==== Working {_appSessionGuid} ====";
                        _stillWorkingTimer = new Timer(StillWorking, null, TimeSpan.FromMilliseconds(1), Timeout.InfiniteTimeSpan);
                    }
                }
            }

            // Debug logging is checked on every publish, so turning it on later starts the
            // statistics chain at the next publish.
            if (SharedLog.IsDebugEnabled)
            {
                if (_logStatisticsTimer == null)
                {
                    lock (_syncObj)
                    {
                        if (_logStatisticsTimer == null)
                        {
                            _logStatisticsTimer = new Timer(LogStatistics, null, _logStatisticsPeriod, Timeout.InfiniteTimeSpan);
                        }
                    }
                }
            }
        }

        public override string GetOperationName() => "AppWorking";

        private void LogStatistics(object state)
        {
            Statistics.Report();
            lock (_syncObj)
            {
                if (!_finished)
                {
                    _logStatisticsTimer = new Timer(LogStatistics, null, _logStatisticsPeriod, Timeout.InfiniteTimeSpan);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The timers are stopped before the finish banner, so a pending tick cannot overwrite
            // Message, and a tick already running schedules no new one.
            lock (_syncObj)
            {
                _finished = true;
                _stillWorkingTimer?.Dispose();
                _logStatisticsTimer?.Dispose();
            }

            Message = $@"

{WhiteSpace}===================== FINISHED =====================
{WhiteSpace}AppSessionGUID: {_appSessionGuid}
{WhiteSpace}===================== FINISHED =====================

";
            // Statistics are reported at finish whether or not debug logging is enabled.
            Statistics.Report();

            base.Dispose(disposing);
            // The timer is cleared only after base.Dispose. Any OnPublished call made during
            // base.Dispose therefore still sees a timer and does not replace the finish banner.
            _stillWorkingTimer = null;
        }
    }

}
