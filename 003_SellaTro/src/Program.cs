/*
 * Runs one command per process. Main reads a line count from standard input and then that many
 * lines as positional parameters: command, login, password, then values that depend on the
 * command. It sets up the DataManager and connects the client, then picks a handler. It always
 * signs in first, then runs the handler, and signs out and disconnects only for a restore that
 * asked for it. The first nonzero error code becomes the exit code, and the DataManager is
 * uninitialized in the finally block whenever a Program instance was created.
 */
using SOS.SDK.Contracts.DataContracts.Enums;
using System;
using System.Collections.ObjectModel;

namespace SellaTro
{
    /// <summary>
    /// Main returns these negative values as process exit codes, and 0 means success.
    /// </summary>
    enum ErrCode
    {
        ErrOk = 0,
        ErrConnect = -1,
        ErrSignIn = -2,
        ErrBackupNow = -3,
        ErrException = -4,
        ErrSetProxy = -5,
        ErrInvalidInput = -6,
        ErrCancelBackup = -7,
        ErrPauseBackup = -8,
        ErrResumeBackup = -9,
        ErrRefresh = -10,
        ErrRecovery = -11
    }

    class Program
    {
        private string _login;
        private string _password;
        private DataManager _dataManager;

        /// <summary>
        /// Indexes 3 to 7 mean different things for different commands: index 4 is the scheduled
        /// flag for backup, the recovery directory for restore and the proxy address for proxy.
        /// </summary>
        private const int COMMAND_PARAM_IDX = 0;
        private const int LOGIN_PARAM_IDX = 1;
        private const int PASSWORD_PARAM_IDX = 2;

        private const int TASK_ID_PARAM_IDX = 3;
        private const int SCHEDULED_PARAM_IDX = 4;

        private const int RECOVERY_DIR_PARAM_IDX = 4;
        private const int OVERRIDE_PARAM_IDX = 5;
        private const int LOGOUT_PARAM_IDX = 6;

        private const int PROXY_ENABLED_PARAM_IDX = 3;
        private const int PROXY_ADDRESS_PARAM_IDX = 4;
        private const int PROXY_PORT_PARAM_IDX = 5;
        private const int PROXY_USER_PARAM_IDX = 6;
        private const int PROXY_PASSWORD_PARAM_IDX = 7;

        private void initialize(String login, String password)
        {
            _login = login;
            _password = password;

            _dataManager = new DataManager(Constants.DataSharedMemoryName, Constants.DataSharedMemorySize, 0);
            _dataManager.Init(Constants.BackupEventName, Constants.SharedMemoryMutexName);

            InfrascaleClient.Get().Connect();
        }

        private void uninitialize()
        {
            _dataManager.Uninitialize();
        }

        private void run()
        {
        }

        private static int HandleError(Error err)
        {
            // A result that is not an error maps to 0; an error prints its message only if the
            // message is non-empty, then returns its integer code.
            if(err.IsErr())
            {
                if(err.GetErrMsg().Length > 0)
                {
                    Console.WriteLine(err.GetErrMsg());
                }
                return err.GetErrCodeIntValue();
            }
            return 0;
        }

        public DataManager GetDataManager()
        {
            return _dataManager;
        }

        public static String ReadConsoleLine()
        {
            String s = Console.ReadLine();
            if (s != null)
                return s;
            else
                return "";
        }

