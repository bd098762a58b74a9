namespace Operations.Settings
{
    using System;
    using System.IO;
    using Logger;

    /// <summary>
    /// What operations write, where and how: the log sink and level, the console and statistics
    /// switches, and the forms of the start, finish, one-row and progress lines.
    /// </summary>
    public class OperationsSettings
    {
        private TextWriter _logWriter;

        public bool AllowCollectStatistics { get; set; } = true;

        public bool AllowReportToConsole { get; set; }

        public LogLevel LogLevel { get; set; } = LogLevel.Info;

        /// <summary>
        /// The sink of every log handed out here; by default operations.log beside the program.
        /// </summary>
        public TextWriter LogWriter
        {
            get => _logWriter ?? (_logWriter = TextWriter.Synchronized(new StreamWriter(
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "operations.log"), true) { AutoFlush = true }));
            set => _logWriter = value;
        }

        public ILog GetLog<T>() => GetLog(typeof(T));

        public ILog GetLog(object owner) => new TextLog(GetOwnerName(owner), this);

        public string GetMessage(object owner, string name) => owner == null ? name : $"{GetOwnerName(owner)}.{name}";

        public void ReportToConsole(string line) => Console.WriteLine(line);

        public string Start(string message) => "Started: " + message;

        public string Finish(string message) => "Finished: " + message;

        public string OneRow(string message) => "Done: " + message;

        public string Publish(string message) => "Progress: " + message;

        private static string GetOwnerName(object owner) => (owner as Type ?? owner?.GetType())?.Name;
    }
}
