using System;
using System.Windows.Forms;
using System.Security.Principal;

namespace agentui
{
    static class Program
    {
        /// <summary>
        /// Value after the first match. A flag given last has no value and gets the default.
        /// </summary>
        static string GetOption(string[] options, string option, string defaultValue)
        {
            for (int i = 0; i < options.Length - 1; ++i)
            {
                if (options[i] == option)
                {
                    return options[i + 1];
                }
            }
            return defaultValue;
        }

        static int GetOption(string[] options, string option, int defaultValue)
        {
            for (int i = 0; i < options.Length - 1; ++i)
            {
                if (options[i] == option)
                {
                    // Non-numeric input throws FormatException here, uncaught, ending the process.
                    return Int32.Parse(options[i + 1]);
                }
            }
            return defaultValue;
        }

        [STAThread]
        static int Main(string[] options)
        {
            // Fewer than two arguments cannot form an option and value, so it exits without UI.
            if (2 > options.Length)
            {
                return 0;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string type = GetOption(options, "-dialog", "reboot");

            if (type == "dc-notification")
            {
                int timeout = GetOption(options, "-timeout", 20);
                DcNotificationDialog dialog = new DcNotificationDialog();

                dialog.SetTimeout(timeout);

                Application.Run(dialog);
                return 0;
            }
            else if (type == "prc")
            {
                // Default 0 makes PrcDialog exit with Timeout at load.
                int timeout = GetOption(options, "-timeout", 0);
                string message = GetOption(options, "-message", string.Empty);
                string email = GetOption(options, "-email", string.Empty);
                PrcDialog dialog = new PrcDialog();

                dialog.SetMessage(message);
                dialog.SetTimeout(timeout);
                dialog.SetEmail(email);

                // PrcDialog exits with its own code; 0 is returned only if the form closes
                // otherwise.
                Application.Run(dialog);
                return 0;
            }
            else if (type == "open-backup-ui")
            {
                return Events.SetEvent("Global\\CbEventOpenUI") ? 0 : 1;
            }

            string requestor = GetOption(options, "-requestor", "Administrator");
            int timeoutInSes = GetOption(options, "-timeout", 0);
            bool postponed = 0 != GetOption(options, "-postponed", 0);
            bool postponeEnabled = 0 != GetOption(options, "-postpone", 0);
            bool cancelEnabled = 0 != GetOption(options, "-cancel", 0);
            bool logOff = 0 != GetOption(options, "-logoff", 0);
            // Case-insensitive only here; the other dialog types need an exact match.
            bool hideButton = !postponed && !logOff && type.ToLower() == "servicereboot";

            if (postponed)
            {
                postponeEnabled = false;
            }

            // Log-off overrides the type, zeroes the timeout and disables postpone and cancel,
            // whatever the other flags said.
            if (logOff)
            {
                type = "logoff";
                timeoutInSes = 0;
                postponeEnabled = false;
                cancelEnabled = false;
            }

            restartForm restartDialog = new restartForm();

            restartDialog.SetDialogType(type);
            restartDialog.SetRequestor(requestor);
            restartDialog.SetTimeout(timeoutInSes);
            restartDialog.SetPostponed(postponed);
            restartDialog.SetPostponeEnabled(postponeEnabled);
            restartDialog.SetCancelEnabled(cancelEnabled);
            restartDialog.SetHideBtnEnabled(hideButton);

            Application.Run(restartDialog);
            return 0;
        }
    }
}
