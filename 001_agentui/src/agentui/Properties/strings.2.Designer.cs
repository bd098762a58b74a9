namespace agentui.Properties {
    /// <summary>
    ///   Trida resources - pro hledani lokalizovanych retezcu atp.
    /// </summary>
    // Tato trida byla automaticky generovana pomoci nastroje StronglyTypedResourceBuilder,
    // ktery generuje trdu pomoci nastroje, jako je ResGen nebo Visual Studio.
    // Pro pridani nebo odstraneni clena upravte soubor .ResX a pote znovu spustte nastroj ResGen
    // s moznosti /str nebo znovu sestavte projekt VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal strings() {
        }
        
        /// <summary>
        ///   Vrati tridu ResourceManager pouzitou touto tridou.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("agentui.Properties.strings", typeof(strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Přepíše vlastnost CurrentUICulture aktuálního vlákna pro všechna
        ///   vyhledání prostředků pomocí této třídy prostředků silného typu.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Allow.
        /// </summary>
        internal static string Allow {
            get {
                return ResourceManager.GetString("Allow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný velraren! Business.
        /// </summary>
        internal static string VelrarenBusiness {
            get {
                return ResourceManager.GetString("VelrarenBusiness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný MIDALIN Business.
        /// </summary>
        internal static string MIDALINBusiness {
            get {
                return ResourceManager.GetString("MIDALINBusiness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Close.
        /// </summary>
        internal static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Device blocked.
        /// </summary>
        internal static string DeviceBlocked {
            get {
                return ResourceManager.GetString("DeviceBlocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Connection request from {0} was blocked. To allow device take a connection request from {0}, cancel this popup and contact your admin..
        /// </summary>
        internal static string DeviceBlockedDescription {
            get {
                return ResourceManager.GetString("DeviceBlockedDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Selsarex Business.
        /// </summary>
        internal static string SelsarexBusiness {
            get {
                return ResourceManager.GetString("SelsarexBusiness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Postpone.
        /// </summary>
        internal static string Postpone {
            get {
                return ResourceManager.GetString("Postpone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Postpone forever.
        /// </summary>
        internal static string PostponeForever {
            get {
                return ResourceManager.GetString("PostponeForever", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Postpone 1 hour.
        /// </summary>
        internal static string PostponeHour {
            get {
                return ResourceManager.GetString("PostponeHour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Postpone {0} hours.
        /// </summary>
        internal static string PostponeHours {
            get {
                return ResourceManager.GetString("PostponeHours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Postpone {0} minutes.
        /// </summary>
        internal static string PostponeMinutes {
            get {
                return ResourceManager.GetString("PostponeMinutes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Postpone and shutdown.
        /// </summary>
        internal static string PostponeShutdownForever {
            get {
                return ResourceManager.GetString("PostponeShutdownForever", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Reject.
        /// </summary>
        internal static string Reject {
            get {
                return ResourceManager.GetString("Reject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Automatically allow in {0} s.
        /// </summary>
        internal static string RemoteConnectAllowTimeout {
            get {
                return ResourceManager.GetString("RemoteConnectAllowTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Your IT administrator ({0}) wants to remotely access your device.
        /// </summary>
        internal static string RemoteConnectWithEmail {
            get {
                return ResourceManager.GetString("RemoteConnectWithEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Your IT administrator wants to remotely access your device.
        /// </summary>
        internal static string RemoteConnectWithoutEmail {
            get {
                return ResourceManager.GetString("RemoteConnectWithoutEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Device will be automatically restarted in {0}..
        /// </summary>
        internal static string RestartDescription {
            get {
                return ResourceManager.GetString("RestartDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Device was readied for restart and will be automatically restarted in {0}..
        /// </summary>
        internal static string RestartDescriptionPostponed {
            get {
                return ResourceManager.GetString("RestartDescriptionPostponed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Restart later.
        /// </summary>
        internal static string RestartLater {
            get {
                return ResourceManager.GetString("RestartLater", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Device needs to be restarted.
        /// </summary>
        internal static string RestartNeeded {
            get {
                return ResourceManager.GetString("RestartNeeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Restart now.
        /// </summary>
        internal static string RestartNow {
            get {
                return ResourceManager.GetString("RestartNow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný This change will start antivirus services automatically on your device so that your data is always protected from viruses. Please note that antivirus services consume resources on your device which can affect your device performance. Your information will be visible to the admin only if an issue occurs..
        /// </summary>
        internal static string ServiceRestartAntivirusDescription {
            get {
                return ResourceManager.GetString("ServiceRestartAntivirusDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Service was readied for restart and will be automatically restarted in {0}. This change will start antivirus services automatically on your device so that your data is always protected from viruses. Please note that antivirus services consume resources on your device which can affect your device performance. Your information will be visible to the admin only if an issue occurs..
        /// </summary>
        internal static string ServiceRestartAntivirusDescriptionPostponed {
            get {
                return ResourceManager.GetString("ServiceRestartAntivirusDescriptionPostponed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Please log off during this time so that service can be restarted..
        /// </summary>
        internal static string ServiceRestartAntivirusLogOffDescription {
            get {
                return ResourceManager.GetString("ServiceRestartAntivirusLogOffDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Device needs to restart a service to complete a configuration change. Your system will automatically restart the service in {0}. It may take a few minutes to complete..
        /// </summary>
        internal static string ServiceRestartOtherDescription {
            get {
                return ResourceManager.GetString("ServiceRestartOtherDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Device was readied for restart and will be automatically restarted in {0}. It may take a few minutes to complete..
        /// </summary>
        internal static string ServiceRestartOtherDescriptionPostponed {
            get {
                return ResourceManager.GetString("ServiceRestartOtherDescriptionPostponed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Please log off during this time so that service can be restarted..
        /// </summary>
        internal static string ServiceRestartOtherLogOffDescription {
            get {
                return ResourceManager.GetString("ServiceRestartOtherLogOffDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Device will automatically shut down in {0}.
        /// </summary>
        internal static string ShutdownDescription {
            get {
                return ResourceManager.GetString("ShutdownDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Device was readied for shutdown and will be automatically shut down in {0}.
        /// </summary>
        internal static string ShutdownDescriptionPostponed {
            get {
                return ResourceManager.GetString("ShutdownDescriptionPostponed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Shut down later.
        /// </summary>
        internal static string ShutdownLater {
            get {
                return ResourceManager.GetString("ShutdownLater", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Device needs to be shut down.
        /// </summary>
        internal static string ShutdownNeeded {
            get {
                return ResourceManager.GetString("ShutdownNeeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Restart now.
        /// </summary>
        internal static string ShutdownNow {
            get {
                return ResourceManager.GetString("ShutdownNow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný minutes.
        /// </summary>
        internal static string TimerMinutes {
            get {
                return ResourceManager.GetString("TimerMinutes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný second.
        /// </summary>
        internal static string TimerSecond {
            get {
                return ResourceManager.GetString("TimerSecond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný seconds.
        /// </summary>
        internal static string TimerSeconds {
            get {
                return ResourceManager.GetString("TimerSeconds", resourceCulture);
            }
        }
    }
}
