/*
 * Logging contracts: ordered levels, the start/finish report flags, an ILog with a format overload
 * and an exception overload per level, and an extension that routes a plain message by level.
 */
namespace Operations.Logger
{
    using System;

    /// <summary>
    /// The order matters. TextLog enables a level when it is greater than or equal to the
    /// configured one, so Debug is lowest and Fatal highest.
    /// </summary>
    public enum LogLevel
    {
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }

    [Flags]
    public enum ReportLogModes
    {
        /// <summary>
        /// These are bit flags. Publish adds bit 4 to Start and Finish, so a Publish value also
        /// tests true for both.
        /// </summary>
        Start = 1,
        Finish = 2,
        StartAndFinish = Start | Finish,
        /// <summary>
        /// Every publish writes a line, the first one as the start and Dispose as the finish.
        /// </summary>
        Publish = 4 | StartAndFinish
    }

    public interface ILogged
    {
        ILog Log { get; }
    }

    public interface ILog
    {
        bool IsDebugEnabled { get; }
        bool IsInfoEnabled { get; }
        bool IsWarnEnabled { get; }
        bool IsErrorEnabled { get; }
        bool IsFatalEnabled { get; }

        void Debug(string format, params object[] args);
        void Debug<T>(Exception exception, T message);
        void Info(string format, params object[] args);
        void Info<T>(Exception exception, T message);
        void Warn(string format, params object[] args);
        void Warn<T>(Exception exception, T message);
        void Error(string format, params object[] args);
        void Error<T>(Exception exception, T message);
        void Fatal(string format, params object[] args);
        void Fatal<T>(Exception exception, T message);
    }

    public static class LogExtensions
    {
        /// <summary>
        /// Calls the format overload with no args, so TextLog writes the message as given, braces
        /// included. Any value not named in the switch, including values outside the enum, goes to
        /// Debug.
        /// </summary>
        public static void Write(this ILog log, LogLevel level, string message)
        {
            switch (level)
            {
                case LogLevel.Fatal:
                    log.Fatal(message);
                    break;
                case LogLevel.Error:
                    log.Error(message);
                    break;
                case LogLevel.Warn:
                    log.Warn(message);
                    break;
                case LogLevel.Info:
                    log.Info(message);
                    break;
                default:
                    log.Debug(message);
                    break;
            }
        }
    }
}
