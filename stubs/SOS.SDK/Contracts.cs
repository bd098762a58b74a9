// Stand-in for the backup agent's client SDK: the contracts, requests and responses that
// SellaTro uses, with only the members it sets or reads.
using System;
using SOS.SDK.Contracts.DataContracts;
using SOS.SDK.Contracts.DataContracts.Enums;
using SOS.SDK.Contracts.DataContracts.Jobs.Recovery;

namespace SOS.SDK.Contracts.DataContracts.Enums
{
    public enum ConflictResolutionContract { Override, Skip }

    public enum BackupStatesContract { Running, Paused, Completed, Cancelled, Failed }

    public enum JobStatesContract { Running, Completed, Failed }
}

namespace SOS.SDK.Contracts.DataContracts
{
    public class CredentialsContract
    {
        public string Login { get; set; }
        public string Password { get; set; }
    }

    public class IdentityContract
    {
        public string Login { get; set; }
        public string Token { get; set; }
    }

    public class InternetSettingsContract
    {
        public bool ProxyEnable { get; set; }
        public string Address { get; set; }
        public ushort Port { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
    }

    public class CountAndSizeContract
    {
        public long Count { get; set; }
        public long SizeBytes { get; set; }

        internal void Add(long sizeBytes)
        {
            Count++;
            SizeBytes += sizeBytes;
        }
    }
}

namespace SOS.SDK.Contracts.DataContracts.Jobs
{
    public abstract class JobSessionContract
    {
        public Guid? JobId { get; set; }
        public string AccountLogin { get; set; }
        public DateTime? StartedUtc { get; set; }
        public DateTime? CompletedUtc { get; set; }
        public int ProgressPercentage { get; set; }
        public string ErrorMessage { get; set; }

        internal abstract void SetFailed();

        internal abstract bool IsFailed { get; }
    }
}

namespace SOS.SDK.Contracts.DataContracts.Jobs.Backup
{
    public class OnlineBackupProgressContract
    {
        public CountAndSizeContract Failed { get; } = new CountAndSizeContract();
        public CountAndSizeContract Uploaded { get; } = new CountAndSizeContract();
        public CountAndSizeContract Unchanged { get; } = new CountAndSizeContract();
        public CountAndSizeContract Total { get; } = new CountAndSizeContract();
        public CountAndSizeContract BackupSet { get; } = new CountAndSizeContract();
        public CountAndSizeContract Modified { get; } = new CountAndSizeContract();
    }

    public class OnlineBackupJobSessionContract : Jobs.JobSessionContract
    {
        public BackupStatesContract BackupState { get; set; }
        public OnlineBackupProgressContract Progress { get; set; }

        internal override void SetFailed() => BackupState = BackupStatesContract.Failed;

        internal override bool IsFailed => BackupState == BackupStatesContract.Failed;
    }
}

namespace SOS.SDK.Contracts.DataContracts.Jobs.Recovery
{
    public class RecoveryItemContract
    {
        /// <summary>
        /// The path the file was backed up from.
        /// </summary>
        public string Path { get; set; }
        public long SizeBytes { get; set; }
    }

    public class RecoveryProgressContract
    {
        public CountAndSizeContract Failed { get; } = new CountAndSizeContract();
        public CountAndSizeContract Total { get; } = new CountAndSizeContract();
        public CountAndSizeContract InProgress { get; } = new CountAndSizeContract();
        public CountAndSizeContract Completed { get; } = new CountAndSizeContract();
    }

    public class RecoveryJobSessionContract : Jobs.JobSessionContract
    {
        public JobStatesContract State { get; set; }
        public RecoveryProgressContract Progress { get; set; }

        internal override void SetFailed() => State = JobStatesContract.Failed;

        internal override bool IsFailed => State == JobStatesContract.Failed;
    }

    public class RefreshRecoveryInfoJobSessionContract : Jobs.JobSessionContract
    {
        public JobStatesContract State { get; set; }
        public long RefreshedCount { get; set; }

        internal override void SetFailed() => State = JobStatesContract.Failed;

        internal override bool IsFailed => State == JobStatesContract.Failed;
    }
}

namespace SOS.SDK.Contracts.DataContracts.Requests
{
    public abstract class IdentityRequest
    {
        public IdentityContract Identity { get; set; }
    }

    public class SignInRequest
    {
        public CredentialsContract Credentials { get; set; }
    }

    public class SignOutRequest : IdentityRequest { }

    public class SubscribeCallbackRequest : IdentityRequest { }

    public class SetInternetSettingsRequest : IdentityRequest
    {
        public InternetSettingsContract InternetSettings { get; set; }
    }

    public class RunOnlineBackupJobRequest : IdentityRequest
    {
        public string WindowsUser { get; set; }
        public string CallingProcessName { get; set; }
    }

    public class PauseOnlineBackupRequest : IdentityRequest { }

    public class ResumeOnlineBackupRequest : IdentityRequest { }

    public class CancelOnlineBackupRequest : IdentityRequest { }

    public class RunRefreshRecoveryInfoJobRequest : IdentityRequest { }

    public class GetRecoveryItemsRequest : IdentityRequest { }

    public class RunRecoveryJobRequest : IdentityRequest
    {
        public RecoveryItemContract[] Items { get; set; }
        public string RestoreDestination { get; set; }
        public ConflictResolutionContract ConflictResolution { get; set; }
        public bool IncludePath { get; set; }
    }
}

namespace SOS.SDK.Contracts.DataContracts.Responses
{
    public class SignInResponse
    {
        public IdentityContract Identity { get; set; }
    }

    public class GetRecoveryItemsResponse
    {
        public RecoveryItemContract[] Items { get; set; }
    }
}
