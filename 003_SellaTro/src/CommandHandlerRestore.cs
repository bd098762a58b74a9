/*
 * Restores all recoverable items into a chosen directory and streams the job's events as JSON into
 * shared memory. Handle first runs a refresh job, then fetches the recovery item list, subscribes
 * for callbacks and starts one recovery job, waiting on its listener. Each started, progress and
 * completed callback is turned into a JSON string by SerializeEvent and written through the
 * DataManager at offset 0, so each event replaces the one before it. Exceptions from Handle's own
 * steps are returned as an ErrRecovery error.
 */
using System;
using SOS.SDK;
using SOS.SDK.Contracts;
using SOS.SDK.Contracts.DataContracts;
using SOS.SDK.Contracts.DataContracts.Jobs.Recovery;
using SOS.SDK.Contracts.DataContracts.Jobs;
using SOS.SDK.Contracts.DataContracts.Requests;
using SOS.SDK.Contracts.DataContracts.Responses;
using SOS.SDK.Contracts.DataContracts.Enums;
using SOS.SDK.Tools.Listeners.AggregatedListeners;
using SOS.SDK.Tools.Listeners;
using System.Diagnostics;
using System.Web;

namespace SellaTro
{
    class CommandHandlerRestore : CommandHandler
    {
        /// <summary>
        /// May be null: events are still serialized, but WriteEvent drops them.
        /// </summary>
        private DataManager _dataManager;
        private string _taskId;
        private int _processId;
        private string _recoveryDir;
        private ConflictResolutionContract _conflictResolution;

        public CommandHandlerRestore(DataManager dataManager, string taskId, string recoveryDir, ConflictResolutionContract conflictResolution)
        {
            _dataManager = dataManager;
            // A null task id becomes an empty string, so the JSON carries "taskId":"".
            _taskId = taskId ?? "";
            // Captured once in the constructor; every serialized event repeats this id in its
            // processId field.
            _processId = Process.GetCurrentProcess().Id;
            _recoveryDir = recoveryDir;
            _conflictResolution = conflictResolution;
        }

        // refreshing the recovery info
        private Error RefreshRecoveryInfo()
        {
            try
            {
                IInfrascaleClient client = InfrascaleClient.Get();
                var subscribeCallback = new SubscribeCallbackRequest
                {
                    Identity = InfrascaleClient.GetIdentity(),
                };
                // The callback subscription comes before the listener is created and the job is
                // started, the same order Handle uses for the recovery job.
                client.SubscribeCallback(subscribeCallback);

                // subscribe like recovery
                using (RefreshRecoveryAggregatedListener refreshRecoveryInfoListener = InfrascaleClient.Get().ListenRefreshRecoveryInfoJob(OnRefreshStarted, null, null, OnRefreshCompleted))
                {
                    var request = new RunRefreshRecoveryInfoJobRequest
                    {
                        Identity = InfrascaleClient.GetIdentity(),
                    };
                    var session = InfrascaleClient.Get().RunRefreshRecoveryInfoJob(request);
                    // The listener is narrowed to the job id that the run call returns, and only
                    // then is WaitForCompletion called; the listener is disposed when the using
                    // block ends.
                    refreshRecoveryInfoListener.FilterJobId = session.JobId;
                    refreshRecoveryInfoListener.WaitForCompletion();
                }
            }
            catch (Exception e)
            {
                // Refresh failures are returned from this method as ErrRefresh instead of being
                // thrown to Handle.
                return new Error(ErrCode.ErrRefresh, e.Message);
            }

            return Error.Ok();
        }
        
        void OnRefreshStarted(RefreshRecoveryInfoJobSessionContract started)
        {
            Console.WriteLine("Refresh - Recovery Job {0} is Started", started.JobId);
        }
        void OnRefreshCompleted(RefreshRecoveryInfoJobSessionContract completed)
        {
            // A missing error message is printed as the text null.
            Console.WriteLine("Refresh - OnCompleted: {0}, account: {1}, refreshed: {2}, error message: {3}", completed.JobId, completed.AccountLogin, completed.RefreshedCount, completed.ErrorMessage != null ? completed.ErrorMessage : "null");
            Console.WriteLine("\tRefresh of {0} file(s) is completed.", completed.RefreshedCount);
        }

