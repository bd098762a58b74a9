namespace Operations.Extensions
{
    using System;
    using System.Collections.Generic;

    public static class OperationsExtensions
    {
        /// <summary>
        /// Doubles every brace, so the text passes through string.Format unchanged.
        /// </summary>
        public static string EscapeBraces(this string text) => text?.Replace("{", "{{").Replace("}", "}}");

        /// <summary>
        /// The messages of the exception and of each inner one, outermost first.
        /// </summary>
        public static string GetAllMessages(this Exception exception)
        {
            var messages = new List<string>();
            for (var e = exception; e != null; e = e.InnerException)
            {
                messages.Add(e.Message);
            }

            return string.Join(" ---> ", messages);
        }

        public static string ToStringOrEmpty(this object value) => value?.ToString() ?? string.Empty;
    }
}
