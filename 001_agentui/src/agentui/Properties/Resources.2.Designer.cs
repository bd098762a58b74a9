namespace agentui.Properties {
    
    
    /// <summary>
    ///   Trida resources - pro hledani lokalizovanych retezcu atp.
    /// </summary>
    // Tato trida byla automaticky generovana pomoci nastroje StronglyTypedResourceBuilder,
    // ktery generuje trdu pomoci nastroje, jako je ResGen nebo Visual Studio.
    // Pro pridani nebo odstraneni clena upravte soubor .ResX a pote znovu spustte nastroj ResGen
    // s moznosti /str nebo znovu sestavte projekt VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Vrati tridu ResourceManager pouzitou touto tridou.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("agentui.Properties.Resources", typeof(Resources).Assembly);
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

        internal static System.Drawing.Bitmap acceptBtn_BackgroundImage {
            get {
                object obj = ResourceManager.GetObject("acceptBtn.BackgroundImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap velrarenLogo_Image {
            get {
                object obj = ResourceManager.GetObject("velrarenLogo_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap midalinLogo_Image {
            get {
                object obj = ResourceManager.GetObject("midalinLogo_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap closeBtn_BackgroundImage {
            get {
                object obj = ResourceManager.GetObject("closeBtn.BackgroundImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap hideBtn_Image {
            get {
                object obj = ResourceManager.GetObject("hideBtn_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap selsarexHideBtn_Image {
            get {
                object obj = ResourceManager.GetObject("selsarexHideBtn_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap selsarexLogo_Image {
            get {
                object obj = ResourceManager.GetObject("selsarexLogo_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap selsarexPostponeBtn_BackgroundImage {
            get {
                object obj = ResourceManager.GetObject("selsarexPostponeBtn_BackgroundImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap selsarexPrcLogo_Image {
            get {
                object obj = ResourceManager.GetObject("selsarexPrcLogo_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap selsarexRejectBtn_BackgroundImage {
            get {
                object obj = ResourceManager.GetObject("selsarexRejectBtn_BackgroundImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap selsarexRestartBtn_BackgroundImage {
            get {
                object obj = ResourceManager.GetObject("selsarexRestartBtn_BackgroundImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap selsarexWarningImg_image {
            get {
                object obj = ResourceManager.GetObject("selsarexWarningImg_image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap postponeBtn_BackgroundImage {
            get {
                object obj = ResourceManager.GetObject("postponeBtn.BackgroundImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap prcLogo_Image {
            get {
                object obj = ResourceManager.GetObject("prcLogo.Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap rejectBtn_BackgroundImage {
            get {
                object obj = ResourceManager.GetObject("rejectBtn.BackgroundImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap restartBtn_BackgroundImage {
            get {
                object obj = ResourceManager.GetObject("restartBtn.BackgroundImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap warningImg_Image {
            get {
                object obj = ResourceManager.GetObject("warningImg_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
