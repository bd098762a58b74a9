/*
 * Shows a borderless window listing the conflicting applications that a background service reports
 * over named pipes, and tracks them until every one is uninstalled or only awaits a reboot. The
 * constructor starts a pipe server whose handler takes JSON messages: a product list replaces
 * m_appCollection and rebuilds the rows on the UI thread, and an uninstall result updates one
 * row's status label. A 5-second timer keeps asking the service to rerun detection until the
 * all-clear view replaces the list. m_lock guards the collection and the row rebuild, because pipe
 * messages and UI work can run at the same time. The window can't be closed by the user; its close
 * buttons tell the service to quit and then end the process.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Threading;
using System.Linq;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace agentui
{
    public class ConflictingAppDialog : FormBase
    {
        /// <summary>
        /// Static, so it is shared by every instance. It guards m_appCollection, the app states
        /// inside it and the rebuild of appList's rows.
        /// </summary>
        private static readonly object m_lock = new object();

        /// <summary>
        /// Color table whose only change is a transparent menu border.
        /// </summary>
        public class LeftMenuColorTable : ProfessionalColorTable
        {
            public override Color MenuBorder
            {
                get { return Color.Transparent; }
            }
        }

        private class CustomStyleRenderer : ToolStripProfessionalRenderer
        {
            bool IsSelsarex;
            public CustomStyleRenderer(bool IsSelsarex) : base(new LeftMenuColorTable())
            {
                this.IsSelsarex = IsSelsarex;
                this.RoundedEdges = true;
            }
            protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
            {
                var rc = new Rectangle(Point.Empty, e.Item.Size);
                using (var brush = new SolidBrush(this.IsSelsarex ? Color.FromArgb(27, 27, 27) : Color.FromArgb(7, 29, 43)))
                {
                    e.Graphics.FillRectangle(brush, rc);
                }
            }
            protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
            {
                var rc = e.TextRectangle;
                rc.Height = e.Item.Height - 4;
                e.TextRectangle = rc;
                e.TextColor = Color.White;
                e.TextFormat = TextFormatFlags.VerticalCenter;
                base.OnRenderItemText(e);
            }
        }

        [DllImport("shell32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern int SHGetStockIconInfo(int siid, uint uFlags, ref SHSTOCKICONINFO psii);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHSTOCKICONINFO
        {
            public uint cbSize;
            public IntPtr hIcon;
            public int iSysImageIndex;
            public int iIcon;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szPath;
        }

        private const int SIID_Application = 2;
        private const uint SHGSI_ICON = 0x000000100;
        private const uint SHGSI_LARGEICON = 0x000000000;

        private const string AGENTSVC_PIPE = "garsavoBusinessAgent";
        private const string AGENTUI_PIPE = "garsavoBusinessAgentUI";
        /// <summary>
        /// Number of non-null apps that have a row. It drives the scroll range, the one-or-many
        /// texts, whether the scrollbar shows and the switch to the all-clear view when it reaches
        /// zero.
        /// </summary>
        private int m_appsCount;

        // this should be enough
        private const int APPLIST_ENTRY_HEIGHT = 50;
        /// <summary>
        /// Scrollbar drawn just right of appList and as tall as it. Its 0–100 value is read as a
        /// percent of the rows' hidden height.
        /// </summary>
        private CustomScrollBar m_customScrollBar;
        private System.Windows.Forms.Timer m_timer;
        /// <summary>
        /// Read by the UI timer; written only from the UI thread when the all-clear view is shown.
        /// </summary>
        private volatile bool m_allAppsUninstalled;
        private Dictionary<Control, Point> m_originalLocations;
        private PipeServer m_pipeServer;

        /// <summary>
        /// Latest list received over the pipe. It is replaced as a whole on each product message,
        /// and UpdateAppStatus changes its items' states in place.
        /// </summary>
        private AppCollection m_appCollection;

        // https://learn.microsoft.com/en-us/windows/win32/msi/error-codes
        private const int ERROR_SUCCESS_REBOOT_REQUIRED = 3010;
        /// <summary>
        /// These installer success codes, together with ERROR_RESTART_REQUIRED, map an uninstall
        /// result to REBOOT_REQUIRED instead of a failure.
        /// </summary>
        private const int ERROR_SUCCESS_RESTART_REQUIRED = 3011;

        // https://learn.microsoft.com/en-us/windows/win32/msi/uninstall-codes
        private const int ERROR_RESTART_REQUIRED = 1641;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool DestroyIcon(IntPtr hIcon);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern uint ExtractIconEx(string lpszFile, int nIconIndex, IntPtr[] phiconLarge, IntPtr[] phiconSmall, uint nIcons);

        public ConflictingAppDialog()
        {
            // The server is created and started before the controls exist, and its callback
            // reaches the UI only through BeginInvoke.
            m_pipeServer = new PipeServer(AGENTUI_PIPE);
            m_pipeServer.messageHandlerCb += OnPipeMessageReceived;
            m_pipeServer.Start();

            InitializeComponent();
            InitializeBaseForm();

            this.Text = GetProductName();

            m_timer = new System.Windows.Forms.Timer();
            m_timer.Tick += OnTimedEvent;
            // Detection is requested every 5000 ms. Windows Forms timers tick on the UI thread, so
            // OnTimedEvent needs no marshalling.
            m_timer.Interval = 5000;
            m_timer.Start();

            m_customScrollBar = new CustomScrollBar();
            m_customScrollBar.Location = new Point(this.appList.Width + this.appList.Location.X,
                this.appList.Location.Y);
            m_customScrollBar.Size = new Size(15, this.appList.Height);
            m_customScrollBar.Maximum = 100;
            m_customScrollBar.Minimum = 0;
            // Moves every row control up from its recorded original position. Example: with 3 apps
            // the hidden height is 3*50 - 100 = 50, so a value of 50 shifts each control up by
            // 50*50/100 = 25 px.
            m_customScrollBar.ValueChanged += delegate (object s, EventArgs e)
            {
                var hiddenHeight = APPLIST_ENTRY_HEIGHT * m_appsCount - appList.Height;
                var pos = m_customScrollBar.Value * hiddenHeight / 100;

                foreach (Control c in appList.Controls)
                {
                    c.Location = new Point(c.Location.X, m_originalLocations[c].Y - pos);
                }
            };
            this.Controls.Add(m_customScrollBar);

            // Runs while m_appsCount is still 0, so the "many" variants of the texts show until a
            // list arrives.
            this.SetFormTexts();

            // the window goes behind other windows for whatever reason
            this.Shown += delegate(object s, EventArgs e)
            {
                // Turning TopMost on and then off raises the window above the others once, without
                // keeping it pinned on top.
                TopMost = true;
                this.Focus();
                this.BringToFront();
                TopMost = false;   
            };

            appList.MouseWheel += ScrollablePanel_MouseWheel;
        }

        private string GetProductDataDir()
        {
            var productDataDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            if (IsVelraren)
            {
                productDataDir = System.IO.Path.Combine(productDataDir, @"VELRAREN Software\Business Agent");
            }
            else if (IsMidalin)
            {
                productDataDir = System.IO.Path.Combine(productDataDir, @"MIDALIN\Business Agent");
            }
            return productDataDir;
        }

        /// <summary>
        /// Returns an empty string for any state the switch doesn't list.
        /// </summary>
        private string AppStateToString(AppState state)
        {
            switch (state)
            {
                case AppState.INSTALLED: return Properties.strings.Installed;
                case AppState.UNINSTALLING: return Properties.strings.Uninstalling;
                case AppState.REBOOT_REQUIRED: return Properties.strings.RebootRequired;
                case AppState.UNINSTALL_FAILED: return Properties.strings.UninstallFailed;
                case AppState.UNINSTALLED: return Properties.strings.Uninstalled;
                default: return "";
            }
        }

        /// <summary>
        /// Rebuilds appList from m_appCollection and must run on the UI thread; the pipe handler
        /// queues it with BeginInvoke. Each app gets a 50 px row: a 32 px icon at x=10, then a name
        /// label and, under it, a version and a status label starting at x=52. Null entries are
        /// skipped and not counted. When the collection or its list is null, the existing rows are
        /// left unchanged.
        /// </summary>
        private void PopulateAppsList()
        {
            lock (m_lock)
            {
                if (m_appCollection == null || m_appCollection.apps == null)
                {
                    return;
                }
                // 52 px are reserved left of the text for the icon column. With the designer's 488
                // px panel, names get 436 px and status labels get 436 - 250 = 186 px.
                var labelWidth = appList.Width - 52;

                // The list is copied before the loop because disposing a control removes it from
                // appList.Controls. Images are disposed first because disposing a PictureBox does
                // not release its Image.
                foreach (var c in appList.Controls.Cast<Control>().ToList())
                {
                    var picBox = c as PictureBox;
                    if (picBox != null && picBox.Image != null)
                    {
                        picBox.Image.Dispose();
                        picBox.Image = null;
                    }
                    c.Dispose();
                }
                appList.Controls.Clear();
                m_appsCount = 0;
                foreach (var app in m_appCollection.apps)
                {
                    if (app == null) continue;
                    var icon = new PictureBox();
                    icon.SizeMode = PictureBoxSizeMode.StretchImage;
                    icon.Height = 32;
                    icon.Width = 32;
                    // The Icon is disposed at once because ToBitmap returns an independent bitmap.
                    // For the same reason, every icon source returns a copy that the caller owns.
                    using (var appIcon = LoadIconOrDefault(app.icon))
                    {
                        icon.Image = appIcon.ToBitmap();
                    }

                    icon.Location = new Point(10, m_appsCount * APPLIST_ENTRY_HEIGHT);
                    appList.Controls.Add(icon);

                    // app name
                    var name = new Label();
                    name.Text = app.name;
                    name.AutoEllipsis = true;
                    name.Font = new Font("Arial", 13, FontStyle.Regular);
                    name.ForeColor = Color.FromArgb(255, 255, 255);
                    name.Width = labelWidth;
                    name.Location = new Point(52, m_appsCount * APPLIST_ENTRY_HEIGHT);
                    appList.Controls.Add(name);

                    // app version
                    var version = new Label();
                    version.Text = app.version;
                    version.Font = new Font("Arial", 8, FontStyle.Regular);
                    version.ForeColor = Color.FromArgb(255, 255, 255);
                    version.Width = 250;
                    version.Location = new Point(52, m_appsCount * APPLIST_ENTRY_HEIGHT + name.Height);
                    appList.Controls.Add(version);

                    // app state, found by its Tag when an uninstall result arrives
                    var status = new Label();
                    // Only status labels carry a Tag, so UpdateAppStatus can find a row's status
                    // label by the app id.
                    status.Tag = app.id;
                    status.Text = AppStateToString(app.state);
                    status.Font = version.Font;
                    status.ForeColor = version.ForeColor;
                    status.Width = labelWidth - version.Width;
                    status.Location = new Point(version.Right, version.Top);
                    appList.Controls.Add(status);

                    m_appsCount++;
                }
            }

            // Texts are set after the lock is released, using the new count for the one-or-many
            // wording.
            SetFormTexts();

            // Positions are recorded after the rebuild so the scroll handler always offsets from
            // the unscrolled layout.
            m_originalLocations = new Dictionary<Control, Point>();

            foreach (Control c in appList.Controls)
            {
                m_originalLocations[c] = c.Location;
            }

            // show scrollbar only when more than 2 apps are in the list
            m_customScrollBar.Visible = m_appsCount > 2;

            // if there are no apps left, this means all apps are uninstalled 
            if (m_appsCount == 0)
            {
                m_allAppsUninstalled = true;
                m_timer.Stop();
                ShowOkStatus();
            }
        }

        /// <summary>
        /// Replaces the warning layout with a success layout: the warning image, the list and the
        /// uninstall button are removed, and a 96 px OK icon is centered vertically at x=40. The
        /// remaining button becomes "Close" but keeps the same click handler, so it still shuts
        /// down the agent. Title and description start at x=146, to the right of the icon.
        /// </summary>
        private void ShowOkStatus()
        {
            this.Controls.Remove(warningImg);
            this.Controls.Remove(appList);
            this.Controls.Remove(uninstallBtn);

            var icon = new PictureBox();
            icon.SizeMode = PictureBoxSizeMode.StretchImage;
            icon.Height = 96;
            icon.Width = 96;
            icon.Image = Properties.Resources.statusOk;
            icon.Location = new Point(40, (Height - 96) / 2);
            this.Controls.Add(icon);

            this.fixLaterBtn.Text = FormatString(Properties.strings.Close);
            this.fixLaterBtn.Location = new System.Drawing.Point((this.Width - this.fixLaterBtn.Width) / 2, this.fixLaterBtn.Location.Y);

            this.title.Text = Properties.strings.ConflictAppUninstalled;
            this.title.Location = new Point(146, icon.Location.Y);
            this.title.Size = new Size(350, 50);

            this.description.Text = Properties.strings.ConflictAppUninstalledDesc;
            this.description.Location = new Point(146, icon.Location.Y + 60);
            this.description.Size = new Size(350, 100);
        }

        /// <summary>
        /// Splits an icon location given as "path,index". Because the first group is greedy,
        /// "C:\a,b\x.dll,3" gives the file "C:\a,b\x.dll" and index 3.
        /// </summary>
        private static readonly Regex s_iconPathRegex = new Regex(@"^(.+),(\d+)$", RegexOptions.Compiled);

		/// <summary>
		/// Resolves an app's icon string to an Icon the caller must dispose. An indexed path goes
		/// through ExtractIconByIndex, and anything else uses the file's associated icon. A null
		/// path, a missing file, an index too large for int.Parse, or any other exception or null
		/// result falls back to the generic application icon, so this never returns null.
		/// </summary>
		private Icon LoadIconOrDefault(string filePath)
		{
			Icon icon = null;
			try
			{
				var match = s_iconPathRegex.Match(filePath ?? "");
				if (match.Success)
				{
					var baseFileName = match.Groups[1].Value;
					var iconIndex = int.Parse(match.Groups[2].Value);
					icon = ExtractIconByIndex(baseFileName, iconIndex);
				}
				else
				{
					icon = Icon.ExtractAssociatedIcon(filePath);
				}
			}
			catch (Exception)
			{
			}
			finally
            {
                if (icon == null) icon = GetGenericAppIcon();

            }
            return icon;
        }

		/// <summary>
		/// Asks the shell for one large and one small icon at the index. The small handle is
		/// destroyed at once. The large handle is wrapped, cloned into a managed Icon, and then
		/// destroyed in finally, since an Icon made with FromHandle doesn't free the handle itself.
		/// Returns null when nothing was extracted.
		/// </summary>
		private Icon ExtractIconByIndex(string filePath, int index)
		{
			IntPtr[] largeIcons = new IntPtr[1];
			IntPtr[] smallIcons = new IntPtr[1];
			uint iconsExtracted = ExtractIconEx(filePath, index, largeIcons, smallIcons, 1);

			if (smallIcons[0] != IntPtr.Zero)
			{
				DestroyIcon(smallIcons[0]);
			}

			if (iconsExtracted > 0 && largeIcons[0] != IntPtr.Zero)
			{
				try
				{
					using (Icon tempIcon = Icon.FromHandle(largeIcons[0]))
					{
						return (Icon)tempIcon.Clone();
					}
				}
				finally
				{
					DestroyIcon(largeIcons[0]);
				}
			}

			return null;
		}

        /// <summary>
        /// Gets the shell's stock application icon as an Icon the caller owns. cbSize must be set
        /// before the call. A failed HRESULT or a null handle falls back to a clone of
        /// SystemIcons.Application, so callers can dispose the result either way.
        /// </summary>
        public Icon GetGenericAppIcon()
        {
            var stockIconInfo = new SHSTOCKICONINFO();
            stockIconInfo.cbSize = (uint)Marshal.SizeOf(typeof(SHSTOCKICONINFO));

            var hr = SHGetStockIconInfo(SIID_Application, SHGSI_ICON, ref stockIconInfo);
            if (hr < 0 || stockIconInfo.hIcon == IntPtr.Zero)
                return (Icon)SystemIcons.Application.Clone();

            try
            {
                using (Icon tempIcon = Icon.FromHandle(stockIconInfo.hIcon))
                {
                    return (Icon)tempIcon.Clone();
                }
            }
            finally
            {
                DestroyIcon(stockIconInfo.hIcon);
            }
        }

        /// <summary>
        /// Only UserClosing is cancelled, so closes for other reasons, such as Windows shutting
        /// down, still go through.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // block form from being closed by Alt+F4/Ctrl+F4/System Menu 'Close' item
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
            }

            base.OnFormClosing(e);
        }

        /// <summary>
        /// Handles one JSON message from the service, dispatching on "msg_type". Data that fails to
        /// deserialize into a product list is dropped and the previous list is kept. For an
        /// uninstall result, any exception, including a missing "data" field, is swallowed and the
        /// message ignored.
        /// </summary>
        private void OnPipeMessageReceived(string msg)
        {
            var message = JObject.Parse(msg);
            var msgType = message["msg_type"]?.ToString();
            if (msgType == "av_products")
            {
                try
                {
                    lock (m_lock)
                    {
                        // The list is swapped under the lock so UpdateAppStatus never sees a
                        // half-replaced collection.
                        m_appCollection = message["data"]?.ToObject<AppCollection>();
                    }
                }
                catch (Exception)
                {
                    return;
                }

                // Rows are controls, so the rebuild is queued to the UI thread instead of running
                // on the caller's thread.
                this.BeginInvoke(new Action(() => {PopulateAppsList();}));
            }
            else if (msgType == "uninstall_result")
            {
                try
                {
                    var result = message["data"]?.ToObject<UninstallResult>();

                    AppState newState;
                    // Example: exit code 0 becomes UNINSTALLED, 1641 becomes REBOOT_REQUIRED, and
                    // any other value, such as 1, becomes UNINSTALL_FAILED.
                    switch (result.exitCode)
                    {
                        case 0:
                            newState = AppState.UNINSTALLED; 
                            break;

                        case ERROR_RESTART_REQUIRED:
                        case ERROR_SUCCESS_REBOOT_REQUIRED:
                        case ERROR_SUCCESS_RESTART_REQUIRED:
                            newState = AppState.REBOOT_REQUIRED;
                            break;

                        default:
                            newState = AppState.UNINSTALL_FAILED;
                            break;
                    }
                    UpdateAppStatus(result.id, newState);
                    bool allAppsUninstalled;
                    lock (m_lock)
                    {
                        // atomically check and set if all apps are uninstalled, some pending a reboot
                        allAppsUninstalled = m_appCollection.apps.All(item => item == null || item.state == AppState.UNINSTALLED || item.state == AppState.REBOOT_REQUIRED);
                    }
                    // check if all apps are uninstalled; then detection stops as with an empty list
                    if (allAppsUninstalled)
                    {
                        // The flag, the timer and the layout change all run on the UI thread,
                        // matching the rule stated on m_allAppsUninstalled.
                        this.BeginInvoke(new Action(() => { m_allAppsUninstalled = true; m_timer.Stop(); ShowOkStatus(); }));
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The flag check also covers a tick that was already queued before the timer was stopped.
        /// </summary>
        private void OnTimedEvent(Object source, EventArgs e)
        {
            // periodically request the list of installed apps
            if (!m_allAppsUninstalled)
            {
                var client = new PipeClient(AGENTSVC_PIPE);
                client.Send("{\"cmd\": \"run_av_detection\"}");
            }
        }

        /// <summary>
        /// Sets the new state on the matching app under the lock, then queues a text update of the
        /// row's status label on the UI thread. An id not in the collection is ignored. When no row
        /// has that Tag yet, only the stored state changes, and the next rebuild shows it.
        /// </summary>
        private void UpdateAppStatus(string id, AppState newState)
        {
            lock (m_lock)
            {
                var app = m_appCollection.apps.Find(item => item?.id == id);
                if (app == null)
                {
                    return;
                }
                app.state = newState;

                Control statusLabel = null;
                foreach (Control c in appList.Controls)
                {
                    // Matches the row's status label, whose Tag is the app id.
                    if (c.Tag != null && c.Tag.ToString() == id)
                    {
                        statusLabel = c;
                        break;
                    }
                }

                if (statusLabel != null)
                {
                    Label sl = (Label)statusLabel;
                    sl.BeginInvoke(new Action(() =>
                    {
                        sl.Text = AppStateToString(newState);
                    }));
                }
            }
        }

        /// <summary>
        /// Exactly one app selects the singular texts. Zero or several apps select the plural ones,
        /// with the description chosen by IsVelraren. Button texts go through FormatString every
        /// time.
        /// </summary>
        private void SetFormTexts()
        {
            this.title.Text = m_appsCount == 1 ? Properties.strings.ConflictAppOneTitle : Properties.strings.ConflictAppManyTitle;
            string desc;
            if (IsVelraren)
            {
                desc = m_appsCount == 1 ? Properties.strings.ConflictAppDescOneVelraren : Properties.strings.ConflictAppDescManyVelraren;
            }
            else
            {
                desc = m_appsCount == 1 ? Properties.strings.ConflictAppDescOneMidalin : Properties.strings.ConflictAppDescManyMidalin;
            }
            this.description.Text = desc;
            this.uninstallBtn.Text = FormatString(Properties.strings.Uninstall);
            this.fixLaterBtn.Text = FormatString(Properties.strings.FixLater);
        }

        private void ConflictingAppDialog_LocationChanged(object sender, EventArgs e)
        {
            
        }

        private void ConflictingAppDialog_Load(object sender, EventArgs e)
        {
            SystemEvents.SessionEnding += SystemEvents_SessionEnding;
        }

        private void SystemEvents_SessionEnding(object sender, SessionEndingEventArgs e)
        {
            
        }

        private void ConflictingAppDialog_Deactivate(object sender, EventArgs e)
        {
            setFocusToTitleControl();
        }

        private void ConflictingAppDialog_Activate(object sender, EventArgs e)
        {
            setFocusToTitleControl();
        }

        /// <summary>
        /// Makes the title label the active control, so neither button shows focus when the window
        /// is activated or deactivated.
        /// </summary>
        private void setFocusToTitleControl()
        {
            this.ActiveControl = title;
        }

        /// <summary>
        /// Wired to both closeBtn and fixLaterBtn. Environment.Exit ends the process directly, so
        /// OnFormClosing's cancel does not stop it.
        /// </summary>
        private void OnCloseButtonClicked(object sender, EventArgs e)
        {
            // shut down agent
            var client = new PipeClient(AGENTSVC_PIPE);
            client.Send("{\"cmd\": \"quit\"}");

            Environment.Exit(0);
        }

        private void OnUninstallButtonClicked(object sender, EventArgs e)
        {
            try
            {
                // Opens the Windows Programs and Features applet, where the user removes the
                // applications. This window keeps polling and updates itself from later results.
                Process.Start("appwiz.cpl");
            }
            catch (Exception ex)
            {
                Console.WriteLine(string.Format("An error occurred: {0}", ex.Message));
            }
           
        }
        private void ScrollablePanel_MouseWheel(object sender, MouseEventArgs e)
        {
            // custom scrolling implemented in m_customScrollBar event handler
        }

        /// <summary>
        /// Releases the dynamic rows and their bitmaps the same way PopulateAppsList does before a
        /// rebuild, then the designer components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                foreach (var c in appList.Controls.Cast<Control>().ToList())
                {
                    var picBox = c as PictureBox;
                    if (picBox != null && picBox.Image != null)
                    {
                        picBox.Image.Dispose();
                        picBox.Image = null;
                    }
                    c.Dispose();
                }
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.description = new System.Windows.Forms.Label();
            this.title = new System.Windows.Forms.Label();
            this.selsarexLogo = new System.Windows.Forms.PictureBox();
            this.closeBtn = new System.Windows.Forms.PictureBox();
            this.midalinLogo = new System.Windows.Forms.PictureBox();
            this.warningImg = new System.Windows.Forms.PictureBox();
            this.velrarenLogo = new System.Windows.Forms.PictureBox();
            this.uninstallBtn = new System.Windows.Forms.Button();
            this.fixLaterBtn = new System.Windows.Forms.Button();
            this.appList = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.selsarexLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.closeBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.midalinLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningImg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.velrarenLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // description
            // 
            this.description.Font = new System.Drawing.Font("Arial", 9.75F);
            this.description.ForeColor = System.Drawing.Color.Gainsboro;
            this.description.Location = new System.Drawing.Point(24, 81);
            this.description.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.description.Name = "description";
            this.description.Size = new System.Drawing.Size(425, 76);
            this.description.TabIndex = 2;
            this.description.Text = "A conflicting application is installed on this device which prevents MIDALIN Antiviru" +
    "s from working properly. Please uninstall the conflicting application to fully p" +
    "rotect your device.";
            // 
            // title
            // 
            this.title.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(18)))), ((int)(((byte)(26)))));
            this.title.Font = new System.Drawing.Font("Arial", 15.75F);
            this.title.ForeColor = System.Drawing.Color.White;
            this.title.Location = new System.Drawing.Point(22, 48);
            this.title.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.title.Name = "title";
            this.title.Size = new System.Drawing.Size(439, 30);
            this.title.TabIndex = 4;
            this.title.Text = "Conflicting application was detected";
            // 
            // selsarexLogo
            // 
            this.selsarexLogo.Image = global::agentui.Properties.Resources.selsarexLogo_Image;
            this.selsarexLogo.Location = new System.Drawing.Point(11, 11);
            this.selsarexLogo.Margin = new System.Windows.Forms.Padding(2);
            this.selsarexLogo.Name = "selsarexLogo";
            this.selsarexLogo.Size = new System.Drawing.Size(106, 27);
            this.selsarexLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.selsarexLogo.TabIndex = 15;
            this.selsarexLogo.TabStop = false;
            this.selsarexLogo.Visible = false;
            // 
            // closeBtn
            // 
            this.closeBtn.Image = global::agentui.Properties.Resources.hideBtn_Image;
            this.closeBtn.Location = new System.Drawing.Point(520, 11);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.Size = new System.Drawing.Size(14, 14);
            this.closeBtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.closeBtn.TabIndex = 14;
            this.closeBtn.TabStop = false;
            this.closeBtn.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnCloseButtonClicked);
            // 
            // midalinLogo
            // 
            this.midalinLogo.Image = global::agentui.Properties.Resources.midalinLogo_Image;
            this.midalinLogo.Location = new System.Drawing.Point(14, 11);
            this.midalinLogo.Margin = new System.Windows.Forms.Padding(2);
            this.midalinLogo.Name = "midalinLogo";
            this.midalinLogo.Size = new System.Drawing.Size(106, 27);
            this.midalinLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.midalinLogo.TabIndex = 8;
            this.midalinLogo.TabStop = false;
            // 
            // warningImg
            // 
            this.warningImg.Image = global::agentui.Properties.Resources.warningImg_Image;
            this.warningImg.Location = new System.Drawing.Point(465, 48);
            this.warningImg.Margin = new System.Windows.Forms.Padding(2);
            this.warningImg.Name = "warningImg";
            this.warningImg.Size = new System.Drawing.Size(50, 53);
            this.warningImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.warningImg.TabIndex = 6;
            this.warningImg.TabStop = false;
            // 
            // velrarenLogo
            // 
            this.velrarenLogo.Image = global::agentui.Properties.Resources.velrarenLogo_Image;
            this.velrarenLogo.Location = new System.Drawing.Point(14, 11);
            this.velrarenLogo.Margin = new System.Windows.Forms.Padding(2);
            this.velrarenLogo.Name = "velrarenLogo";
            this.velrarenLogo.Size = new System.Drawing.Size(107, 20);
            this.velrarenLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.velrarenLogo.TabIndex = 5;
            this.velrarenLogo.TabStop = false;
            this.velrarenLogo.Visible = false;
            // 
            // uninstallBtn
            // 
            this.uninstallBtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(18)))), ((int)(((byte)(26)))));
            this.uninstallBtn.BackgroundImage = global::agentui.Properties.Resources.rejectBtn_BackgroundImage;
            this.uninstallBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.uninstallBtn.FlatAppearance.BorderSize = 0;
            this.uninstallBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Red;
            this.uninstallBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Yellow;
            this.uninstallBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.uninstallBtn.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.uninstallBtn.ForeColor = System.Drawing.Color.Transparent;
            this.uninstallBtn.Location = new System.Drawing.Point(27, 286);
            this.uninstallBtn.Margin = new System.Windows.Forms.Padding(2);
            this.uninstallBtn.Name = "uninstallBtn";
            this.uninstallBtn.Size = new System.Drawing.Size(179, 43);
            this.uninstallBtn.TabIndex = 0;
            this.uninstallBtn.TabStop = false;
            this.uninstallBtn.Text = "UNINSTALL";
            this.uninstallBtn.UseVisualStyleBackColor = false;
            this.uninstallBtn.Click += new System.EventHandler(this.OnUninstallButtonClicked);
            // 
            // fixLaterBtn
            // 
            this.fixLaterBtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(18)))), ((int)(((byte)(26)))));
            this.fixLaterBtn.BackgroundImage = global::agentui.Properties.Resources.rejectBtn_BackgroundImage;
            this.fixLaterBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.fixLaterBtn.FlatAppearance.BorderSize = 0;
            this.fixLaterBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.fixLaterBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.fixLaterBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.fixLaterBtn.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.fixLaterBtn.ForeColor = System.Drawing.Color.Transparent;
            this.fixLaterBtn.Location = new System.Drawing.Point(228, 286);
            this.fixLaterBtn.Margin = new System.Windows.Forms.Padding(2);
            this.fixLaterBtn.Name = "fixLaterBtn";
            this.fixLaterBtn.Size = new System.Drawing.Size(179, 43);
            this.fixLaterBtn.TabIndex = 16;
            this.fixLaterBtn.TabStop = false;
            this.fixLaterBtn.Text = "FIX LATER";
            this.fixLaterBtn.UseVisualStyleBackColor = false;
            this.fixLaterBtn.Click += new System.EventHandler(this.OnCloseButtonClicked);
            // 
            // appList
            // 
            this.appList.Location = new System.Drawing.Point(27, 160);
            this.appList.Name = "appList";
            this.appList.Size = new System.Drawing.Size(488, 100);
            this.appList.TabIndex = 17;
            // 
            // ConflictingAppDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(18)))), ((int)(((byte)(26)))));
            this.ClientSize = new System.Drawing.Size(549, 353);
            this.Controls.Add(this.appList);
            this.Controls.Add(this.fixLaterBtn);
            this.Controls.Add(this.selsarexLogo);
            this.Controls.Add(this.closeBtn);
            this.Controls.Add(this.midalinLogo);
            this.Controls.Add(this.warningImg);
            this.Controls.Add(this.velrarenLogo);
            this.Controls.Add(this.title);
            this.Controls.Add(this.description);
            this.Controls.Add(this.uninstallBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConflictingAppDialog";
            this.Padding = new System.Windows.Forms.Padding(12);
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Activated += new System.EventHandler(this.ConflictingAppDialog_Activate);
            this.Deactivate += new System.EventHandler(this.ConflictingAppDialog_Deactivate);
            this.Load += new System.EventHandler(this.ConflictingAppDialog_Load);
            this.LocationChanged += new System.EventHandler(this.ConflictingAppDialog_LocationChanged);
            ((System.ComponentModel.ISupportInitialize)(this.selsarexLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.closeBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.midalinLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningImg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.velrarenLogo)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox velrarenLogo;
        private System.Windows.Forms.PictureBox midalinLogo;
        private System.Windows.Forms.PictureBox selsarexLogo;
        private System.Windows.Forms.PictureBox closeBtn;
        private System.Windows.Forms.PictureBox warningImg;
        private System.Windows.Forms.Label title;
        private System.Windows.Forms.Label description;
        /// <summary>
        /// Holds the dynamic rows. Its designer height of 100 px fits two 50 px rows, which sets
        /// the scrollbar threshold.
        /// </summary>
        private System.Windows.Forms.Panel appList;
        private System.Windows.Forms.Button uninstallBtn;
        private System.Windows.Forms.Button fixLaterBtn;
    }

    /// <summary>
    /// One conflicting application as sent by the service. The constructor's defaults remain when
    /// the JSON omits "state" or "silent_uninstall".
    /// </summary>
    public class App
    {
        public App()
        {
            state = AppState.INSTALLED;
            silentUninstall = false;
        }

        [Newtonsoft.Json.JsonProperty("id")]
        public string id { get; set; }

        [Newtonsoft.Json.JsonProperty("name")]
        public string name { get; set; }

        [Newtonsoft.Json.JsonProperty("version")]
        public string version { get; set; }

        [Newtonsoft.Json.JsonProperty("icon")]
        public string icon { get; set; }

        /// <summary>
        /// After deserialization, UpdateAppStatus changes this in place, and it decides when every
        /// app counts as done.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("state")]
        public AppState state { get; set; }

        [Newtonsoft.Json.JsonProperty("silent_uninstall")]
        public bool silentUninstall { get; set; }
    }

    /// <summary>
    /// Payload of an "av_products" message. A null or empty "apps" list leads to no rows; an empty
    /// list also leads to the all-clear view.
    /// </summary>
    public class AppCollection
    {
        [Newtonsoft.Json.JsonProperty("apps")]
        public List<App> apps { get; set; }
    }

    /// <summary>
    /// Payload of an "uninstall_result" message. The id is matched against App.id and against the
    /// status labels' Tags.
    /// </summary>
    public class UninstallResult
    {
        [Newtonsoft.Json.JsonProperty("id")]
        public string id { get; set; }
        [Newtonsoft.Json.JsonProperty("exit_code")]
        public int exitCode { get; set; }
    }
}
