using System;
using System.Threading;
using System.Windows.Forms;

namespace agentui
{
    static class Program
    {
        /// <summary>
        /// Every position is tested, not only even ones, and the first match wins. The loop stops
        /// one short of the end because a flag in last place has no value after it, so a lone
        /// [-dialog] returns the default.
        /// </summary>
        private static string GetOption(string[] options, string option, string defaultValue)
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

        /// <summary>
        /// Uses the same scan as the string overload. A value that is not an integer makes
        /// int.Parse throw, and Main does not catch it.
        /// </summary>
        private static int GetOption(string[] options, string option, int defaultValue)
        {
            for (int i = 0; i < options.Length - 1; ++i)
            {
                if (options[i] == option)
                {
                    return int.Parse(options[i + 1]);
                }
            }

            return defaultValue;
        }

        /// <summary>
        /// Picks the registry key by a case-insensitive path match; velraren is tested first, so it
        /// wins if both names appear.
        /// </summary>
        private static void InitCulture()
        {
            // select product based on the executable path
            string modulePath = Application.ExecutablePath;
            string languageRegistryPath = "";

            // select agent language from registry
            if (modulePath.ToLower().Contains("velraren"))
            {
                languageRegistryPath = "SOFTWARE\\Velraren Software\\Business Agent";
            }
            else if (modulePath.ToLower().Contains("selsarex"))
            {
                languageRegistryPath = "SOFTWARE\\Selsarex\\Business Agent";
            }
            else
            {
                languageRegistryPath = "SOFTWARE\\MIDALIN\\Business Agent";
            }

            int langCode = 0;
            // The key is opened read-only. If the key is missing, langCode stays 0, which matches
            // no case and leaves the culture unchanged.
            var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(languageRegistryPath, false);
            if (key != null)
            {
                // The cast needs a DWORD value; a string or QWORD value cannot be cast to int and
                // throws.
                langCode = (int)key.GetValue("LangCode", 0);
                key.Dispose();
            }

            // get language from langCode based on http://msdn.microsoft.com/en-us/library/39cwe7zf(v=vs.85).aspx
            string cultureName = "";
            // Maps the stored code to a culture name, so 1031 gives de-DE; any unlisted code
            // leaves cultureName empty.
            switch (langCode)
            {
                case 1033:
                    cultureName = "en-US";
                    break;
                case 1040:
                    cultureName = "it-IT";
                    break;
                case 1029:
                    cultureName = "cs-CZ";
                    break;
                case 1049:
                    cultureName = "ru-RU";
                    break;
                case 1031:
                    cultureName = "de-DE";
                    break;
                case 2058:
                    cultureName = "es-MX";
                    break;
                case 1046:
                    cultureName = "pt-BR";
                    break;
                case 1041:
                    cultureName = "ja-JP";
                    break;
                case 1044:
                    cultureName = "nb-NO";
                    break;
                case 1036:
                    cultureName = "fr-FR";
                    break;
                default:
                    break;
            }


            // Both cultures are set because the UI culture chooses resource strings and the other
            // culture drives number and date formatting.
            if (cultureName.Length > 0)
            {
                // set culture
                Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo(cultureName);
                Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo(cultureName);
            }
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static int Main(string[] options)
        {
            // Fewer than two arguments cannot hold even one flag with its value, so no dialog is
            // shown.
            if (options.Length < 2)
            {
                return (int)ErrCode.ErrOk;
            }

            // The culture is set before any form is built, so the forms' localized strings use it.
            InitCulture();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The default is reboot, which falls through to the restart form at the end.
            string dialogType = GetOption(options, "-dialog", "reboot");

            if (dialogType == "dc-notification")
            {
                int timeout = GetOption(options, "-timeout", 20);
                var dcTimeout = new DcNotificationDialog();
                dcTimeout.SetTimeout(timeout);
                Application.Run(dcTimeout);
                return (int)ErrCode.ErrOk;
            }

            if (dialogType == "prc")
            {
                // With a timeout of 0, PrcDialog starts no countdown timer. Its result comes from
                // its own Environment.Exit code, so the return after Run applies only if the form
                // closes some other way.
                int timeout = GetOption(options, "-timeout", 0);
                string message = GetOption(options, "-message", string.Empty);
                string email = GetOption(options, "-email", string.Empty);

                var prc = new PrcDialog();
                prc.SetMessage(message);
                prc.SetTimeout(timeout);
                prc.SetEmail(email);

                Application.Run(prc);
                return (int)ErrCode.ErrOk;
            }

            if (dialogType == "open-backup-ui")
            {
                // No window opens in this mode. The method returns 1 when SetEvent reports
                // failure.
                return Events.SetEvent("Global\\CbEventOpenUI") ? (int)ErrCode.ErrOk : 1;
            }

            if (dialogType == "conflictingapp")
            {
                Application.Run(new ConflictingAppDialog());
                return (int)ErrCode.ErrOk;
            }

            string requestor = GetOption(options, "-requestor", "Administrator");
            int timeoutOption = GetOption(options, "-timeout", 0);
            // These flags are integers, and any nonzero value counts as on.
            bool postponed = GetOption(options, "-postponed", 0) != 0;
            bool postponeEnabled = GetOption(options, "-postpone", 0) != 0;
            bool cancelEnabled = GetOption(options, "-cancel", 0) != 0;
            bool logOff = GetOption(options, "-logoff", 0) != 0;
            // This uses dialogType before the logoff override below. The match here ignores case,
            // while the earlier dialog checks are exact.
            bool hideBtnEnabled = (!postponed && !logOff && dialogType.ToLower() == "servicereboot");

            // Postponed overrides -postpone, so -postpone 1 -postponed 1 ends with postponeEnabled
            // false.
            if (postponed)
            {
                postponeEnabled = false;
            }

            // Logoff replaces the dialog type and clears the timeout, postpone and cancel options,
            // whatever flags were passed.
            if (logOff)
            {
                dialogType = "logoff";
                timeoutOption = 0;
                postponeEnabled = false;
                cancelEnabled = false;
            }

            var form = new restartForm();

            form.SetDialogType(dialogType);
            form.SetRequestor(requestor);
            form.SetTimeout(timeoutOption);
            form.SetPostponed(postponed);
            form.SetPostponeEnabled(postponeEnabled);
            form.SetCancelEnabled(cancelEnabled);
            form.SetHideBtnEnabled(hideBtnEnabled);

            Application.Run(form);
            return (int)ErrCode.ErrOk;
        }
    }
}