        static int Main(string[] args)
        {
            Program prg = null;
            try
            {   
                int in_size = 0;
                Collection<String> lst = new System.Collections.ObjectModel.Collection<String>();

                // If the first line is not an integer the list stays empty and the indexing below
                // throws, which the outer catch reports as ErrException; lines past the end of
                // input are read as "".
                if (int.TryParse(ReadConsoleLine(), out in_size))
                    for (int idx = 0; idx != in_size; idx++)
                        lst.Add(ReadConsoleLine());

                var command = lst[COMMAND_PARAM_IDX];
                var login = lst[LOGIN_PARAM_IDX];
                var password = lst[PASSWORD_PARAM_IDX];

                bool logout = false;

                // A blank command, login or password is rejected before Program is created, so no
                // cleanup runs on this exit.
                if (command == "" || login == "" || password == "")
                {
                    return (int)ErrCode.ErrInvalidInput;
                }

                CommandHandler handler = null;

                prg = new Program();
                prg.initialize(login, password);

                string taskId;
                bool scheduled;
                string recoveryDir;
                ConflictResolutionContract recoveryOverride;

                switch (command)
                {
                    case "backup":
                    case "BACKUP":
                        taskId = lst[TASK_ID_PARAM_IDX];
                        // Only the exact string "1" marks a run as scheduled, and a list with no
                        // index 4 means not scheduled.
                        scheduled = lst.Count > SCHEDULED_PARAM_IDX? lst[SCHEDULED_PARAM_IDX] == "1": false;
                        handler = new CommandHandlerBackupNow(prg.GetDataManager(), taskId, scheduled);
                        break;
                    case "restore":
                    case "RESTORE":
                        // Restore accepts a missing task id but needs a recovery directory that is
                        // not blank; returning here still runs the finally block because prg
                        // already exists.
                        taskId = lst.Count > TASK_ID_PARAM_IDX? lst[TASK_ID_PARAM_IDX] : "";
                        recoveryDir = lst.Count > RECOVERY_DIR_PARAM_IDX? lst[RECOVERY_DIR_PARAM_IDX] : "";
                        if(string.IsNullOrWhiteSpace(recoveryDir))
                        {
                            return (int)ErrCode.ErrInvalidInput;
                        }
                        // Override is the default when index 5 is absent, and any other value
                        // present there selects Skip, so "override" in lower case gives Skip.
                        recoveryOverride = ConflictResolutionContract.Override;
                        if (lst.Count > OVERRIDE_PARAM_IDX)
                        {
                            if (!lst[OVERRIDE_PARAM_IDX].Equals("OVERRIDE"))
                            {
                                recoveryOverride = ConflictResolutionContract.Skip;
                            }
                        }
                        
                        // Only restore can set logout, and only when index 6 is exactly "LOGOUT".
                        logout = lst.Count > LOGOUT_PARAM_IDX? lst[LOGOUT_PARAM_IDX].Equals("LOGOUT"): false;
                        handler = new CommandHandlerRestore(prg.GetDataManager(), taskId, recoveryDir, recoveryOverride);
                        break;
                    case "pause":
                    case "PAUSE":
                        handler = new CommandHandlerPauseBackup();
                        break;
                    case "resume":
                    case "RESUME":
                        handler = new CommandHandlerResumeBackup();
                        break;
                    case "cancel":
                    case "CANCEL":
                        handler = new CommandHandlerCancelBackup();
                        break;
                    case "proxy":
                    case "PROXY":
                        var proxyEnabled = lst[PROXY_ENABLED_PARAM_IDX];
                        var proxyAddress = lst[PROXY_ADDRESS_PARAM_IDX];
                        var proxyPort = lst[PROXY_PORT_PARAM_IDX];
                        var proxyUser = lst[PROXY_USER_PARAM_IDX];
                        var proxyPassword = lst[PROXY_PASSWORD_PARAM_IDX];

                        // UInt16.Parse throws on a port that is not numeric or is out of range,
                        // such as 70000, and the outer catch turns that into ErrException.
                        handler = new CommandHandlerProxy(proxyEnabled == "1", proxyAddress, UInt16.Parse(proxyPort), proxyUser, proxyPassword);
                        break;
                }

                {
                    // Sign-in runs for every command, including one that matched no case and left
                    // handler null; such a run ends after sign-in and returns 0.
                    var ret = HandleError(new CommandHandlerLogin(login, password).Handle());
                    if (ret != 0)
                    {
                        return ret;
                    }
                }

                if (handler != null)
                {
                    var ret = HandleError(handler.Handle());
                    if (ret != 0)
                    {
                        return ret;
                    }
                }

                // Reached only after sign-in and the handler have both succeeded, and sign-out
                // uses the identity stored by the login handler.
                if(logout)
                {
                    Console.WriteLine("LOGOUT {0}", login);
                    InfrascaleClient.Get().SignOut(new SOS.SDK.Contracts.DataContracts.Requests.SignOutRequest
                    {
                        Identity = InfrascaleClient.GetIdentity(),
                    });

                    InfrascaleClient.Get().Disconnect();
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
                // Any exception from parsing, initialization, sign-in or the handlers ends here
                // with its message printed.
                return new Error(ErrCode.ErrException).GetErrCodeIntValue();
            }
            finally
            {
                if(prg != null)
                {
                    prg.uninitialize();
                }
            }

            return 0;
        }
    }
}
