/*
 * Tracks a timed unit of work that writes start, progress and finish messages to a log and to a
 * console report, and records timings and errors in a shared statistics store. Each thread keeps
 * its own current operation: the constructor makes the new operation current and keeps the
 * previous one as a weakly held parent, and Dispose makes that parent current again, so operations
 * are meant to be created and disposed in nested order, for example with using. Publish writes the
 * start message once and progress messages after that; Dispose writes the finish message with
 * elapsed time only if the operation was published. The level methods (Fatal, Error, Warn, Info,
 * Debug) publish on first use, build a message tagged with the operation chain and elapsed time,
 * and send it to both the log and the console report.
 */
namespace Operations
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using Extensions;
    using Logger;
    using Settings;
    using Statistics;

    /// <summary>
    /// The debugger shows an instance by its Message text. Besides being an operation, the class
    /// implements ILog itself, so it can be passed where a logger is expected and each write
    /// carries the operation's id chain and elapsed time.
    /// </summary>
    [DebuggerDisplay("[{Message}]")]
    public class Operation : IDisposable, ILogged, ILog, IStatisticsItemContainer
    {
        #region Fields

        /// <summary>
        /// Level labels are padded to nine characters so console lines from different levels line
        /// up after the timestamp.
        /// </summary>
        private const string ErrorReportMessage = "ERROR    ";
        private const string FatalReportMessage = "FATAL    ";
        private const string DebugReportMessage = "DEBUG    ";
        private const string InfoReportMessage = "INFO     ";
        private const string WarnReportMessage = "WARN     ";

        /// <summary>
        /// Shared across all threads and changed only through Interlocked.Increment, so ids are
        /// unique in the process and the first one is 1.
        /// </summary>
        private static long _idCounter;
        /// <summary>
        /// Filled lazily from Settings by SharedLog on first read; used when an operation gets no
        /// log of its own.
        /// </summary>
        private static ILog _sharedLog;

        /// <summary>
        /// One statistics store for all operations; items are registered in Publish and updated in
        /// Dispose and in the Fatal and Error methods.
        /// </summary>
        public static readonly OperationStatistics Statistics = new OperationStatistics();

        /// <summary>
        /// Each thread has its own current operation, so nesting on one thread does not change the
        /// parent chosen on another; it starts null on every thread.
        /// </summary>
        [ThreadStatic]
        private static Operation _currentOperation;

        /// <summary>
        /// Started in the constructor and never stopped, so Elapsed and the finish message measure
        /// time from construction, not from Publish.
        /// </summary>
        private readonly Stopwatch _timer = new Stopwatch();
        /// <summary>
        /// Log factory from the second constructor; Log calls it at most once and then clears it.
        /// </summary>
        private Func<ILog> _getLog;
        private ILog _log;

        /// <summary>
        /// Held weakly so a child does not keep its parent alive; once the parent is collected, the
        /// chain text omits it and Dispose leaves the thread with no current operation.
        /// </summary>
        private WeakReference<Operation> _parentOperation;
        /// <summary>
        /// 0 until the first Publish, then 1; swapped atomically so only one caller writes the
        /// start message.
        /// </summary>
        private int _startMessageLogged;

        #endregion

        /// <summary>
        /// Makes itself the thread's current operation, with the previous current one, or
        /// AppWorkingOperation.Instance when there is none, as parent. Publishes at once unless
        /// delayedPublish is true; in that case the caller must call Publish, since Dispose writes
        /// no finish message for an unpublished operation.
        /// </summary>
        public Operation(
            string message,
            long itemsCount = 0,
            ReportLogModes reportLogMode = ReportLogModes.StartAndFinish,
            LogLevel logLevel = LogLevel.Info,
            ILog log = null,
            bool delayedPublish = false)
        {
            var parentOperation = _currentOperation ?? AppWorkingOperation.Instance;
            _currentOperation = this;
            if (parentOperation != null)
            {
                SetParentOperation(parentOperation);
            }

            // Message is required, but its setter stays public, so later progress and finish lines
            // show whatever text it holds by then.
            Message = message ?? throw new ArgumentNullException(nameof(message));
            ItemsCount = itemsCount;
            LogLevel = logLevel;
            Id = GetNextId();
            ReportLogMode = reportLogMode;
            // An explicit log wins; otherwise SharedLog is read here, which may create it from
            // Settings.
            _log = log ?? SharedLog;
            _timer.Start();
            if (!delayedPublish)
            {
                Publish();
            }
        }

        /// <summary>
        /// Like the first constructor, but the parent is only the thread's current operation with
        /// no AppWorkingOperation fallback, ItemsCount stays 0, and the log comes from getLog the
        /// first time Log is read, falling back to SharedLog.
        /// </summary>
        public Operation(
            string message,
            ReportLogModes reportLogMode,
            LogLevel logLevel = LogLevel.Info,
            Func<ILog> getLog = null,
            bool delayedPublish = false)
        {
            var parentOperation = _currentOperation;
            _currentOperation = this;
            if (parentOperation != null)
            {
                SetParentOperation(parentOperation);
            }

            Message = message ?? throw new ArgumentNullException(nameof(message));

            LogLevel = logLevel;
            _getLog = getLog;

            Id = GetNextId();
            ReportLogMode = reportLogMode;
            _timer.Start();
            if (!delayedPublish)
            {
                Publish();
            }
        }

        /// <summary>
        /// Maps the level to its console label; any level other than Fatal, Error, Warn or Info is
        /// reported as DEBUG.
        /// </summary>
        private static string GetLogLevelReportString(LogLevel logLevel)
        {
            switch (logLevel)
            {
                case LogLevel.Fatal:
                    return FatalReportMessage;
                case LogLevel.Error:
                    return ErrorReportMessage;
                case LogLevel.Warn:
                    return WarnReportMessage;
                case LogLevel.Info:
                    return InfoReportMessage;
                default:
                    return DebugReportMessage;
            }
        }

        #region Properties

        /// <summary>
        /// Set by OnPublished after Publish or Dispose; the level methods check it to publish once
        /// before their first message, and Dispose checks it to decide whether to write the finish
        /// message.
        /// </summary>
        public bool IsPublished { get; private set; }

        /// <summary>
        /// When true, Dispose writes the shared Statistics report after this operation finishes.
        /// </summary>
        public bool WriteStatisticsOnFinished { get; set; }

        public static ILog SharedLog
        {
            // Setting it affects only operations whose Log has not been resolved yet; a resolved
            // log stays cached in the operation.
            get => _sharedLog ?? (_sharedLog = Settings.GetLog<Operation>());
            set => _sharedLog = value;
        }

        /// <summary>
        /// The setter changes the current operation of the calling thread only; a later Dispose
        /// still restores the disposed operation's own parent, whatever was set here.
        /// </summary>
        public static Operation Current
        {
            get => _currentOperation;
            set => _currentOperation = value;
        }

        /// <summary>
        /// When the thread has no current operation, this creates one named Root, which becomes
        /// current and writes its start message as a side effect.
        /// </summary>
        public static Operation CurrentOrNew => Current ?? new Operation("Root");

        public string Message { get; set; }

        public LogLevel LogLevel { get; }

        public long Id { get; }

        public ReportLogModes ReportLogMode { get; set; }

        /// <summary>
        /// Id of this operation and of its direct parent if still alive, e.g. Id 7 under parent 3
        /// gives "[7] &lt;&lt; [3]"; deeper ancestors are not shown.
        /// </summary>
        protected string OperationsChainDescription
        {
            get
            {
                var str = $"[{Id}]";
                if (_parentOperation != null && _parentOperation.TryGetTarget(out var r))
                {
                    str += $" << [{r.Id}]";
                }

                return str;
            }
        }

        /// <summary>
        /// Created with defaults on first read; supplies the flags and row formatters used for
        /// messages, console output and statistics.
        /// </summary>
        public static OperationsSettings Settings
        {
            get => _settings ?? (_settings = new OperationsSettings());
            set => _settings = value;
        }

        /// <summary>
        /// Null when there is no parent or the parent has been garbage collected.
        /// </summary>
        public Operation Parent
        {
            get
            {
                if (_parentOperation == null) return null;
                _parentOperation.TryGetTarget(out var parent);
                return parent;
            }
        }

        public TimeSpan Elapsed => _timer.Elapsed;

        public long ItemsCount { get; set; }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private static OperationsSettings _settings;
        private bool _disposed;

        /// <summary>
        /// Runs once; a second call returns early. The thread's current operation is reset to the
        /// parent first, so operations created afterwards attach to the parent. Exceptions from
        /// logging or statistics are written to the console and not rethrown.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing || _disposed)
            {
                return;
            }

            _disposed = true;
            try
            {
                // TryGetTarget writes the parent straight into the thread-static field; when the
                // reference is empty it writes null, and the body below also covers the case with
                // no parent at all.
                if (_parentOperation == null || !_parentOperation.TryGetTarget(out _currentOperation))
                {
                    _currentOperation = null;
                }

                // Finish is only written for published operations, so one created with
                // delayedPublish and never published ends without a line.
                if (ReportLogMode.HasFlag(ReportLogModes.Finish) && IsPublished)
                {
                    var msg = GetFinishLogMessage();

                    Log.Write(LogLevel, msg);
                    Report(GetLogLevelReportString(LogLevel), msg);
                }

                // Adds this run's elapsed time and item count to the item registered in Publish;
                // StatisticsItem is null if statistics were off when Publish ran.
                if (Settings.AllowCollectStatistics)
                {
                    StatisticsItem?.Increment(_timer.Elapsed, ItemsCount);
                }

                if (WriteStatisticsOnFinished)
                {
                    Statistics.Report();
                }

                // Marks the operation published even if it never was, so level calls made after
                // Dispose do not write a start message.
                OnPublished();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        #endregion

        #region ILogged Members

        /// <summary>
        /// Resolved lazily and cached: the log given to the first constructor, else the result of
        /// getLog (called once and then dropped), else SharedLog, which also covers a factory that
        /// returns null.
        /// </summary>
        public ILog Log
        {
            get
            {
                if (!(_log is null))
                {
                    return _log;
                }

                if (!(_getLog is null))
                {
                    _log = _getLog();
                    _getLog = null;
                }

                return _log ?? (_log = SharedLog);
            }
        }

        #endregion

        /// <summary>
        /// Set only by Publish when statistics collection is allowed; otherwise it stays null and
        /// every statistics call is skipped through the null-conditional.
        /// </summary>
        public StatisticsItem StatisticsItem { get; private set; }

        #region Statics

        /// <summary>
        /// Writes one timestamped line such as "[14:03:07.1234] INFO     : text" through
        /// Settings.ReportToConsole when console reporting is allowed; any failure is written to
        /// the console and swallowed.
        /// </summary>
        public static void Report(string messageType, string message)
        {
            try
            {
                if (Settings.AllowReportToConsole)
                {
                    Settings.ReportToConsole($"[{DateTime.Now:HH:mm:ss.ffff}] {messageType}: {message}");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        #endregion

        /// <summary>
        /// Replaces the parent used for the chain text, for the Parent property and as the
        /// operation Dispose makes current again.
        /// </summary>
        public void SetParentOperation(Operation parentOperation)
        {
            _parentOperation = new WeakReference<Operation>(parentOperation);
        }

        /// <summary>
        /// The first call registers statistics and writes the start message if the Start flag is
        /// set; later calls write a progress message with elapsed time if the Publish flag is set.
        /// Every call ends by marking the operation published, even when nothing was written, and
        /// failures are only written to the console.
        /// </summary>
        public void Publish()
        {
            try
            {
                // Exchange returns the old value, so only one caller ever sees 0, even with
                // concurrent Publish calls.
                if (Interlocked.Exchange(ref _startMessageLogged, 1) == 0)
                {
                    if (Settings.AllowCollectStatistics)
                    {
                        StatisticsItem = Statistics.RegisterInStatistics(this);
                    }

                    if (ReportLogMode.HasFlag(ReportLogModes.Start))
                    {
                        var message = GetStartLogMessage();

                        Log.Write(LogLevel, message);
                        Report(GetLogLevelReportString(LogLevel), message);
                    }
                }
                else if (ReportLogMode.HasFlag(ReportLogModes.Publish))
                {
                    var message = GetPublishLogMessage();

                    Log.Write(LogLevel, message);
                    Report(GetLogLevelReportString(LogLevel), message);
                }
                OnPublished();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// With the Start flag the finish line closes an earlier start line; without it the whole
        /// operation is written as one row at the end. Both forms append the item count, chain and
        /// elapsed time, e.g. "... x5 [7] &lt;&lt; [3] 01.250" for 5 items after 1.25 s.
        /// </summary>
        protected virtual string GetFinishLogMessage()
        {
            var msg = GetMessage().EscapeBraces();

            return ReportLogMode.HasFlag(ReportLogModes.Start)
                ? Settings.Finish(msg + GetItemsCountMessage()) + " " + OperationsChainDescription + " " + GetElapsed()
                : Settings.OneRow(msg + GetItemsCountMessage()) + " " + OperationsChainDescription + " " + GetElapsed();
        }

        /// <summary>
        /// GetMessage and GetOperationName both go through GetMessageInternal, so a subclass can
        /// change the text by overriding that one method.
        /// </summary>
        public string GetMessage() => GetMessageInternal();

        public virtual string GetOperationName() => GetMessageInternal();

        protected virtual string GetMessageInternal() => Message;

        private string GetPublishLogMessage()
        {
            var msg = GetMessage().EscapeBraces();
            return Settings.Publish(msg + GetItemsCountMessage()) + " " + OperationsChainDescription + " " + GetElapsed();
        }

        /// <summary>
        /// With no args the format is used as plain text and never reaches string.Format; with args
        /// it is formatted and the result passed through EscapeBraces before Settings.Publish. A
        /// formatting failure writes the error to the console and yields an empty string.
        /// </summary>
        public string GetPublishLogMessage(string format, params object[] args)
        {
            try
            {
                var msg = args.Any() ? string.Format(format, args).EscapeBraces() : format;

                return Settings.Publish(msg + GetItemsCountMessage()) + " " + OperationsChainDescription + " " + GetElapsed();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// With the Finish flag this is a start row that a later finish row closes; without it this
        /// single row is the only line for the operation. Unlike the progress and finish messages,
        /// no elapsed time is added.
        /// </summary>
        private string GetStartLogMessage()
        {
            try
            {
                var msg = GetMessage().EscapeBraces();

                return ReportLogMode.HasFlag(ReportLogModes.Finish)
                    ? Settings.Start(msg + GetItemsCountMessage()) + " " + OperationsChainDescription
                    : Settings.OneRow(msg + GetItemsCountMessage()) + " " + OperationsChainDescription;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// E.g. ItemsCount 5 gives " x5"; zero or a negative count gives an empty string.
        /// </summary>
        private string GetItemsCountMessage()
        {
            return ItemsCount > 0 ? " x" + ItemsCount : "";
        }

        private string GetElapsed() => GetElapsedString(_timer.Elapsed);

        /// <summary>
        /// Under a minute, 12.345 s gives "12.345"; under an hour, 125.3 s gives "02:05.3";
        /// otherwise 3723 s gives "1:02:03". The h specifier shows only the hours part of the
        /// TimeSpan, without days.
        /// </summary>
        private string GetElapsedString(TimeSpan elapsed)
        {
            if (elapsed.TotalMinutes < 1)
            {
                return elapsed.ToString(@"ss\.fff");
            }

            if (elapsed.TotalHours < 1)
            {
                return elapsed.ToString(@"mm\:ss\.f");
            }

            return elapsed.ToString(@"h\:mm\:ss");
        }

        private long GetNextId() => Interlocked.Increment(ref _idCounter);

        /// <summary>
        /// Called at the end of Publish and Dispose; an override that does not call the base leaves
        /// IsPublished false, so level methods publish again and Dispose skips the finish message.
        /// </summary>
        protected virtual void OnPublished()
        {
            IsPublished = true;
        }

        #region ILog Members

        /// <summary>
        /// These checks forward to Log, so reading one can trigger the lazy log resolution.
        /// </summary>
        public bool IsDebugEnabled => Log.IsDebugEnabled;

        public bool IsInfoEnabled => Log.IsInfoEnabled;

        public bool IsWarnEnabled => Log.IsWarnEnabled;

        public bool IsErrorEnabled => Log.IsErrorEnabled;

        public bool IsFatalEnabled => Log.IsFatalEnabled;

        /// <summary>
        /// Level methods call this so an operation created with delayedPublish writes its start
        /// message before its first logged message.
        /// </summary>
        private void PublishIfNotPublished()
        {
            if (!IsPublished) Publish();
        }

        /// <summary>
        /// The Ex variants log and then return their argument, so a call can sit inside a throw or
        /// return expression.
        /// </summary>
        public T FatalEx<T>(T message)
        {
            Fatal(message);
            return message;
        }

        public Exception FatalEx<T>(Exception exception, T message)
        {
            Fatal(exception, message);
            return exception;
        }

        public Exception FatalEx(Exception exception, string format, params object[] args)
        {
            Fatal(exception, format, args);
            return exception;
        }

        /// <summary>
        /// An exception passed as the message is logged with all its messages, any other value as
        /// text. Unlike Warn, Info and Debug, the error is counted in statistics even when the
        /// Fatal level is disabled, keyed by the text or, for an exception, its type name.
        /// </summary>
        public void Fatal<T>(T message)
        {
            try
            {
                var ex = message as Exception;
                if (IsFatalEnabled)
                {
                    PublishIfNotPublished();
                    var msgString = ex == null ? message.ToStringOrEmpty() : ex.GetAllMessages();
                    var msg = GetPublishLogMessage(msgString);

                    Report(FatalReportMessage, msg);
                    Log.Fatal(msg);
                }

                if (Settings.AllowCollectStatistics)
                {
                    StatisticsItem?.Error(ex == null ? message.ToStringOrEmpty() : ex.GetType().Name);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// The console line shows the message followed by the exception's messages, while the log
        /// receives the exception object and the original message. Statistics here are keyed by the
        /// message text.
        /// </summary>
        public void Fatal<T>(Exception exception, T message)
        {
            try
            {
                if (IsFatalEnabled)
                {
                    PublishIfNotPublished();
                    var msg = GetPublishLogMessage("{0}: {1}", message, exception.GetAllMessages());

                    Report(FatalReportMessage, msg);
                    Log.Fatal(exception, message);
                }

                if (Settings.AllowCollectStatistics)
                {
                    StatisticsItem?.Error(message.ToStringOrEmpty());
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public void Fatal(string format, params object[] args)
        {
            try
            {
                if (IsFatalEnabled)
                {
                    PublishIfNotPublished();
                    var msg = GetPublishLogMessage(format, args);

                    Report(FatalReportMessage, msg);
                    Log.Fatal(msg);
                }

                if (Settings.AllowCollectStatistics)
                {
                    // The raw format is the key, so repeated errors are counted together.
                    StatisticsItem?.Error(format);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// The exception's messages are appended to the format; they go through EscapeBraces only
        /// when args are given, because only then does the combined string reach string.Format,
        /// where a brace in the exception text would throw and leave an empty message. Statistics
        /// are keyed by the exception type name.
        /// </summary>
        public void Fatal(Exception exception, string format, params object[] args)
        {
            try
            {
                if (IsFatalEnabled)
                {
                    PublishIfNotPublished();
                    format = GetPublishLogMessage(format + ": " + (args?.Length > 0 ? exception.GetAllMessages().EscapeBraces() : exception.GetAllMessages()), args);

                    Report(FatalReportMessage, format);
                    Log.Fatal(exception, format);
                }

                if (Settings.AllowCollectStatistics)
                {
                    StatisticsItem?.Error(exception.GetType().Name);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Same shape as the Fatal family, at Error level with ERROR labels.
        /// </summary>
        public T ErrorEx<T>(T message)
        {
            Error(message);
            return message;
        }

        public Exception ErrorEx<T>(Exception exception, T message)
        {
            Error(exception, message);
            return exception;
        }

        public Exception ErrorEx(Exception exception, string format, params object[] args)
        {
            Error(exception, format, args);
            return exception;
        }

        public void Error<T>(T message)
        {
            try
            {
                var ex = message as Exception;
                if (IsErrorEnabled)
                {
                    PublishIfNotPublished();
                    var msgString = ex == null ? message.ToStringOrEmpty() : ex.GetAllMessages();
                    var msg = GetPublishLogMessage(msgString);

                    Report(ErrorReportMessage, msg);
                    Log.Error(msg);
                }

                if (Settings.AllowCollectStatistics)
                {
                    StatisticsItem?.Error(ex == null ? message.ToStringOrEmpty() : ex.GetType().Name);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Unlike Fatal&lt;T&gt;(Exception, T), statistics here are keyed by the exception type
        /// name rather than the message text.
        /// </summary>
        public void Error<T>(Exception exception, T message)
        {
            try
            {
                if (IsErrorEnabled)
                {
                    PublishIfNotPublished();
                    var msg = GetPublishLogMessage("{0}: {1}", message, exception.GetAllMessages());

                    Report(ErrorReportMessage, msg);
                    Log.Error(exception, message);
                }

                if (Settings.AllowCollectStatistics)
                {
                    StatisticsItem?.Error(exception.GetType().Name);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public void Error(string format, params object[] args)
        {
            try
            {
                if (IsErrorEnabled)
                {
                    PublishIfNotPublished();
                    var msg = GetPublishLogMessage(format, args);

                    Report(ErrorReportMessage, msg);
                    Log.Error(msg);
                }

                if (Settings.AllowCollectStatistics)
                {
                    // Like Fatal, the raw format is the key.
                    StatisticsItem?.Error(format);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public void Error(Exception exception, string format, params object[] args)
        {
            try
            {
                if (IsErrorEnabled)
                {
                    PublishIfNotPublished();
                    format = GetPublishLogMessage(format + ": " + (args?.Length > 0 ? exception.GetAllMessages().EscapeBraces() : exception.GetAllMessages()), args);

                    Report(ErrorReportMessage, format);
                    Log.Error(exception, format);
                }

                if (Settings.AllowCollectStatistics)
                {
                    StatisticsItem?.Error(exception.GetType().Name);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public T DebugEx<T>(T message)
        {
            Debug(message);
            return message;
        }

        public Exception DebugEx<T>(Exception exception, T message)
        {
            Debug(exception, message);
            return exception;
        }

        public Exception DebugEx(Exception exception, string format, params object[] args)
        {
            Debug(exception, format, args);
            return exception;
        }

        /// <summary>
        /// Returns before publishing when Debug is disabled, so a disabled level never triggers the
        /// start message; Debug, Warn and Info record nothing in statistics.
        /// </summary>
        public void Debug<T>(T message)
        {
            try
            {
                if (!IsDebugEnabled)
                {
                    return;
                }

                PublishIfNotPublished();

                string msgString;
                var ex = message as Exception;
                msgString = ex == null ? message.ToStringOrEmpty() : ex.GetAllMessages();
                var msg = GetPublishLogMessage(msgString);

                Report(DebugReportMessage, msg);
                Log.Debug(msg);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// The log receives the exception and the raw message; the console line gets the formatted
        /// text with the exception's messages.
        /// </summary>
        public void Debug<T>(Exception exception, T message)
        {
            try
            {
                if (!IsDebugEnabled)
                {
                    return;
                }

                PublishIfNotPublished();
                var msg = GetPublishLogMessage("{0}: {1}", message, exception.GetAllMessages());

                Report(DebugReportMessage, msg);
                Log.Debug(exception, message);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// The format parameter is reused to hold the finished message passed to both outputs.
        /// </summary>
        public void Debug(string format, params object[] args)
        {
            try
            {
                if (!IsDebugEnabled)
                {
                    return;
                }

                PublishIfNotPublished();
                format = GetPublishLogMessage(format, args);

                Report(DebugReportMessage, format);
                Log.Debug(format);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// As in Fatal, the exception text is escaped only when args are present, since only then
        /// is the string formatted.
        /// </summary>
        public void Debug(Exception exception, string format, params object[] args)
        {
            try
            {
                if (!IsDebugEnabled)
                {
                    return;
                }

                PublishIfNotPublished();
                format = GetPublishLogMessage(format + ": " + (args?.Length > 0 ? exception.GetAllMessages().EscapeBraces() : exception.GetAllMessages()), args);

                Report(DebugReportMessage, format);
                Log.Debug(exception, format);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public T WarnEx<T>(T message)
        {
            Warn(message);
            return message;
        }

        public Exception WarnEx<T>(Exception exception, T message)
        {
            Warn(exception, message);
            return exception;
        }

        public Exception WarnEx(Exception exception, string format, params object[] args)
        {
            Warn(exception, format, args);
            return exception;
        }

        /// <summary>
        /// Same flow as Debug, at Warn level with WARN labels.
        /// </summary>
        public void Warn<T>(T message)
        {
            try
            {
                if (!IsWarnEnabled)
                {
                    return;
                }

                PublishIfNotPublished();
                string msgString;
                var ex = message as Exception;
                msgString = ex == null ? message.ToStringOrEmpty() : ex.GetAllMessages();
                var msg = GetPublishLogMessage(msgString);

                Report(WarnReportMessage, msg);
                Log.Warn(msg);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public void Warn<T>(Exception exception, T message)
        {
            try
            {
                if (!IsWarnEnabled)
                {
                    return;
                }

                PublishIfNotPublished();
                var msg = GetPublishLogMessage("{0}: {1}", message, exception.GetAllMessages());

                Report(WarnReportMessage, msg);
                Log.Warn(exception, message);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public void Warn(string format, params object[] args)
        {
            try
            {
                if (!IsWarnEnabled)
                {
                    return;
                }

                PublishIfNotPublished();
                format = GetPublishLogMessage(format, args);

                Report(WarnReportMessage, format);
                Log.Warn(format);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public void Warn(Exception exception, string format, params object[] args)
        {
            try
            {
                if (!IsWarnEnabled)
                {
                    return;
                }

                PublishIfNotPublished();
                format = GetPublishLogMessage(format + ": " + (args?.Length > 0 ? exception.GetAllMessages().EscapeBraces() : exception.GetAllMessages()), args);

                Report(WarnReportMessage, format);
                Log.Warn(exception, format);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public T InfoEx<T>(T message)
        {
            Info(message);
            return message;
        }

        public Exception InfoEx<T>(Exception exception, T message)
        {
            Info(exception, message);
            return exception;
        }

        public Exception InfoEx(Exception exception, string format, params object[] args)
        {
            Info(exception, format, args);
            return exception;
        }

        /// <summary>
        /// Same flow as Debug, at Info level; with the default LogLevel.Info these messages share
        /// the level of the start and finish lines.
        /// </summary>
        public void Info<T>(T message)
        {
            try
            {
                if (!IsInfoEnabled)
                {
                    return;
                }

                PublishIfNotPublished();
                string msgString;
                var ex = message as Exception;
                msgString = ex == null ? message.ToStringOrEmpty() : ex.GetAllMessages();
                var msg = GetPublishLogMessage(msgString);

                Report(InfoReportMessage, msg);
                Log.Info(msg);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public void Info<T>(Exception exception, T message)
        {
            try
            {
                if (!IsInfoEnabled)
                {
                    return;
                }

                PublishIfNotPublished();
                var msg = GetPublishLogMessage("{0}: {1}", message, exception.GetAllMessages());

                Report(InfoReportMessage, msg);
                Log.Info(exception, message);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public void Info(string format, params object[] args)
        {
            try
            {
                if (!IsInfoEnabled)
                {
                    return;
                }

                PublishIfNotPublished();
                format = GetPublishLogMessage(format, args);

                Report(InfoReportMessage, format);
                Log.Info(format);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public void Info(Exception exception, string format, params object[] args)
        {
            try
            {
                if (!IsInfoEnabled)
                {
                    return;
                }

                PublishIfNotPublished();
                format = GetPublishLogMessage(format + ": " + (args?.Length > 0 ? exception.GetAllMessages().EscapeBraces() : exception.GetAllMessages()), args);

                Report(InfoReportMessage, format);
                Log.Info(exception, format);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        #endregion
    }
}
