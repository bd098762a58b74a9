/*
 * Runs an online backup job through the shared InfrascaleClient and reports its progress as JSON
 * text. Handle subscribes for callbacks and opens a job listener wired to OnStarted, OnProgress
 * and OnCompleted. It then starts the job, narrows the listener to the returned job id and blocks
 * until the job completes. Each callback turns the session contract into text with SerializeEvent
 * and passes it to WriteEvent, which hands it to the DataManager given by the caller. The task id,
 * the scheduled flag and this process's id are fixed at construction and go into every event.
 */
using SOS.SDK.Contracts.DataContracts.Enums;
using System;
using System.Security.Principal;
using System.Web;

namespace SellaTro
{
    internal class CommandHandlerBackupNow : CommandHandler
    {
        private DataManager _dataManager;
        private string _taskId;
        private bool _scheduled;
        private int _processId;

        public CommandHandlerBackupNow(DataManager dataManager, string taskId, bool scheduled)
        {
            _dataManager = dataManager;
            // A null task id becomes an empty string, so the taskId field is written as a quoted
            // value in every event.
            _taskId = taskId ?? "";
            _scheduled = scheduled;
            _processId = System.Diagnostics.Process.GetCurrentProcess().Id;
        }

        public override Error Handle()
        {
            try
            {
                InfrascaleClient.Get().SubscribeCallback(new SOS.SDK.Contracts.DataContracts.Requests.SubscribeCallbackRequest
                {
                    Identity = InfrascaleClient.GetIdentity()
                });

                // The listener is created before the job is started, so its callbacks are attached
                // by the time RunOnlineBackupJob returns, and the using block disposes it on both
                // normal and exceptional exit.
                using (var listenerBackup = InfrascaleClient.Get().ListenOnlineBackupJob(OnStarted, OnProgress, null, OnCompleted))
                {
                    String windowsUser;
                    using (var identity = System.Security.Principal.WindowsIdentity.GetCurrent())
                        windowsUser = identity.Name;

                    var req = new SOS.SDK.Contracts.DataContracts.Requests.RunOnlineBackupJobRequest
                    {
                        Identity = InfrascaleClient.GetIdentity(),
                        WindowsUser = windowsUser,
                        CallingProcessName = System.Diagnostics.Process.GetCurrentProcess().ProcessName
                    };

                    var sessionBackup = InfrascaleClient.Get().RunOnlineBackupJob(req);
                    // Restricts the listener to the job just started, and WaitForCompletion then
                    // blocks this thread until the listener reports completion.
                    listenerBackup.FilterJobId = sessionBackup.JobId;
                    listenerBackup.WaitForCompletion();
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is kept, and Main prints it and returns the error's
                // integer code as the exit code.
                return new Error(ErrCode.ErrBackupNow, ex.Message);
            }
            return Error.Ok();
        }

        private void OnStarted(SOS.SDK.Contracts.DataContracts.Jobs.Backup.OnlineBackupJobSessionContract started)
        {
            String json = SerializeEvent(started, false);
            WriteEvent(json);
        }

        private void OnProgress(SOS.SDK.Contracts.DataContracts.Jobs.Backup.OnlineBackupJobSessionContract progress)
        {
            String json = SerializeEvent(progress, false);
            WriteEvent(json);
        }

        private void OnCompleted(SOS.SDK.Contracts.DataContracts.Jobs.Backup.OnlineBackupJobSessionContract completed)
        {
            // Only this callback passes true, which adds the completed timestamps even when the
            // contract carries no CompletedUtc.
            String json = SerializeEvent(completed, true);
            WriteEvent(json);
        }

        private String CountAndSizeToString(SOS.SDK.Contracts.DataContracts.CountAndSizeContract countAndSize)
        {
            return $"{countAndSize.Count} ({countAndSize.SizeBytes} bytes)";
        }

        public void WriteEvent(String jsonString)
        {
            // Events are dropped without notice when no DataManager was supplied or the text is
            // null, but an empty string from SerializeEvent is still passed on.
            if (_dataManager != null)
            {
                if (jsonString != null)
                {
                    _dataManager.WriteDataToSharedMemory(jsonString, 0);
                }
            }
        }

        public String SerializeEvent(SOS.SDK.Contracts.DataContracts.Jobs.Backup.OnlineBackupJobSessionContract progress, bool completed)
        {
            if (progress != null)
            {
                var contract = "{";

                contract += $"\"taskId\":\"{_taskId}\",";
                // The jobState object is left open here so optional fields can be appended;
                // startedUtc and startedLocal hold one instant in round-trip "o" format, once as
                // UTC and once as local time.
                var contractState = $"\"jobState\":{{\"jobId\":\"{(progress.JobId != null ? progress.JobId.ToString() : "")}\",\"sessionState\":\"{((completed && progress.BackupState == BackupStatesContract.Completed) ? "Completed" : progress.BackupState.ToString())}\",\"jobType\":\"Backup\", \"startedUtc\": \"{progress.StartedUtc.Value.ToUniversalTime():o}\",\"startedLocal\": \"{progress.StartedUtc.Value.ToLocalTime():o}\",\"progressPercentage\": {progress.ProgressPercentage.ToString()} ";

                if (completed || progress.CompletedUtc.HasValue)
                {
                    // If completed is true and CompletedUtc is null, the current time is written
                    // instead, in both UTC and local form.
                    contractState += $",\"completedUtc\": \"{(progress.CompletedUtc.HasValue ? progress.CompletedUtc.Value.ToUniversalTime() : DateTime.Now.ToUniversalTime()):o}\"";
                    contractState += $",\"completedLocal\": \"{(progress.CompletedUtc.HasValue ? progress.CompletedUtc.Value.ToLocalTime() : DateTime.Now.ToLocalTime()):o}\"";
                }

                if (progress.ErrorMessage != null)
                {
                    // JavaScriptStringEncode escapes quotes, backslashes and control characters so
                    // the message cannot end the surrounding string literal early.
                    contractState += $",\"errorMessage\":\"{HttpUtility.JavaScriptStringEncode(progress.ErrorMessage)}\"";
                }

                // A comma precedes the progress block; with no Progress the data object is closed
                // here instead.
                contractState += progress.Progress != null ? "}," : "}}";

                contract += contractState;

                var contractProgress = "";
                if (progress.Progress != null)
                {
                    // Six count and sizeBytes pairs; the last two closing braces end jobProgress
                    // and then the data object that contract opened.
                    contractProgress = $"\"jobProgress\":{{\"failedFiles\":{{\"count\":{progress.Progress.Failed.Count},\"sizeBytes\":{progress.Progress.Failed.SizeBytes} }}, \"uploadedFiles\": {{\"count\": {progress.Progress.Uploaded.Count},\"sizeBytes\": {progress.Progress.Uploaded.SizeBytes} }},\"unchangedFiles\": {{\"count\": {progress.Progress.Unchanged.Count},\"sizeBytes\": {progress.Progress.Unchanged.SizeBytes} }},\"totalFiles\": {{\"count\": {progress.Progress.Total.Count},\"sizeBytes\": {progress.Progress.Total.SizeBytes} }},\"backupSetFiles\": {{\"count\": {progress.Progress.BackupSet.Count},\"sizeBytes\": {progress.Progress.BackupSet.SizeBytes} }},\"modifiedFiles\": {{\"count\": {progress.Progress.Modified.Count},\"sizeBytes\": {progress.Progress.Modified.SizeBytes} }} }} }}";
                }
                // With Progress null, contractProgress is empty, so the result reads
                // {"backupEventType": 0, ..., "data": {"taskId":"t","jobState":{...}} }.
                contract = $"{{\"backupEventType\": 0, \"processId\": {_processId}, \"backupType\": 0, \"scheduled\": {(_scheduled ? "1" : "0")}, \"data\": {contract} {contractProgress} }}";

                return contract;
            }
            return "";
        }
    }
}
