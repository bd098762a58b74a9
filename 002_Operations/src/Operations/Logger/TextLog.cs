/*
 * Implements ILog by sending every call to one private Write. Write checks the level against the
 * shared settings at call time, so a change of LogLevel applies to the very next message.
 */
namespace Operations.Logger
{
    using System;
    using Extensions;
    using Settings;

    /// <summary>
    /// Writes one line a message to the settings' log writer, with the time, level and log name,
    /// for the levels at or above the settings' log level.
    /// </summary>
    public class TextLog : ILog
    {
        /// <summary>
        /// The log name is written after the level on every line.
        /// </summary>
        private readonly string _name;
        /// <summary>
        /// The settings object itself is kept, so LogLevel and LogWriter are read again for each
        /// line.
        /// </summary>
        private readonly OperationsSettings _settings;

        public TextLog(string name, OperationsSettings settings)
        {
            _name = name;
            _settings = settings;
        }

        public bool IsDebugEnabled => IsEnabled(LogLevel.Debug);
        public bool IsInfoEnabled => IsEnabled(LogLevel.Info);
        public bool IsWarnEnabled => IsEnabled(LogLevel.Warn);
        public bool IsErrorEnabled => IsEnabled(LogLevel.Error);
        public bool IsFatalEnabled => IsEnabled(LogLevel.Fatal);

        public void Debug(string format, params object[] args) => Write(LogLevel.Debug, null, format, args);
        /// <summary>
        /// The exception overloads turn the message into text with ToStringOrEmpty and pass no
        /// args, so braces in it are never read as format items.
        /// </summary>
        public void Debug<T>(Exception exception, T message) => Write(LogLevel.Debug, exception, message.ToStringOrEmpty());
        public void Info(string format, params object[] args) => Write(LogLevel.Info, null, format, args);
        public void Info<T>(Exception exception, T message) => Write(LogLevel.Info, exception, message.ToStringOrEmpty());
        public void Warn(string format, params object[] args) => Write(LogLevel.Warn, null, format, args);
        public void Warn<T>(Exception exception, T message) => Write(LogLevel.Warn, exception, message.ToStringOrEmpty());
        public void Error(string format, params object[] args) => Write(LogLevel.Error, null, format, args);
        public void Error<T>(Exception exception, T message) => Write(LogLevel.Error, exception, message.ToStringOrEmpty());
        public void Fatal(string format, params object[] args) => Write(LogLevel.Fatal, null, format, args);
        public void Fatal<T>(Exception exception, T message) => Write(LogLevel.Fatal, exception, message.ToStringOrEmpty());

        /// <summary>
        /// A value above Fatal, such as 99, disables every level.
        /// </summary>
        private bool IsEnabled(LogLevel level) => level >= _settings.LogLevel;

        private void Write(LogLevel level, Exception exception, string format, params object[] args)
        {
            if (!IsEnabled(level))
            {
                return;
            }

            // Formatting only when args are given keeps plain text such as "fatal {x}" from
            // throwing FormatException. Malformed braces do throw when args are present.
            var message = args.Length == 0 ? format : string.Format(format, args);
            if (exception != null)
            {
                // The exception's ToString (type, message and stack) goes on the following lines.
                message += Environment.NewLine + exception;
            }

            // The level is upper-cased and padded to five characters, so "INFO " and "WARN " line
            // up with "DEBUG". The time is local, with four fractional digits.
            _settings.LogWriter.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.ffff} {level.ToString().ToUpperInvariant(),-5} {_name}: {message}");
        }
    }
}
