// Stand-in for the backup agent and its client SDK (SOS.SDK), which are not on this machine: it
// has the members that SellaTro calls, and does the agent's work itself, in the folder that the
// environment variable SOS_AGENT_FOLDER names (the README gives its layout):
//   account           the account's login on the first line, its password on the second
//   backupset         the backup set: files or folders, one path a line
//   upload-delay-ms   optional: milliseconds to wait after each file of a backup
//   storage/          what the backups hold, each file under its original path
//   sessions/         one file a signed-in identity
//   internet-settings the proxy settings, one name=value a line
//   running, control  the backup that runs, and what pause, resume or cancel asked of it
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using SOS.SDK.Contracts.DataContracts;
using SOS.SDK.Contracts.DataContracts.Enums;
using SOS.SDK.Contracts.DataContracts.Jobs;
using SOS.SDK.Contracts.DataContracts.Jobs.Backup;
using SOS.SDK.Contracts.DataContracts.Jobs.Recovery;
using SOS.SDK.Contracts.DataContracts.Requests;
using SOS.SDK.Contracts.DataContracts.Responses;
using SOS.SDK.Tools.Listeners;
using SOS.SDK.Tools.Listeners.AggregatedListeners;

namespace SOS.SDK
{
    public interface IInfrascaleClient
    {
        void Connect();
        void Disconnect();
        SignInResponse SignIn(SignInRequest request);
        void SignOut(SignOutRequest request);
        void SubscribeCallback(SubscribeCallbackRequest request);
        void SetInternetSettings(SetInternetSettingsRequest request);
        void PauseOnlineBackup(PauseOnlineBackupRequest request);
        void ResumeOnlineBackup(ResumeOnlineBackupRequest request);
        void CancelOnlineBackup(CancelOnlineBackupRequest request);
        OnlineBackupAggregatedListener ListenOnlineBackupJob(Action<OnlineBackupJobSessionContract> onStarted, Action<OnlineBackupJobSessionContract> onProgress, Action<OnlineBackupJobSessionContract> onError, Action<OnlineBackupJobSessionContract> onCompleted);
        OnlineBackupJobSessionContract RunOnlineBackupJob(RunOnlineBackupJobRequest request);
        RefreshRecoveryAggregatedListener ListenRefreshRecoveryInfoJob(Action<RefreshRecoveryInfoJobSessionContract> onStarted, Action<RefreshRecoveryInfoJobSessionContract> onProgress, Action<RefreshRecoveryInfoJobSessionContract> onError, Action<RefreshRecoveryInfoJobSessionContract> onCompleted);
        RefreshRecoveryInfoJobSessionContract RunRefreshRecoveryInfoJob(RunRefreshRecoveryInfoJobRequest request);
        GetRecoveryItemsResponse GetRecoveryItems(GetRecoveryItemsRequest request);
        RecoveryAggregatedListener ListenRecoveryJob(Action<RecoveryJobSessionContract> onStarted, Action<RecoveryJobSessionContract> onProgress, Action<RecoveryJobSessionContract> onError, Action<RecoveryJobSessionContract> onCompleted);
        RecoveryJobSessionContract RunRecoveryJob(RunRecoveryJobRequest request);
    }

    public class InfrascaleClient : IInfrascaleClient
    {
        public const string FolderVariable = "SOS_AGENT_FOLDER";

        private readonly List<object> _listeners = new List<object>();
        private string _folder;
        private bool _subscribed;

        /// <summary>
        /// The agent's address is kept for the real SDK; this stand-in works in its folder.
        /// </summary>
        public InfrascaleClient(string uri, bool callbacks)
        {
        }

        public void Connect()
        {
            var folder = Environment.GetEnvironmentVariable(FolderVariable);
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                throw new InvalidOperationException($"The backup agent is not reachable: {FolderVariable} names no folder");
            }

            _folder = folder;
        }

        public void Disconnect()
        {
            _folder = null;
            _subscribed = false;
        }

        private string PathOf(params string[] parts) =>
            Path.Combine(new[] { _folder ?? throw new InvalidOperationException("Not connected to the backup agent") }.Concat(parts).ToArray());

        private IdentityContract Check(IdentityRequest request)
        {
            var token = request.Identity?.Token;
            if (token == null || !File.Exists(PathOf("sessions", token)))
            {
                throw new UnauthorizedAccessException("Not signed in");
            }

            return request.Identity;
        }

        public SignInResponse SignIn(SignInRequest request)
        {
            var account = File.ReadAllLines(PathOf("account"));
            if (account.Length < 2 || request.Credentials?.Login != account[0] || request.Credentials.Password != account[1])
            {
                throw new UnauthorizedAccessException("Invalid login or password");
            }

            var identity = new IdentityContract { Login = account[0], Token = Guid.NewGuid().ToString("N") };
            Directory.CreateDirectory(PathOf("sessions"));
            File.WriteAllText(PathOf("sessions", identity.Token), identity.Login);
            return new SignInResponse { Identity = identity };
        }

        public void SignOut(SignOutRequest request) => File.Delete(PathOf("sessions", Check(request).Token));