        // getting recovery items and calling recovery with JobId subscription
        public override Error Handle()
        {
            try
            {
                // The refresh runs before the recovery item list is fetched.
                RefreshRecoveryInfo();

                GetRecoveryItemsRequest getItemsRequest = new GetRecoveryItemsRequest
                {
                    Identity = InfrascaleClient.GetIdentity(),
                };

                GetRecoveryItemsResponse getItemsResponse = InfrascaleClient.Get().GetRecoveryItems(getItemsRequest);
                Console.WriteLine("GetRecoveryItems returned {0} file(s).", getItemsResponse.Items.Length);

                IInfrascaleClient client = InfrascaleClient.Get();
                var subscribeCallback = new SubscribeCallbackRequest
                {
                    Identity = InfrascaleClient.GetIdentity(),
                };
                client.SubscribeCallback(subscribeCallback);

                using (RecoveryAggregatedListener recoveryListener = InfrascaleClient.Get().ListenRecoveryJob(OnStarted, OnProgress, null, OnCompleted))
                {
                    // Every item returned by GetRecoveryItems goes into one job, restored under
                    // _recoveryDir with the conflict resolution given to the constructor.
                    RunRecoveryJobRequest request = new RunRecoveryJobRequest
                    {
                        Identity = InfrascaleClient.GetIdentity(),
                        Items = getItemsResponse.Items,
                        RestoreDestination = _recoveryDir,
                        ConflictResolution = _conflictResolution,
                        IncludePath = true,
                    };
                    
                    RecoveryJobSessionContract session = InfrascaleClient.Get().RunRecoveryJob(request);

                    // As in the refresh, the job id is known only after RunRecoveryJob returns, so
                    // the filter is set here, before waiting.
                    recoveryListener.FilterJobId = session.JobId;
                    recoveryListener.WaitForCompletion();
                }
            }
            catch (Exception e)
            {
                return new Error(ErrCode.ErrRecovery, e.Message);
            }

            return Error.Ok();
        }

        void OnStarted(RecoveryJobSessionContract started)
        {
            Console.WriteLine("Restore - Restore Job {0} is Started, destdir: {1}, conflict resolution: {2}", started.JobId, _recoveryDir, _conflictResolution.ToString());
            // Started and progress events pass completed=false, so their sessionState is the
            // contract's own State.
            string jsonString = SerializeEvent(started, false);

            // Write event to shared memory
            WriteEvent(jsonString);
        }

        void OnProgress(RecoveryJobSessionContract progress)
        {
            string jsonString = SerializeEvent(progress, false);

            // Write event to shared memory
            WriteEvent(jsonString);
        }

        /// <summary>
        /// Passes completed=true, so sessionState is written as Completed and completion times are
        /// always present, whatever State and CompletedUtc hold.
        /// </summary>
        void OnCompleted(RecoveryJobSessionContract completed)
        {
            Console.WriteLine("Restore - OnCompleted: {0}, account: {1}, error message: {2}", completed.JobId, completed.AccountLogin, completed.ErrorMessage != null ? completed.ErrorMessage : "null");
            // A job that ends without progress data reports 0 files.
            Console.WriteLine("\tRestore of {0} file(s) is completed.", completed.Progress?.Total.Count ?? 0);

            // Convert to json string
            string jsonString = SerializeEvent(completed, true);

            // Write event to shared memory
            WriteEvent(jsonString);
        }

        string CountAndSizeToString(CountAndSizeContract countAndSize)
        {
            // For example, count 3 with 2048 bytes gives "3 (2048 bytes)".
            return string.Format("{0} ({1} bytes)", countAndSize.Count, countAndSize.SizeBytes);
        }

