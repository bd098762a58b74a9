/*
 * Keeps per-name totals of operations. StatisticsItem sums the count, elapsed time and items of
 * each run, and counts errors by key, all under one lock. OperationStatistics maps each operation
 * name to a single item, so every operation with the same name adds to the same totals. Report
 * sorts the items by name and writes them to the shared log, with braces escaped, and to the
 * console.
 */
namespace Operations.Statistics
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using Extensions;
    using Logger;

    public interface IStatisticsItemContainer
    {
        StatisticsItem StatisticsItem { get; }
    }

    /// <summary>
    /// The count, time, items and errors of every operation of one name.
    /// </summary>
    public class StatisticsItem
    {
        private readonly object _sync = new object();
        private readonly SortedDictionary<string, long> _errors = new SortedDictionary<string, long>();
        private readonly string _name;
        private long _count;
        private long _itemsCount;
        private TimeSpan _elapsed;

        public StatisticsItem(string name)
        {
            _name = name;
        }

        public void Increment(TimeSpan elapsed, long itemsCount)
        {
            // The lock keeps the three sums in step, so ToString never sees a run that is only
            // partly added.
            lock (_sync)
            {
                _count++;
                _elapsed += elapsed;
                _itemsCount += itemsCount;
            }
        }

        public void Error(string key)
        {
            lock (_sync)
            {
                // For a new key, TryGetValue leaves count at 0, so the first error stores 1.
                _errors.TryGetValue(key, out var count);
                _errors[key] = count + 1;
            }
        }

        public override string ToString()
        {
            lock (_sync)
            {
                // Keys come out sorted. For example, {"IO": 2, "X": 1} gives "errors 3 (IO: 2, X:
                // 1)". With no errors the line just ends "errors 0".
                var errors = _errors.Count == 0 ? "" : " (" + string.Join(", ", _errors.Select(e => $"{e.Key}: {e.Value}")) + ")";
                return $"{_name}: count {_count}, time {_elapsed}, items {_itemsCount}, errors {_errors.Values.Sum()}{errors}";
            }
        }
    }

    /// <summary>
    /// One item an operation name, registered when an operation of that name is first published.
    /// </summary>
    public class OperationStatistics
    {
        private readonly ConcurrentDictionary<string, StatisticsItem> _items = new ConcurrentDictionary<string, StatisticsItem>();

        /// <summary>
        /// Under a race GetOrAdd may build more than one item, but only one is kept and returned to
        /// all callers.
        /// </summary>
        public StatisticsItem RegisterInStatistics(Operation operation) =>
            _items.GetOrAdd(operation.GetOperationName(), name => new StatisticsItem(name));

        /// <summary>
        /// Writes every item, ordered by name, to the shared log and the console.
        /// </summary>
        public void Report()
        {
            // Each item goes on its own line below "Statistics:", indented four spaces.
            var text = "Statistics:" + string.Concat(_items.OrderBy(i => i.Key).Select(i => Environment.NewLine + "    " + i.Value));
            Operation.SharedLog.Write(LogLevel.Info, text.EscapeBraces());
            Operation.Report("STATS    ", text);
        }
    }
}