        public void SubscribeCallback(SubscribeCallbackRequest request)
        {
            Check(request);
            _subscribed = true;
        }

        public void SetInternetSettings(SetInternetSettingsRequest request)
        {
            Check(request);
            var settings = request.InternetSettings;
            File.WriteAllLines(PathOf("internet-settings"), new[]
            {
                "ProxyEnable=" + settings.ProxyEnable, "Address=" + settings.Address, "Port=" + settings.Port,
                "User=" + settings.User, "Password=" + settings.Password,
            });
        }

        public void PauseOnlineBackup(PauseOnlineBackupRequest request) => Control(request, "pause");

        public void ResumeOnlineBackup(ResumeOnlineBackupRequest request) => Control(request, "resume");

        public void CancelOnlineBackup(CancelOnlineBackupRequest request) => Control(request, "cancel");

        /// <summary>
        /// Asks the backup that runs, in this process or another, to pause, resume or cancel.
        /// </summary>
        private void Control(IdentityRequest request, string command)
        {
            Check(request);
            if (!File.Exists(PathOf("running")))
            {
                throw new InvalidOperationException("No online backup is running");
            }

            File.WriteAllText(PathOf("control"), command);
        }

        public OnlineBackupAggregatedListener ListenOnlineBackupJob(Action<OnlineBackupJobSessionContract> onStarted, Action<OnlineBackupJobSessionContract> onProgress, Action<OnlineBackupJobSessionContract> onError, Action<OnlineBackupJobSessionContract> onCompleted) =>
            Listen(dispose => new OnlineBackupAggregatedListener(onStarted, onProgress, onError, onCompleted, dispose));

        public RefreshRecoveryAggregatedListener ListenRefreshRecoveryInfoJob(Action<RefreshRecoveryInfoJobSessionContract> onStarted, Action<RefreshRecoveryInfoJobSessionContract> onProgress, Action<RefreshRecoveryInfoJobSessionContract> onError, Action<RefreshRecoveryInfoJobSessionContract> onCompleted) =>
            Listen(dispose => new RefreshRecoveryAggregatedListener(onStarted, onProgress, onError, onCompleted, dispose));

        public RecoveryAggregatedListener ListenRecoveryJob(Action<RecoveryJobSessionContract> onStarted, Action<RecoveryJobSessionContract> onProgress, Action<RecoveryJobSessionContract> onError, Action<RecoveryJobSessionContract> onCompleted) =>
            Listen(dispose => new RecoveryAggregatedListener(onStarted, onProgress, onError, onCompleted, dispose));

        private T Listen<T>(Func<Action, T> create)
        {
            T listener = default;
            listener = create(() => { lock (_listeners) _listeners.Remove(listener); });
            lock (_listeners) _listeners.Add(listener);
            return listener;
        }

        private void Raise<TSession>(JobEvent kind, TSession session) where TSession : JobSessionContract
        {
            if (!_subscribed)
            {
                return;
            }

            List<JobListener<TSession>> listeners;
            lock (_listeners) listeners = _listeners.OfType<JobListener<TSession>>().ToList();
            listeners.ForEach(l => l.Raise(kind, session));
        }

        /// <summary>
        /// Runs the job's work on its own thread, between its started and completed events.
        /// </summary>
        private TSession StartJob<TSession>(IdentityRequest request, TSession session, Action work) where TSession : JobSessionContract
        {
            session.AccountLogin = Check(request).Login;
            session.JobId = Guid.NewGuid();
            session.StartedUtc = DateTime.UtcNow;
            new Thread(() =>
            {
                Raise(JobEvent.Started, session);
                try
                {
                    work();
                }
                catch (Exception e)
                {
                    session.ErrorMessage = e.Message;
                    session.SetFailed();
                    Raise(JobEvent.Error, session);
                }

                session.CompletedUtc = DateTime.UtcNow;
                Raise(JobEvent.Completed, session);
            }).Start();
            return session;
        }

        private string StoragePath(string file) => PathOf("storage", file.Replace(":", "").TrimStart('/', '\\'));

        public OnlineBackupJobSessionContract RunOnlineBackupJob(RunOnlineBackupJobRequest request)
        {
            var session = new OnlineBackupJobSessionContract { Progress = new OnlineBackupProgressContract() };
            var setFile = PathOf("backupset");
            var delayFile = PathOf("upload-delay-ms");
            var delay = File.Exists(delayFile) ? int.Parse(File.ReadAllText(delayFile).Trim()) : 0;
            return StartJob(request, session, () => BackUp(session, File.ReadAllLines(setFile), delay));
        }