        /// <summary>
        /// Always writes at position 0, so each event overwrites the last; DataManager writes two
        /// 4-byte integers and then the length-prefixed string, which its reader reads from byte 8.
        /// </summary>
        public void WriteEvent(string jsonString)
        {
            // A null string is dropped, but the empty string SerializeEvent returns for a null
            // session is still written.
            if (_dataManager == null || jsonString == null)
            {
                return;
            }

            // Write data
            _dataManager.WriteDataToSharedMemory(jsonString, 0);
        }

        /// <summary>
        /// Builds the event by string formatting rather than a serializer; the error message is
        /// escaped as a JSON string.
        /// </summary>
        public string SerializeEvent(RecoveryJobSessionContract progress, bool completed)
        {
            // A null session yields an empty string instead of JSON.
            if(progress == null)
            {
                return "";
            }
            
            // restore job state
            string jobStateString = String.Format(@"{{""taskId"":""{0}"",""jobState"":{{""jobId"":""{1}"",""sessionState"":""{2}"",""jobType"":""Restore"", ""startedUtc"": ""{3:o}"",""startedLocal"": ""{4:o}"",""progressPercentage"": {5} ",
                _taskId, 
                progress.JobId != null ? progress.JobId.ToString() : "", 
                completed ? "Completed" : progress.State.ToString(), 
                progress.StartedUtc.Value.ToUniversalTime(),
                progress.StartedUtc.Value.ToLocalTime(),
                progress.ProgressPercentage.ToString()
                );

            // Completion times are added for completed events or whenever CompletedUtc is set; for
            // a completed event without CompletedUtc the current time is used, written in the
            // round-trip "o" format like the start times.
            if(completed || progress.CompletedUtc.HasValue)
            {
                jobStateString += string.Format(@",""completedUtc"": ""{0:o}""", progress.CompletedUtc.HasValue ? progress.CompletedUtc.Value.ToUniversalTime() : DateTime.Now.ToUniversalTime());
                jobStateString += string.Format(@",""completedLocal"": ""{0:o}""", progress.CompletedUtc.HasValue ? progress.CompletedUtc.Value.ToLocalTime() : DateTime.Now.ToLocalTime());
            }
            
            if (progress.ErrorMessage != null)
            {
                // JavaScriptStringEncode escapes quotes, backslashes and control characters, so
                // the message cannot end the JSON string early.
                jobStateString += String.Format(@",""errorMessage"":""{0}""", HttpUtility.JavaScriptStringEncode(progress.ErrorMessage));
            }

            // The opening format leaves two objects open, the data object and jobState; this brace
            // closes jobState only.
            jobStateString += @"}";

            // restore job progress
            string jobProgressString = "";
            if (progress.Progress != null)
            {
                // The format ends with three closing braces: completedFiles, jobProgress, and the
                // data object still open from the job state.
                jobProgressString = string.Format(@"""jobProgress"":{{""failedFiles"":{{""count"":{0},""sizeBytes"":{1} }}, ""totalFiles"": {{""count"": {2},""sizeBytes"": {3} }},""inProgressFiles"": {{""count"": {4},""sizeBytes"": {5} }},""completedFiles"": {{""count"": {6},""sizeBytes"": {7} }} }} }}",
                    progress.Progress.Failed.Count, progress.Progress.Failed.SizeBytes,
                    progress.Progress.Total.Count, progress.Progress.Total.SizeBytes,
                    progress.Progress.InProgress.Count, progress.Progress.InProgress.SizeBytes,
                    progress.Progress.Completed.Count, progress.Progress.Completed.SizeBytes);
            }
            else
            {
                // Without progress the data object is closed here instead, so both branches close
                // it once before the final wrapper brace, e.g. {"backupEventType": 1, "processId":
                // 42, "data": {"taskId":"","jobState":{...}} }.
                jobStateString += "}";
            }


            // result json string
            return string.Format(@"{{""backupEventType"": 1, ""processId"": {0}, ""data"": {1}" +
                (string.IsNullOrEmpty(jobProgressString) ? "" : " ,{2}") +
                " }}",
                _processId, jobStateString, jobProgressString);
        }
    }
}
