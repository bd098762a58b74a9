// Stand-in for the backup agent's client SDK: the job listeners that SellaTro opens.
using System;
using System.Collections.Generic;
using System.Threading;
using SOS.SDK.Contracts.DataContracts.Jobs;
using SOS.SDK.Contracts.DataContracts.Jobs.Backup;
using SOS.SDK.Contracts.DataContracts.Jobs.Recovery;

namespace SOS.SDK.Tools.Listeners
{
    internal enum JobEvent { Started, Progress, Error, Completed }

    /// <summary>
    /// Calls its callbacks for the events of the job whose id it filters, or of every job while
    /// no id is set, until it is disposed.
    /// </summary>
    public abstract class JobListener<TSession> : IDisposable where TSession : JobSessionContract
    {
        private readonly Action<TSession>[] _callbacks;
        private readonly Dictionary<Guid, TSession> _completed = new Dictionary<Guid, TSession>();
        private readonly Action _dispose;

        internal JobListener(Action<TSession> onStarted, Action<TSession> onProgress, Action<TSession> onError, Action<TSession> onCompleted, Action dispose)
        {
            _callbacks = new[] { onStarted, onProgress, onError, onCompleted };
            _dispose = dispose;
        }

        public Guid? FilterJobId { get; set; }

        internal void Raise(JobEvent kind, TSession session)
        {
            if (FilterJobId != null && FilterJobId != session.JobId)
            {
                return;
            }

            _callbacks[(int)kind]?.Invoke(session);
            if (kind == JobEvent.Completed)
            {
                lock (_completed)
                {
                    _completed[session.JobId.Value] = session;
                    Monitor.PulseAll(_completed);
                }
            }
        }

        /// <summary>
        /// Returns once the filtered job has completed; throws its error when it failed.
        /// </summary>
        public void WaitForCompletion()
        {
            TSession session;
            lock (_completed)
            {
                while (!_completed.TryGetValue(FilterJobId ?? Guid.Empty, out session))
                {
                    Monitor.Wait(_completed);
                }
            }

            if (session.IsFailed)
            {
                throw new InvalidOperationException(session.ErrorMessage);
            }
        }

        public void Dispose() => _dispose();
    }
}

namespace SOS.SDK.Tools.Listeners.AggregatedListeners
{
    public class OnlineBackupAggregatedListener : JobListener<OnlineBackupJobSessionContract>
    {
        internal OnlineBackupAggregatedListener(Action<OnlineBackupJobSessionContract> onStarted, Action<OnlineBackupJobSessionContract> onProgress, Action<OnlineBackupJobSessionContract> onError, Action<OnlineBackupJobSessionContract> onCompleted, Action dispose)
            : base(onStarted, onProgress, onError, onCompleted, dispose) { }
    }

    public class RefreshRecoveryAggregatedListener : JobListener<RefreshRecoveryInfoJobSessionContract>
    {
        internal RefreshRecoveryAggregatedListener(Action<RefreshRecoveryInfoJobSessionContract> onStarted, Action<RefreshRecoveryInfoJobSessionContract> onProgress, Action<RefreshRecoveryInfoJobSessionContract> onError, Action<RefreshRecoveryInfoJobSessionContract> onCompleted, Action dispose)
            : base(onStarted, onProgress, onError, onCompleted, dispose) { }
    }

    public class RecoveryAggregatedListener : JobListener<RecoveryJobSessionContract>
    {
        internal RecoveryAggregatedListener(Action<RecoveryJobSessionContract> onStarted, Action<RecoveryJobSessionContract> onProgress, Action<RecoveryJobSessionContract> onError, Action<RecoveryJobSessionContract> onCompleted, Action dispose)
            : base(onStarted, onProgress, onError, onCompleted, dispose) { }
    }
}