        /// <summary>
        /// Stores each file of the set that is new or changed since the last backup.
        /// </summary>
        private void BackUp(OnlineBackupJobSessionContract session, string[] backupSet, int delay)
        {
            var progress = session.Progress;
            var files = backupSet.Where(p => p.Trim() != "")
                .SelectMany(p => Directory.Exists(p) ? Directory.EnumerateFiles(p, "*", SearchOption.AllDirectories) : new[] { p })
                .Select(f => new FileInfo(f)).ToList();
            files.ForEach(f => progress.BackupSet.Add(f.Exists ? f.Length : 0));
            File.Delete(PathOf("control"));
            File.WriteAllText(PathOf("running"), session.JobId.ToString());
            try
            {
                foreach (var file in files)
                {
                    if (!Proceed(session))
                    {
                        return;
                    }

                    var size = file.Exists ? file.Length : 0;
                    try
                    {
                        var stored = StoragePath(file.FullName);
                        if (File.Exists(stored) && File.ReadAllBytes(stored).SequenceEqual(File.ReadAllBytes(file.FullName)))
                        {
                            progress.Unchanged.Add(size);
                        }
                        else
                        {
                            if (File.Exists(stored))
                            {
                                progress.Modified.Add(size);
                            }

                            Directory.CreateDirectory(Path.GetDirectoryName(stored));
                            File.Copy(file.FullName, stored, true);
                            progress.Uploaded.Add(size);
                        }
                    }
                    catch (Exception)
                    {
                        progress.Failed.Add(size);
                    }

                    progress.Total.Add(size);
                    session.ProgressPercentage = (int)(progress.Total.Count * 100 / progress.BackupSet.Count);
                    Thread.Sleep(delay);
                    Raise(JobEvent.Progress, session);
                }

                session.BackupState = BackupStatesContract.Completed;
                session.ProgressPercentage = 100;
            }
            finally
            {
                File.Delete(PathOf("running"));
                File.Delete(PathOf("control"));
            }
        }

        /// <summary>
        /// Waits while the backup is paused; false when it was cancelled.
        /// </summary>
        private bool Proceed(OnlineBackupJobSessionContract session)
        {
            while (true)
            {
                var command = File.Exists(PathOf("control")) ? File.ReadAllText(PathOf("control")) : "";
                var state = command == "cancel" ? BackupStatesContract.Cancelled
                    : command == "pause" ? BackupStatesContract.Paused : BackupStatesContract.Running;
                if (state != session.BackupState)
                {
                    session.BackupState = state;
                    Raise(JobEvent.Progress, session);
                }

                if (state != BackupStatesContract.Paused)
                {
                    return state == BackupStatesContract.Running;
                }

                Thread.Sleep(100);
            }
        }

        private IEnumerable<string> StoredFiles()
        {
            var storage = PathOf("storage");
            return Directory.Exists(storage) ? Directory.EnumerateFiles(storage, "*", SearchOption.AllDirectories) : Enumerable.Empty<string>();
        }

        public RefreshRecoveryInfoJobSessionContract RunRefreshRecoveryInfoJob(RunRefreshRecoveryInfoJobRequest request)
        {
            var session = new RefreshRecoveryInfoJobSessionContract();
            return StartJob(request, session, () =>
            {
                session.RefreshedCount = StoredFiles().Count();
                session.State = JobStatesContract.Completed;
                session.ProgressPercentage = 100;
            });
        }

        public GetRecoveryItemsResponse GetRecoveryItems(GetRecoveryItemsRequest request)
        {
            Check(request);
            var storage = PathOf("storage");
            return new GetRecoveryItemsResponse
            {
                Items = StoredFiles().Select(f => new RecoveryItemContract
                {
                    Path = Path.DirectorySeparatorChar + f.Substring(storage.Length).TrimStart(Path.DirectorySeparatorChar),
                    SizeBytes = new FileInfo(f).Length,
                }).ToArray(),
            };
        }

        public RecoveryJobSessionContract RunRecoveryJob(RunRecoveryJobRequest request)
        {
            var session = new RecoveryJobSessionContract { Progress = new RecoveryProgressContract() };
            return StartJob(request, session, () => Recover(session, request));
        }

        /// <summary>
        /// Copies each item from the storage into the destination, keeping or skipping what is
        /// there as the request says.
        /// </summary>
        private void Recover(RecoveryJobSessionContract session, RunRecoveryJobRequest request)
        {
            var progress = session.Progress;
            foreach (var item in request.Items)
            {
                progress.Total.Add(item.SizeBytes);
            }

            foreach (var item in request.Items)
            {
                progress.InProgress.Count = 1;
                progress.InProgress.SizeBytes = item.SizeBytes;
                Raise(JobEvent.Progress, session);
                try
                {
                    var target = request.IncludePath
                        ? Path.Combine(request.RestoreDestination, item.Path.Replace(":", "").TrimStart('/', '\\'))
                        : Path.Combine(request.RestoreDestination, Path.GetFileName(item.Path));
                    if (!File.Exists(target) || request.ConflictResolution == ConflictResolutionContract.Override)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        File.Copy(StoragePath(item.Path), target, true);
                    }

                    progress.Completed.Add(item.SizeBytes);
                }
                catch (Exception)
                {
                    progress.Failed.Add(item.SizeBytes);
                }

                progress.InProgress.Count = 0;
                progress.InProgress.SizeBytes = 0;
                session.ProgressPercentage = (int)((progress.Completed.Count + progress.Failed.Count) * 100 / progress.Total.Count);
            }

            session.State = JobStatesContract.Completed;
            session.ProgressPercentage = 100;
            Raise(JobEvent.Progress, session);
        }
    }
}
