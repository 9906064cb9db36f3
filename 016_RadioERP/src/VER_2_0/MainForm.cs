/*
 * Runs the main MDI window of a Windows Forms client: it signs in to an FTP server, loads per-user
 * XML settings and opens child windows on demand from an explorer-bar pane or the main menu. The
 * constructor loads the settings document, shows the panes that match the user's roles, starts the
 * clock and checks the user's FTP disk usage. If the FTP login fails, it exits the application.
 * Every tracked child window gets the same settings document and the Window menu, and is created
 * lazily by a Show* method whose Closed handler clears the field again. On closing, each child may
 * veto the shutdown, and the settings document is then serialized back for the user. Main installs
 * global exception handlers and hands control to a login form before this window exists.
 */
namespace Radio_ERP.VER_2_0
{
    using Microsoft.Module.Forms;
    using Zallavia.Network.FTP;
    using Zallavia.Utility;
    using Zallavia.Utility.Date;
    using Zallavia.Utility.Windows.Forms;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;

    public class MainForm : Form
    {
        /// <summary>
        /// Each of these fields holds at most one live instance of its child window, or null when
        /// none is open. The matching Closed handler resets the field, so the next Show* call
        /// builds a fresh window. characterJobsForm is the exception: it is created once in the
        /// constructor and released only in MainForm_Closing.
        /// </summary>
        private BaseForm characterJobsForm;
        private BaseForm schedulingTableForm;
        private BaseForm conductorForm;
        private BaseForm userFtpForm;
        private BaseForm messagesForm;
        private BaseForm archiveForm;
        private BaseForm serverConfigurationForm;
        private BaseForm suspendProgramsForm;
        private ImageList imageList;
        private ExplorerBar explorerBar;
        private ExplorerBarButton explorerBarButton1;
        private ExplorerBarButton explorerBarButton2;
        private Panel pnlCommon;
        private Label lblScheduling;
        private Button btnScheduling;
        private ExplorerPane epanAdmin;
        private Panel pnlAdmin;
        private Label lblServerConfiguration;
        private Button btnServerConfiguration;
        private ExplorerPane epanCommon;
        private ExplorerPane epanProductionManager;
        private Panel pnlProductionManager;
        private Label lblProgramOrder;
        private Button btnProgramOrder;
        private IContainer components;
        /// <summary>
        /// The designer starts this timer at one minute, but the constructor shortens the first
        /// interval so that ticks land on minute boundaries.
        /// </summary>
        private System.Windows.Forms.Timer tmrClock;
        private Button btnConductor;
        private ExplorerPane epanSpecial;
        private Panel pnlSpecial;
        private Label lblUserInfo;
        private Panel pnlUserInfo;
        private Label lblUserName;
        private Label lblTime;
        private HelpProvider helpProvider;
        private Label lblWorkList;
        private Button btnWorkList;
        private Label lblFtp;
        private Button btnFtp;
        private Label lblMessages;
        private Button btnMessages;
        /// <summary>
        /// This single XmlDocument is shared by reference with every child window that the Show*
        /// methods create. MainForm_Closed serializes it back as the user's settings, so changes
        /// made through any holder are saved together.
        /// </summary>
        private XmlDocument settingsDocument;
        private Button btnArchive;
        private Label lblConductor;
        private Label lblUserManagement;
        private Button btnUserManagement;
        private Label lblDate;
        private Label lblDay;
        private Button btnMessageQuery;
        private Label lblMessageQuery;
        private ExplorerPane epanPlay;
        private Panel pnlPlay;
        private Label lblWitness;
        private Button btnWitness;
        private MenuStrip mainMenu;
        private ToolStripMenuItem mnuFile;
        private ToolStripMenuItem mnuExit;
        private ToolStripMenuItem mnuPrograms;
        private ToolStripMenuItem mnuScheduling;
        private ToolStripMenuItem mnuConductor;
        private ToolStripMenuItem mnuArchive;
        private ToolStripMenuItem mnuAdmin;
        private ToolStripMenuItem mnuUserManagement;
        private ToolStripMenuItem mnuServerConfiguration;
        private ToolStripMenuItem mnuProductionManager;
        private ToolStripMenuItem mnuProgramOrder;
        private ToolStripMenuItem mnuSuspend;
        private ToolStripMenuItem mnuTools;
        private ToolStripMenuItem mnuToolsConductor;
        private ToolStripMenuItem mnuWitness;
        private ToolStripMenuItem mnuUser;
        private ToolStripMenuItem mnuChangePassword;
        private ToolStripMenuItem mnuFtp;
        private ToolStripMenuItem mnuWorkList;
        private ToolStripMenuItem mnuMessages;
        private ToolStripMenuItem mnuWindow;
        private ToolStripMenuItem mnuCascade;
        private ToolStripMenuItem mnuTileHorizontal;
        private ToolStripMenuItem mnuTileVertical;
        private ToolStripMenuItem mnuArrangeIcons;
        private ToolStripMenuItem mnuHelp;
        private ToolStripMenuItem mnuAbout;
        private ToolStripMenuItem mnuHelpContents;
        private ToolStripSeparator mnuWindowSeparator;
        private string localFilePath;

        public MainForm()
        {
            // The controls must exist before anything below touches panes, labels or the help
            // provider.
            this.InitializeComponent();
            this.localFilePath = DataModule.ExecPath + f.t("");
            this.settingsDocument = new XmlDocument();
            // A null XmlResolver stops LoadXml from fetching external DTDs or entities named in
            // the stored settings text.
            this.settingsDocument.XmlResolver = null;
            try
            {
                // A null, empty or whitespace-only stored value falls back to the literal document
                // below. Any exception, whether from fetching or from parsing, lands in the catch.
                // The catch appends a root element, so LoadSettings normally finds a
                // DocumentElement to read.
                string settings = DataModule.GetCharacterSettings(DataModule.UserState.Id);
                this.settingsDocument.LoadXml((settings != null && settings.Trim() != "") ? settings : f.t("PABTAGUAdAB0AGkAbgBnAHMALwA+AA=="));
            }
            catch
            {
                this.settingsDocument.AppendChild(this.settingsDocument.CreateElement(XmlConvert.EncodeLocalName(f.t("PABTAGUAdAB0AGkAbgBnAHMALwA+AA=="))));
            }
            // This must run after the document is populated, because it reads an attribute of the
            // root element.
            this.LoadSettings();
            this.Text = DataModule.LocalUnitName + f.t("IAAtACAA") + DataModule.BaseUnitName;

            // The jobs window is always open and is never tracked through a Show* method.
            // WorkList_Click only restores and focuses it, and MainForm_Closing closes it last.
            this.characterJobsForm = new CharacterJobsForm(this.settingsDocument);
            this.helpProvider.SetHelpKeyword(this.characterJobsForm, f.t(""));
            this.characterJobsForm.MdiParent = this;
            this.characterJobsForm.WindowMenu = this.mnuWindow;
            this.characterJobsForm.Show();

            // The role flags are checked independently, so a user with several roles sees every
            // matching pane. Production managers also get the suspend window opened at startup
            // without taking focus. For administrators, the common pane is collapsed to make room
            // for the admin pane.
            if (DataModule.UserState.IsProductionManager)
            {
                this.mnuProductionManager.Visible = true;
                this.ShowSuspendPrograms(false);
                this.epanProductionManager.Visible = true;
            }
            if (DataModule.UserState.IsPlayManager)
            {
                this.epanPlay.Visible = true;
            }
            if (DataModule.UserState.IsSystemAdmin)
            {
                this.mnuAdmin.Visible = true;
                this.epanCommon.Open = false;
                this.epanAdmin.Visible = true;
            }
            // The messages window is opened at startup for every user, without focus.
            this.ShowMessages(false);

            // The label is docked at the top of the user-info panel. Both that panel and its
            // enclosing pane grow by the label's height so the existing labels are not pushed out
            // of view.
            Label lblProductionGroup = new Label();
            lblProductionGroup.TextAlign = ContentAlignment.MiddleCenter;
            lblProductionGroup.Text = DataModule.ProductionGroupText;
            lblProductionGroup.Font = new Font(this.Font.FontFamily, 8f);
            lblProductionGroup.Dock = DockStyle.Top;
            lblProductionGroup.Parent = this.pnlUserInfo;
            this.pnlUserInfo.Height += lblProductionGroup.Height;
            this.epanSpecial.Height += lblProductionGroup.Height;

            this.lblUserName.Text = DataModule.UserState.UserName;
            this.UpdateDateTime();
            // The first tick is aligned to the next whole minute. For example, at 45 seconds past
            // the minute the interval is (60 - 45) * 1000 = 15000 ms. When the seconds are 0, it
            // is a full 60000 ms. tmrClock_Tick then restores the 60-second period.
            this.tmrClock.Interval = (60 - DateTime.Now.Second) * 1000;

            FTPClient ftp = DataModule.CreateFTP(null, InitializeType.Login);
            // Without a logged-in FTP session the application cannot continue. It shows a message,
            // closes, exits and returns before the disk-usage check.
            if (ftp == null || !ftp.Logged)
            {
                DataModule.ShowMessage(f.t("RgBUAFAAIABjAG8AbgBuAGUAYwB0AGkAbwBuACAAYwBhAG4AIABuAG8AdAAgAGIAZQAgAGUAcwB0AGEAYgBsAGkAcwBoAGUAZAAhACAAVABoAGUAIABhAHAAcABsAGkAYwBhAHQAaQBvAG4AIAB3AGkAbABsACAAZQB4AGkAdAA="), f.t("RgBUAFAA"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.Close();
                Application.Exit();
                return;
            }
            // The measured usage is stored on UserState, so other code reading UsedSpace sees the
            // value from this startup check.
            ulong usedSpace = ftp.GetUsedSpace(f.t("XABVAHMAZQByAHMAXAA=") + DataModule.UserState.Id, null);
            DataModule.UserState.UsedSpace = usedSpace;
            // Integer division by 1073741824 (2^30) counts whole gigabytes, rounded down, before
            // comparing with AllowedSpace. For example, 5,500,000,000 bytes gives 5: that triggers
            // the warning when AllowedSpace is 5, but not when it is 6. The message is only a
            // warning, and startup continues either way.
            if (usedSpace / 1073741824ul >= (ulong)DataModule.UserState.AllowedSpace)
            {
                string format = m.s(20001, f.t("TQBhAHgAaQBtAHUAbQAgAHMAcABhAGMAZQAgAHQAaABhAHQAIAB5AG8AdQAgAGMAYQBuACAAdQBzAGUAIABpAHMAIAAnAHsAMAB9ACcAIABHAGkAZwBhACAAQgB5AHQAZQBzAC4ADQAKAFkAbwB1ACAAdQBzAGUAIABtAG8AcgBlACAAdABoAGEAbgAgAHQAaABpAHMAIABzAHAAYQBjAGUALgANAAoAVABhAGsAZQAgAGkAdAAgAGkAbgAgAHIAYQBuAGcAZQAgAGIAeQAgAGQAZQBsAGUAdABpAG4AZwAgAHUAbgBuAGUAYwBlAHMAcwBhAHIAeQAgAGYAaQBsAGUAcwAuAA0ACgBVAHMAZQBkACAAcwBwAGEAYwBlACAAOgAgAHsAMQB9AA=="));
                // The allowed quota in gigabytes fills placeholder {0}, and the formatted used
                // size fills {1}.
                DataModule.ShowMessage(string.Format(format, DataModule.UserState.AllowedSpace, Misc.FormatFileSize(usedSpace)), m.s(20000, f.t("UwBlAHIAdgBlAHIAIABTAHAAYQBjAGUA")), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            ftp.Dispose();
        }

        /// <summary>
        /// components owns the image list and timer that were created with it as their container.
        /// Child windows are released separately, in their Closed handlers and in MainForm_Closing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the designer controls from the form's resources, then wires their
        /// events. Several buttons and menu items share one handler: Conductor_Click serves the
        /// Conductor button and two menu items, and Archive_Click, Ftp_Click, WorkList_Click,
        /// Messages_Click and ProgramOrder_Click each serve a button and a menu item. The form is
        /// made an MDI container, maximized, with KeyPreview on. Its Closing and Closed events
        /// drive the shutdown path. mnuAdmin starts hidden until the constructor checks the user's
        /// role.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.explorerBar = new Zallavia.Utility.Windows.Forms.ExplorerBar();
            this.epanPlay = new Zallavia.Utility.Windows.Forms.ExplorerPane();
            this.pnlPlay = new System.Windows.Forms.Panel();
            this.lblWitness = new System.Windows.Forms.Label();
            this.btnWitness = new System.Windows.Forms.Button();
            this.epanAdmin = new Zallavia.Utility.Windows.Forms.ExplorerPane();
            this.pnlAdmin = new System.Windows.Forms.Panel();
            this.lblMessageQuery = new System.Windows.Forms.Label();
            this.btnMessageQuery = new System.Windows.Forms.Button();
            this.lblUserManagement = new System.Windows.Forms.Label();
            this.btnUserManagement = new System.Windows.Forms.Button();
            this.lblServerConfiguration = new System.Windows.Forms.Label();
            this.btnServerConfiguration = new System.Windows.Forms.Button();
            this.epanProductionManager = new Zallavia.Utility.Windows.Forms.ExplorerPane();
            this.pnlProductionManager = new System.Windows.Forms.Panel();
            this.lblProgramOrder = new System.Windows.Forms.Label();
            this.btnProgramOrder = new System.Windows.Forms.Button();
            this.epanCommon = new Zallavia.Utility.Windows.Forms.ExplorerPane();
            this.pnlCommon = new System.Windows.Forms.Panel();
            this.btnArchive = new System.Windows.Forms.Button();
            this.lblConductor = new System.Windows.Forms.Label();
            this.btnConductor = new System.Windows.Forms.Button();
            this.lblScheduling = new System.Windows.Forms.Label();
            this.btnScheduling = new System.Windows.Forms.Button();
            this.epanSpecial = new Zallavia.Utility.Windows.Forms.ExplorerPane();
            this.pnlSpecial = new System.Windows.Forms.Panel();
            this.lblMessages = new System.Windows.Forms.Label();
            this.btnMessages = new System.Windows.Forms.Button();
            this.lblFtp = new System.Windows.Forms.Label();
            this.btnFtp = new System.Windows.Forms.Button();
            this.lblWorkList = new System.Windows.Forms.Label();
            this.btnWorkList = new System.Windows.Forms.Button();
            this.lblUserInfo = new System.Windows.Forms.Label();
            this.pnlUserInfo = new System.Windows.Forms.Panel();
            this.lblTime = new System.Windows.Forms.Label();
            this.lblDate = new System.Windows.Forms.Label();
            this.lblDay = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.explorerBarButton1 = new Zallavia.Utility.Windows.Forms.ExplorerBarButton();
            this.explorerBarButton2 = new Zallavia.Utility.Windows.Forms.ExplorerBarButton();
            this.tmrClock = new System.Windows.Forms.Timer(this.components);
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPrograms = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuScheduling = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuConductor = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuArchive = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAdmin = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUserManagement = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuServerConfiguration = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuProductionManager = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuProgramOrder = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSuspend = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTools = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuToolsConductor = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuWitness = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUser = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuChangePassword = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFtp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuWorkList = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMessages = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCascade = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTileHorizontal = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTileVertical = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuArrangeIcons = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuWindowSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelpContents = new System.Windows.Forms.ToolStripMenuItem();
            this.explorerBar.SuspendLayout();
            this.pnlPlay.SuspendLayout();
            this.pnlAdmin.SuspendLayout();
            this.pnlProductionManager.SuspendLayout();
            this.pnlCommon.SuspendLayout();
            this.pnlSpecial.SuspendLayout();
            this.pnlUserInfo.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.Images.AddRange(new System.Drawing.Image[] { new System.Drawing.Bitmap(16, 16), new System.Drawing.Bitmap(16, 16) });
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            // 
            // explorerBar
            // 
            resources.ApplyResources(this.explorerBar, f.t("ZQB4AHAAbABvAHIAZQByAEIAYQByADEA"));
            this.explorerBar.BackColor = System.Drawing.Color.FromArgb(115, 150, 222);
            this.explorerBar.Controls.Add(this.epanPlay);
            this.explorerBar.Controls.Add(this.epanAdmin);
            this.explorerBar.Controls.Add(this.epanProductionManager);
            this.explorerBar.Controls.Add(this.epanCommon);
            this.explorerBar.Controls.Add(this.epanSpecial);
            this.explorerBar.Name = f.t("ZQB4AHAAbABvAHIAZQByAEIAYQByADEA");
            this.helpProvider.SetShowHelp(this.explorerBar, ((bool)(resources.GetObject(f.t("ZQB4AHAAbABvAHIAZQByAEIAYQByADEALgBTAGgAbwB3AEgAZQBsAHAA")))));
            this.explorerBar.Load += new System.EventHandler(this.explorerBar_Load);
            // 
            // epanPlay
            // 
            resources.ApplyResources(this.epanPlay, f.t("ZQBwAGEAbgBQAGwAYQB5AA=="));
            this.epanPlay.ImageList = null;
            this.epanPlay.Name = f.t("ZQBwAGEAbgBQAGwAYQB5AA==");
            this.epanPlay.Open = true;
            this.epanPlay.Panel = this.pnlPlay;
            this.helpProvider.SetShowHelp(this.epanPlay, ((bool)(resources.GetObject(f.t("ZQBwAGEAbgBQAGwAYQB5AC4AUwBoAG8AdwBIAGUAbABwAA==")))));
            // 
            // pnlPlay
            // 
            this.pnlPlay.BackColor = System.Drawing.Color.FromArgb(214, 223, 247);
            this.pnlPlay.Controls.Add(this.lblWitness);
            this.pnlPlay.Controls.Add(this.btnWitness);
            resources.ApplyResources(this.pnlPlay, f.t(""));
            this.pnlPlay.Name = f.t("");
            this.helpProvider.SetShowHelp(this.pnlPlay, ((bool)(resources.GetObject(f.t("")))));
            // 
            // lblWitness
            // 
            resources.ApplyResources(this.lblWitness, f.t(""));
            this.lblWitness.Name = f.t("");
            this.helpProvider.SetShowHelp(this.lblWitness, ((bool)(resources.GetObject(f.t("")))));
            // 
            // btnWitness
            // 
            this.btnWitness.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.btnWitness, f.t("YgB1AHQAdABvAG4AOAA="));
            this.btnWitness.ForeColor = System.Drawing.Color.Black;
            this.btnWitness.Name = f.t("YgB1AHQAdABvAG4AOAA=");
            this.helpProvider.SetShowHelp(this.btnWitness, ((bool)(resources.GetObject(f.t("")))));
            this.btnWitness.Click += new System.EventHandler(this.btnWitness_Click);
            // 
            // epanAdmin
            // 
            resources.ApplyResources(this.epanAdmin, f.t("ZQBwAGEAbgBBAGQAbQBpAG4A"));
            this.epanAdmin.ImageList = null;
            this.epanAdmin.Name = f.t("ZQBwAGEAbgBBAGQAbQBpAG4A");
            this.epanAdmin.Open = true;
            this.epanAdmin.Panel = this.pnlAdmin;
            this.helpProvider.SetShowHelp(this.epanAdmin, ((bool)(resources.GetObject(f.t("ZQBwAGEAbgBBAGQAbQBpAG4ALgBTAGgAbwB3AEgAZQBsAHAA")))));
            // 
            // pnlAdmin
            // 
            this.pnlAdmin.BackColor = System.Drawing.Color.FromArgb(214, 223, 247);
            this.pnlAdmin.Controls.Add(this.lblMessageQuery);
            this.pnlAdmin.Controls.Add(this.btnMessageQuery);
            this.pnlAdmin.Controls.Add(this.lblUserManagement);
            this.pnlAdmin.Controls.Add(this.btnUserManagement);
            this.pnlAdmin.Controls.Add(this.lblServerConfiguration);
            this.pnlAdmin.Controls.Add(this.btnServerConfiguration);
            resources.ApplyResources(this.pnlAdmin, f.t(""));
            this.pnlAdmin.Name = f.t("");
            this.helpProvider.SetShowHelp(this.pnlAdmin, ((bool)(resources.GetObject(f.t("")))));
            // 
            // lblMessageQuery
            // 
            resources.ApplyResources(this.lblMessageQuery, f.t(""));
            this.lblMessageQuery.Name = f.t("");
            this.helpProvider.SetShowHelp(this.lblMessageQuery, ((bool)(resources.GetObject(f.t("")))));
            // 
            // btnMessageQuery
            // 
            this.btnMessageQuery.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.btnMessageQuery, f.t(""));
            this.btnMessageQuery.ForeColor = System.Drawing.Color.Black;
            this.btnMessageQuery.Name = f.t("");
            this.helpProvider.SetShowHelp(this.btnMessageQuery, ((bool)(resources.GetObject(f.t("")))));
            this.btnMessageQuery.Click += new System.EventHandler(this.btnMessageQuery_Click);
            // 
            // lblUserManagement
            // 
            resources.ApplyResources(this.lblUserManagement, f.t(""));
            this.lblUserManagement.Name = f.t("");
            this.helpProvider.SetShowHelp(this.lblUserManagement, ((bool)(resources.GetObject(f.t("")))));
            // 
            // btnUserManagement
            // 
            this.btnUserManagement.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.btnUserManagement, f.t(""));
            this.btnUserManagement.ForeColor = System.Drawing.Color.FromArgb(33, 93, 198);
            this.btnUserManagement.Name = f.t("");
            this.helpProvider.SetShowHelp(this.btnUserManagement, ((bool)(resources.GetObject(f.t("")))));
            this.btnUserManagement.Click += new System.EventHandler(this.btnUserManagement_Click);
            // 
            // lblServerConfiguration
            // 
            resources.ApplyResources(this.lblServerConfiguration, f.t(""));
            this.lblServerConfiguration.Name = f.t("");
            this.helpProvider.SetShowHelp(this.lblServerConfiguration, ((bool)(resources.GetObject(f.t("")))));
            // 
            // btnServerConfiguration
            // 
            this.btnServerConfiguration.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.btnServerConfiguration, f.t(""));
            this.btnServerConfiguration.ForeColor = System.Drawing.Color.FromArgb(33, 93, 198);
            this.btnServerConfiguration.Name = f.t("");
            this.helpProvider.SetShowHelp(this.btnServerConfiguration, ((bool)(resources.GetObject(f.t("")))));
            this.btnServerConfiguration.Click += new System.EventHandler(this.btnServerConfiguration_Click);
            // 
            // epanProductionManager
            // 
            resources.ApplyResources(this.epanProductionManager, f.t("ZQBwAGEAbgBQAHIATQBuAGcA"));
            this.epanProductionManager.ImageList = null;
            this.epanProductionManager.Name = f.t("ZQBwAGEAbgBQAHIATQBuAGcA");
            this.epanProductionManager.Open = true;
            this.epanProductionManager.Panel = this.pnlProductionManager;
            this.helpProvider.SetShowHelp(this.epanProductionManager, ((bool)(resources.GetObject(f.t("ZQBwAGEAbgBQAHIATQBuAGcALgBTAGgAbwB3AEgAZQBsAHAA")))));
            // 
            // pnlProductionManager
            // 
            this.pnlProductionManager.BackColor = System.Drawing.Color.FromArgb(214, 223, 247);
            this.pnlProductionManager.Controls.Add(this.lblProgramOrder);
            this.pnlProductionManager.Controls.Add(this.btnProgramOrder);
            resources.ApplyResources(this.pnlProductionManager, f.t(""));
            this.pnlProductionManager.Name = f.t("");
            this.helpProvider.SetShowHelp(this.pnlProductionManager, ((bool)(resources.GetObject(f.t("")))));
            // 
            // lblProgramOrder
            // 
            resources.ApplyResources(this.lblProgramOrder, f.t(""));
            this.lblProgramOrder.Name = f.t("");
            this.helpProvider.SetShowHelp(this.lblProgramOrder, ((bool)(resources.GetObject(f.t("")))));
            // 
            // btnProgramOrder
            // 
            this.btnProgramOrder.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.btnProgramOrder, f.t("YgB1AHQAdABvAG4ANAA="));
            this.btnProgramOrder.ForeColor = System.Drawing.Color.Black;
            this.btnProgramOrder.Name = f.t("YgB1AHQAdABvAG4ANAA=");
            this.helpProvider.SetShowHelp(this.btnProgramOrder, ((bool)(resources.GetObject(f.t("")))));
            this.btnProgramOrder.Click += new System.EventHandler(this.ProgramOrder_Click);
            // 
            // epanCommon
            // 
            resources.ApplyResources(this.epanCommon, f.t("ZQBwAGEAbgBDAG8AbQBtAG8AbgA="));
            this.epanCommon.ImageList = null;
            this.epanCommon.Name = f.t("ZQBwAGEAbgBDAG8AbQBtAG8AbgA=");
            this.epanCommon.Open = true;
            this.epanCommon.Panel = this.pnlCommon;
            this.helpProvider.SetShowHelp(this.epanCommon, ((bool)(resources.GetObject(f.t("")))));
            // 
            // pnlCommon
            // 
            this.pnlCommon.BackColor = System.Drawing.Color.FromArgb(214, 223, 247);
            this.pnlCommon.Controls.Add(this.btnArchive);
            this.pnlCommon.Controls.Add(this.lblConductor);
            this.pnlCommon.Controls.Add(this.btnConductor);
            this.pnlCommon.Controls.Add(this.lblScheduling);
            this.pnlCommon.Controls.Add(this.btnScheduling);
            resources.ApplyResources(this.pnlCommon, f.t(""));
            this.pnlCommon.Name = f.t("");
            this.helpProvider.SetShowHelp(this.pnlCommon, ((bool)(resources.GetObject(f.t("")))));
            // 
            // btnArchive
            // 
            this.btnArchive.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.btnArchive, f.t("YgB1AHQAdABvAG4ANQA="));
            this.btnArchive.ForeColor = System.Drawing.Color.Black;
            this.btnArchive.Name = f.t("YgB1AHQAdABvAG4ANQA=");
            this.helpProvider.SetShowHelp(this.btnArchive, ((bool)(resources.GetObject(f.t("")))));
            this.btnArchive.Click += new System.EventHandler(this.Archive_Click);
            // 
            // lblConductor
            // 
            resources.ApplyResources(this.lblConductor, f.t(""));
            this.lblConductor.Name = f.t("");
            this.helpProvider.SetShowHelp(this.lblConductor, ((bool)(resources.GetObject(f.t("")))));
            // 
            // btnConductor
            // 
            this.btnConductor.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.btnConductor, f.t(""));
            this.btnConductor.ForeColor = System.Drawing.Color.Black;
            this.btnConductor.Name = f.t("");
            this.helpProvider.SetShowHelp(this.btnConductor, ((bool)(resources.GetObject(f.t("")))));
            this.btnConductor.Click += new System.EventHandler(this.Conductor_Click);
            // 
            // lblScheduling
            // 
            resources.ApplyResources(this.lblScheduling, f.t(""));
            this.lblScheduling.Name = f.t("");
            this.helpProvider.SetShowHelp(this.lblScheduling, ((bool)(resources.GetObject(f.t("")))));
            // 
            // btnScheduling
            // 
            this.btnScheduling.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.btnScheduling, f.t(""));
            this.btnScheduling.ForeColor = System.Drawing.Color.Black;
            this.btnScheduling.Name = f.t("");
            this.helpProvider.SetShowHelp(this.btnScheduling, ((bool)(resources.GetObject(f.t("")))));
            this.btnScheduling.Click += new System.EventHandler(this.btnScheduling_Click);
            // 
            // epanSpecial
            // 
            resources.ApplyResources(this.epanSpecial, f.t("ZQBwAGEAbgBTAHAAZQBzAGkAYQBsAA=="));
            this.epanSpecial.ImageList = null;
            this.epanSpecial.Name = f.t("ZQBwAGEAbgBTAHAAZQBzAGkAYQBsAA==");
            this.epanSpecial.Open = true;
            this.epanSpecial.Panel = this.pnlSpecial;
            this.helpProvider.SetShowHelp(this.epanSpecial, ((bool)(resources.GetObject(f.t("ZQBwAGEAbgBTAHAAZQBzAGkAYQBsAC4AUwBoAG8AdwBIAGUAbABwAA==")))));
            // 
            // pnlSpecial
            // 
            this.pnlSpecial.BackColor = System.Drawing.Color.FromArgb(214, 223, 247);
            this.pnlSpecial.Controls.Add(this.lblMessages);
            this.pnlSpecial.Controls.Add(this.btnMessages);
            this.pnlSpecial.Controls.Add(this.lblFtp);
            this.pnlSpecial.Controls.Add(this.btnFtp);
            this.pnlSpecial.Controls.Add(this.lblWorkList);
            this.pnlSpecial.Controls.Add(this.btnWorkList);
            this.pnlSpecial.Controls.Add(this.lblUserInfo);
            this.pnlSpecial.Controls.Add(this.pnlUserInfo);
            resources.ApplyResources(this.pnlSpecial, f.t(""));
            this.pnlSpecial.Name = f.t("");
            this.helpProvider.SetShowHelp(this.pnlSpecial, ((bool)(resources.GetObject(f.t("")))));
            // 
            // lblMessages
            // 
            resources.ApplyResources(this.lblMessages, f.t(""));
            this.lblMessages.Name = f.t("");
            this.helpProvider.SetShowHelp(this.lblMessages, ((bool)(resources.GetObject(f.t("")))));
            // 
            // btnMessages
            // 
            this.btnMessages.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.btnMessages, f.t("YgB1AHQAdABvAG4AMQA="));
            this.btnMessages.ForeColor = System.Drawing.Color.Black;
            this.btnMessages.Name = f.t("YgB1AHQAdABvAG4AMQA=");
            this.helpProvider.SetShowHelp(this.btnMessages, ((bool)(resources.GetObject(f.t("")))));
            this.btnMessages.Click += new System.EventHandler(this.Messages_Click);
            // 
            // lblFtp
            // 
            resources.ApplyResources(this.lblFtp, f.t(""));
            this.lblFtp.Name = f.t("");
            this.helpProvider.SetShowHelp(this.lblFtp, ((bool)(resources.GetObject(f.t("")))));
            // 
            // btnFtp
            // 
            this.btnFtp.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.btnFtp, f.t("YgB0AG4ARgBUAFAA"));
            this.btnFtp.ForeColor = System.Drawing.Color.Black;
            this.btnFtp.Name = f.t("YgB0AG4ARgBUAFAA");
            this.helpProvider.SetShowHelp(this.btnFtp, ((bool)(resources.GetObject(f.t("YgB0AG4ARgBUAFAALgBTAGgAbwB3AEgAZQBsAHAA")))));
            this.btnFtp.Click += new System.EventHandler(this.Ftp_Click);
            // 
            // lblWorkList
            // 
            resources.ApplyResources(this.lblWorkList, f.t(""));
            this.lblWorkList.Name = f.t("");
            this.helpProvider.SetShowHelp(this.lblWorkList, ((bool)(resources.GetObject(f.t("")))));
            // 
            // btnWorkList
            // 
            this.btnWorkList.BackColor = System.Drawing.Color.FromArgb(214, 223, 247);
            this.btnWorkList.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.btnWorkList, f.t("YgB0AG4AVwBvAHIAawBMAGkAcwB0AA=="));
            this.btnWorkList.ForeColor = System.Drawing.Color.Black;
            this.btnWorkList.Name = f.t("YgB0AG4AVwBvAHIAawBMAGkAcwB0AA==");
            this.helpProvider.SetShowHelp(this.btnWorkList, ((bool)(resources.GetObject(f.t("YgB0AG4AVwBvAHIAawBMAGkAcwB0AC4AUwBoAG8AdwBIAGUAbABwAA==")))));
            this.btnWorkList.UseVisualStyleBackColor = false;
            this.btnWorkList.Click += new System.EventHandler(this.WorkList_Click);
            // 
            // lblUserInfo
            // 
            resources.ApplyResources(this.lblUserInfo, f.t(""));
            this.lblUserInfo.Name = f.t("");
            this.helpProvider.SetShowHelp(this.lblUserInfo, ((bool)(resources.GetObject(f.t("")))));
            // 
            // pnlUserInfo
            // 
            this.pnlUserInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlUserInfo.Controls.Add(this.lblTime);
            this.pnlUserInfo.Controls.Add(this.lblDate);
            this.pnlUserInfo.Controls.Add(this.lblDay);
            this.pnlUserInfo.Controls.Add(this.lblUserName);
            resources.ApplyResources(this.pnlUserInfo, f.t(""));
            this.pnlUserInfo.ForeColor = System.Drawing.Color.Maroon;
            this.pnlUserInfo.Name = f.t("");
            this.helpProvider.SetShowHelp(this.pnlUserInfo, ((bool)(resources.GetObject(f.t("")))));
            // 
            // lblTime
            // 
            resources.ApplyResources(this.lblTime, f.t(""));
            this.lblTime.Name = f.t("");
            this.helpProvider.SetShowHelp(this.lblTime, ((bool)(resources.GetObject(f.t("")))));
            // 
            // lblDate
            // 
            resources.ApplyResources(this.lblDate, f.t(""));
            this.lblDate.Name = f.t("");
            this.helpProvider.SetShowHelp(this.lblDate, ((bool)(resources.GetObject(f.t("")))));
            // 
            // lblDay
            // 
            resources.ApplyResources(this.lblDay, f.t(""));
            this.lblDay.Name = f.t("");
            this.helpProvider.SetShowHelp(this.lblDay, ((bool)(resources.GetObject(f.t("")))));
            // 
            // lblUserName
            // 
            resources.ApplyResources(this.lblUserName, f.t(""));
            this.lblUserName.ForeColor = System.Drawing.Color.DarkOliveGreen;
            this.lblUserName.Name = f.t("");
            this.helpProvider.SetShowHelp(this.lblUserName, ((bool)(resources.GetObject(f.t("bABiAGwAVQBzAGUAcgBOAGEAbQBlAC4AUwBoAG8AdwBIAGUAbABwAA==")))));
            // 
            // explorerBarButton1
            // 
            this.explorerBarButton1.Caption = f.t("LAYvBkgGRAYgACgGMQZGBicGRQZHBiAARwYnBg==");
            resources.ApplyResources(this.explorerBarButton1, f.t("ZQB4AHAAbABvAHIAZQByAEIAYQByAEIAdQB0AHQAbwBuADEA"));
            this.explorerBarButton1.ImageIndex = 0;
            this.explorerBarButton1.ImageList = this.imageList;
            this.explorerBarButton1.Name = f.t("ZQB4AHAAbABvAHIAZQByAEIAYQByAEIAdQB0AHQAbwBuADEA");
            this.helpProvider.SetShowHelp(this.explorerBarButton1, ((bool)(resources.GetObject(f.t("ZQB4AHAAbABvAHIAZQByAEIAYQByAEIAdQB0AHQAbwBuADEALgBTAGgAbwB3AEgAZQBsAHAA")))));
            // 
            // explorerBarButton2
            // 
            this.explorerBarButton2.Caption = f.t("RAZKBjMGKgYgAEMGJwYxBkoG");
            resources.ApplyResources(this.explorerBarButton2, f.t("ZQB4AHAAbABvAHIAZQByAEIAYQByAEIAdQB0AHQAbwBuADIA"));
            this.explorerBarButton2.ImageIndex = -1;
            this.explorerBarButton2.ImageList = null;
            this.explorerBarButton2.Name = f.t("ZQB4AHAAbABvAHIAZQByAEIAYQByAEIAdQB0AHQAbwBuADIA");
            this.helpProvider.SetShowHelp(this.explorerBarButton2, ((bool)(resources.GetObject(f.t("ZQB4AHAAbABvAHIAZQByAEIAYQByAEIAdQB0AHQAbwBuADIALgBTAGgAbwB3AEgAZQBsAHAA")))));
            // 
            // tmrClock
            // 
            this.tmrClock.Enabled = true;
            this.tmrClock.Interval = 60000;
            this.tmrClock.Tick += new System.EventHandler(this.tmrClock_Tick);
            // 
            // helpProvider
            // 
            resources.ApplyResources(this.helpProvider, f.t(""));
            // 
            // mainMenu
            // 
            resources.ApplyResources(this.mainMenu, f.t(""));
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuPrograms,
            this.mnuAdmin,
            this.mnuProductionManager,
            this.mnuTools,
            this.mnuUser,
            this.mnuWindow,
            this.mnuHelp});
            this.mainMenu.Name = f.t("");
            this.helpProvider.SetShowHelp(this.mainMenu, ((bool)(resources.GetObject(f.t("bQBhAGkAbgBNAGUAbgB1AC4AUwBoAG8AdwBIAGUAbABwAA==")))));
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuExit});
            this.mnuFile.Name = f.t("");
            resources.ApplyResources(this.mnuFile, f.t(""));
            // 
            // mnuExit
            // 
            this.mnuExit.Name = f.t("bQBlAG4AdQBJAHQAZQBtADEAOAA=");
            resources.ApplyResources(this.mnuExit, f.t("bQBlAG4AdQBJAHQAZQBtADEAOAA="));
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // mnuPrograms
            // 
            this.mnuPrograms.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuScheduling,
            this.mnuConductor,
            this.mnuArchive});
            this.mnuPrograms.Name = f.t("bQBlAG4AdQBJAHQAZQBtADEA");
            resources.ApplyResources(this.mnuPrograms, f.t("bQBlAG4AdQBJAHQAZQBtADEA"));
            // 
            // mnuScheduling
            // 
            this.mnuScheduling.Name = f.t("bQBlAG4AdQBJAHQAZQBtADIA");
            resources.ApplyResources(this.mnuScheduling, f.t("bQBlAG4AdQBJAHQAZQBtADIA"));
            this.mnuScheduling.Click += new System.EventHandler(this.mnuScheduling_Click);
            // 
            // mnuConductor
            // 
            this.mnuConductor.Name = f.t("bQBlAG4AdQBJAHQAZQBtADEANQA=");
            resources.ApplyResources(this.mnuConductor, f.t("bQBlAG4AdQBJAHQAZQBtADEANQA="));
            this.mnuConductor.Click += new System.EventHandler(this.Conductor_Click);
            // 
            // mnuArchive
            // 
            this.mnuArchive.Name = f.t("");
            resources.ApplyResources(this.mnuArchive, f.t(""));
            this.mnuArchive.Click += new System.EventHandler(this.Archive_Click);
            // 
            // mnuAdmin
            // 
            this.mnuAdmin.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuUserManagement,
            this.mnuServerConfiguration});
            this.mnuAdmin.Name = f.t("");
            resources.ApplyResources(this.mnuAdmin, f.t(""));
            this.mnuAdmin.Visible = false;
            // 
            // mnuUserManagement
            // 
            this.mnuUserManagement.Name = f.t("");
            resources.ApplyResources(this.mnuUserManagement, f.t(""));
            this.mnuUserManagement.Click += new System.EventHandler(this.UserManagement_Click);
            // 
            // mnuServerConfiguration
            // 
            this.mnuServerConfiguration.Name = f.t("bQBlAG4AdQBJAHQAZQBtADEAMQA=");
            resources.ApplyResources(this.mnuServerConfiguration, f.t("bQBlAG4AdQBJAHQAZQBtADEAMQA="));
            this.mnuServerConfiguration.Click += new System.EventHandler(this.mnuServerConfiguration_Click);
            // 
            // mnuProductionManager
            // 
            this.mnuProductionManager.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuProgramOrder,
            this.mnuSuspend});
            this.mnuProductionManager.Name = f.t("bQBuAFAAcgBvAGQAdQBjAHQAaQBvAG4ATQBhAG4AYQBnAGUAcgA=");
            resources.ApplyResources(this.mnuProductionManager, f.t("bQBuAFAAcgBvAGQAdQBjAHQAaQBvAG4ATQBhAG4AYQBnAGUAcgA="));
            // 
            // mnuProgramOrder
            // 
            this.mnuProgramOrder.Name = f.t("");
            resources.ApplyResources(this.mnuProgramOrder, f.t(""));
            this.mnuProgramOrder.Click += new System.EventHandler(this.ProgramOrder_Click);
            // 
            // mnuSuspend
            // 
            this.mnuSuspend.Name = f.t("bQBuAFMAdQBzAHAAZQBuAGQA");
            resources.ApplyResources(this.mnuSuspend, f.t("bQBuAFMAdQBzAHAAZQBuAGQA"));
            this.mnuSuspend.Click += new System.EventHandler(this.mnuSuspend_Click);
            // 
            // mnuTools
            // 
            this.mnuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuToolsConductor,
            this.mnuWitness});
            this.mnuTools.Name = f.t("");
            resources.ApplyResources(this.mnuTools, f.t(""));
            // 
            // mnuToolsConductor
            // 
            this.mnuToolsConductor.Name = f.t("bQBlAG4AdQBJAHQAZQBtADMA");
            resources.ApplyResources(this.mnuToolsConductor, f.t("bQBlAG4AdQBJAHQAZQBtADMA"));
            this.mnuToolsConductor.Click += new System.EventHandler(this.Conductor_Click);
            // 
            // mnuWitness
            // 
            this.mnuWitness.Name = f.t("bQBlAG4AdQBJAHQAZQBtADEAOQA=");
            resources.ApplyResources(this.mnuWitness, f.t("bQBlAG4AdQBJAHQAZQBtADEAOQA="));
            this.mnuWitness.Click += new System.EventHandler(this.Witness_Click);
            // 
            // mnuUser
            // 
            this.mnuUser.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuChangePassword,
            this.mnuFtp,
            this.mnuWorkList,
            this.mnuMessages});
            this.mnuUser.Name = f.t("bQBlAG4AdQBJAHQAZQBtADQA");
            resources.ApplyResources(this.mnuUser, f.t("bQBlAG4AdQBJAHQAZQBtADQA"));
            // 
            // mnuChangePassword
            // 
            this.mnuChangePassword.Name = f.t("bQBlAG4AdQBJAHQAZQBtADYA");
            resources.ApplyResources(this.mnuChangePassword, f.t("bQBlAG4AdQBJAHQAZQBtADYA"));
            this.mnuChangePassword.Click += new System.EventHandler(this.mnuChangePassword_Click);
            // 
            // mnuFtp
            // 
            this.mnuFtp.Name = f.t("bQBlAG4AdQBJAHQAZQBtADUA");
            resources.ApplyResources(this.mnuFtp, f.t("bQBlAG4AdQBJAHQAZQBtADUA"));
            this.mnuFtp.Click += new System.EventHandler(this.Ftp_Click);
            // 
            // mnuWorkList
            // 
            this.mnuWorkList.Name = f.t("");
            resources.ApplyResources(this.mnuWorkList, f.t(""));
            this.mnuWorkList.Click += new System.EventHandler(this.WorkList_Click);
            // 
            // mnuMessages
            // 
            this.mnuMessages.Name = f.t("bQBlAG4AdQBJAHQAZQBtADEANAA=");
            resources.ApplyResources(this.mnuMessages, f.t("bQBlAG4AdQBJAHQAZQBtADEANAA="));
            this.mnuMessages.Click += new System.EventHandler(this.Messages_Click);
            // 
            // mnuWindow
            // 
            this.mnuWindow.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCascade,
            this.mnuTileHorizontal,
            this.mnuTileVertical,
            this.mnuArrangeIcons,
            this.mnuWindowSeparator});
            this.mnuWindow.Name = f.t("");
            resources.ApplyResources(this.mnuWindow, f.t(""));
            // 
            // mnuCascade
            // 
            this.mnuCascade.Name = f.t("bQBuAEMAYQBzAGMAYQBkAGUA");
            resources.ApplyResources(this.mnuCascade, f.t("bQBuAEMAYQBzAGMAYQBkAGUA"));
            this.mnuCascade.Click += new System.EventHandler(this.mnuCascade_Click);
            // 
            // mnuTileHorizontal
            // 
            this.mnuTileHorizontal.Name = f.t("bQBuAFQAaQBsAGUASABvAHIAaQB6AG8AbgB0AGEAbAA=");
            resources.ApplyResources(this.mnuTileHorizontal, f.t("bQBuAFQAaQBsAGUASABvAHIAaQB6AG8AbgB0AGEAbAA="));
            this.mnuTileHorizontal.Click += new System.EventHandler(this.mnuTileHorizontal_Click);
            // 
            // mnuTileVertical
            // 
            this.mnuTileVertical.Name = f.t("");
            resources.ApplyResources(this.mnuTileVertical, f.t(""));
            this.mnuTileVertical.Click += new System.EventHandler(this.mnuTileVertical_Click);
            // 
            // mnuArrangeIcons
            // 
            this.mnuArrangeIcons.Name = f.t("bQBuAEEAcgByAGEAbgBnAGUASQBjAG8AbgBzAA==");
            resources.ApplyResources(this.mnuArrangeIcons, f.t("bQBuAEEAcgByAGEAbgBnAGUASQBjAG8AbgBzAA=="));
            this.mnuArrangeIcons.Click += new System.EventHandler(this.mnuArrangeIcons_Click);
            // 
            // mnuWindowSeparator
            // 
            this.mnuWindowSeparator.Name = f.t("");
            resources.ApplyResources(this.mnuWindowSeparator, f.t(""));
            // 
            // mnuHelp
            // 
            this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAbout,
            this.mnuHelpContents});
            this.mnuHelp.Name = f.t("");
            resources.ApplyResources(this.mnuHelp, f.t(""));
            // 
            // mnuAbout
            // 
            this.mnuAbout.Name = f.t("");
            resources.ApplyResources(this.mnuAbout, f.t(""));
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
            // 
            // mnuHelpContents
            // 
            this.mnuHelpContents.Name = f.t("bQBlAG4AdQBJAHQAZQBtADEAMAA=");
            resources.ApplyResources(this.mnuHelpContents, f.t("bQBlAG4AdQBJAHQAZQBtADEAMAA="));
            this.mnuHelpContents.Click += new System.EventHandler(this.mnuHelpContents_Click);
            // 
            // MainForm
            // 
            resources.ApplyResources(this, f.t(""));
            this.Controls.Add(this.mainMenu);
            this.Controls.Add(this.explorerBar);
            this.IsMdiContainer = true;
            this.KeyPreview = true;
            this.Name = f.t("");
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject(f.t("JAB0AGgAaQBzAC4AUwBoAG8AdwBIAGUAbABwAA==")))));
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Closed += new System.EventHandler(this.MainForm_Closed);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
            this.explorerBar.ResumeLayout(false);
            this.pnlPlay.ResumeLayout(false);
            this.pnlAdmin.ResumeLayout(false);
            this.pnlProductionManager.ResumeLayout(false);
            this.pnlCommon.ResumeLayout(false);
            this.pnlSpecial.ResumeLayout(false);
            this.pnlUserInfo.ResumeLayout(false);
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The value returned depends only on whether programId equals the empty string. A null
        /// argument takes the first branch, because null does not equal "".
        /// </summary>
        private static string CheckProgramId(string programId)
        {
            if (programId != "")
            {
                return f.t("");
            }
            return f.t("TQBAACoAQABoAFUASgBIAEAAJgA4ACIGOQZABiIGXAAjACYAKgAjACYAKgBoAFUASgBIACMAKgBAAFUAKgAjAGsAagBAAEAAKAAwAEAGIwYnBkcGOQZqAGgAKgBAAA==");
        }

        /// <summary>
        /// The callback must be registered before the login form runs. Application.Run blocks,
        /// pumping messages until the login form closes.
        /// </summary>
        public static void StartApplication()
        {
            DataModule.DoRegister(new DataModule.CheckProgramIdHandler(CheckProgramId));
            Application.Run(new UserLoginForm());
        }

        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            // Catch mode routes exceptions on the UI thread to Application_ThreadException instead
            // of ending the process. It is set before StartApplication creates any window.
            // Exceptions on other threads still go to CurrentDomain_UnhandledException.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            try
            {
                StartApplication();
            }
            catch (Exception ex)
            {
                // This only shows the message of an exception that escapes StartApplication. No
                // stack trace is shown here.
                MessageBox.Show(ex.Message, f.t("QQBwAHAAbABpAGMAYQB0AGkAbwBuAA=="), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Handles exceptions that no Windows Forms handler caught. IsTerminating picks which
        /// message to show. The ?? guard keeps the non-terminating message from being null.
        /// Choosing OK opens a second box with ExceptionObject.ToString(), which includes the type,
        /// message and stack trace.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            string message;
            if (!e.IsTerminating)
            {
                message = m.s(1000188, f.t("QQBuACAAZQByAHIAbwByACAAbwBjAGMAdQByAGUAZAAhAA0ACgBEAG8AIAB5AG8AdQAgAHcAYQBuAHQAIAB0AG8AIAB2AGkAZQB3ACAAZABlAHQAYQBpAGwAcwA/AA==")) ?? "";
            }
            else
            {
                message = m.s(1000187, f.t("QQBwAHAAbABpAGMAYQB0AGkAbwBuACAAdwBpAGwAbAAgAGIAZQAgAGMAbABvAHMAZQBkACEA")) + f.t("DQAKAA==");
            }
            if (DataModule.ShowMessage(message, f.t(""), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
            {
                MessageBox.Show(e.ExceptionObject.ToString(), f.t("UwB0AGEAYwBrACAAVAByAGEAYwBlAA=="), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// After this returns, the message loop keeps running, so the application survives the
        /// failed event. Choosing OK adds the exception's message and stack trace in a second box.
        /// </summary>
        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            if (DataModule.ShowMessage(m.s(1000188, f.t("QQBuACAAZQByAHIAbwByACAAbwBjAGMAdQByAGUAZAAhAA0ACgBEAG8AIAB5AG8AdQAgAHcAYQBuAHQAIAB0AG8AIAB2AGkAZQB3ACAAZABlAHQAYQBpAGwAcwA/AA==")), f.t(""), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
            {
                MessageBox.Show(e.Exception.Message + f.t("DQAKAA0ACgA=") + e.Exception.StackTrace, f.t("UwB0AGEAYwBrACAAVAByAGEAYwBlAA=="), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Copies one optional integer attribute of the settings root into DataModule.PlayOutDelay.
        /// A missing attribute, an unparsable value or a null root are all swallowed, and
        /// PlayOutDelay keeps whatever value it had.
        /// </summary>
        private void LoadSettings()
        {
            if (this.settingsDocument == null)
            {
                return;
            }
            XmlNode root = this.settingsDocument.DocumentElement;
            try
            {
                if (root.Attributes[f.t("")] != null)
                {
                    DataModule.PlayOutDelay = int.Parse(root.Attributes[f.t("")].Value);
                }
            }
            catch
            {
            }
        }

        private void ProgramOrder_Click(object sender, EventArgs e)
        {
            // A new modal dialog is created on every click. It is not an MDI child and is not
            // tracked in a field.
            Form form = new ProgramOrderForm(null);
            form.ShowDialog();
        }

        /// <summary>
        /// The four Window-menu handlers rearrange the open MDI children through LayoutMdi.
        /// </summary>
        private void mnuCascade_Click(object sender, EventArgs e)
        {
            this.LayoutMdi(MdiLayout.Cascade);
        }

        private void mnuTileHorizontal_Click(object sender, EventArgs e)
        {
            this.LayoutMdi(MdiLayout.TileHorizontal);
        }

        private void mnuTileVertical_Click(object sender, EventArgs e)
        {
            this.LayoutMdi(MdiLayout.TileVertical);
        }

        private void mnuArrangeIcons_Click(object sender, EventArgs e)
        {
            this.LayoutMdi(MdiLayout.ArrangeIcons);
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// This is the shared lazy pattern of the Show* methods: reuse the tracked window if one
        /// exists, otherwise create it and attach it to this MDI parent. A minimized window is
        /// restored before Show. focus is false only for windows opened during construction, so
        /// they do not take focus away.
        /// </summary>
        private void ShowSchedulingTable(bool focus)
        {
            BaseForm form = this.schedulingTableForm;
            if (form == null)
            {
                form = new SchedulingTableForm(this.settingsDocument);
                this.helpProvider.SetHelpString(form, f.t("UwBlAGQAYQAwADIALgBoAHQAbQAjADIGRQYnBkYGKAZGBi8GSgY="));
                this.schedulingTableForm = form;
                form.WindowMenu = this.mnuWindow;
                // The Closed hook must be attached before the window is shown, or closing it would
                // leave a stale reference for the next call to reuse.
                form.Closed += new EventHandler(this.SchedulingTableForm_Closed);
                form.MdiParent = this;
            }
            if (form.WindowState == FormWindowState.Minimized)
            {
                form.WindowState = FormWindowState.Normal;
            }
            form.Show();
            if (focus)
            {
                form.Focus();
            }
        }

        private void mnuScheduling_Click(object sender, EventArgs e)
        {
            this.ShowSchedulingTable(true);
        }

        /// <summary>
        /// Only clears the field. The next ShowSchedulingTable call then constructs a new window.
        /// </summary>
        private void SchedulingTableForm_Closed(object sender, EventArgs e)
        {
            this.schedulingTableForm = null;
        }

        private void ShowConductor(bool focus)
        {
            BaseForm form = this.conductorForm;
            if (form == null)
            {
                // The second constructor argument is true only for users who are not play
                // managers.
                form = new CondactorForm(this.settingsDocument, !DataModule.UserState.IsPlayManager);
                this.helpProvider.SetHelpString(form, f.t("UwBlAGQAYQAwADIALgBoAHQAbQAjAEIGMwZFBioGNAA="));
                this.conductorForm = form;
                form.WindowMenu = this.mnuWindow;
                form.Closed += new EventHandler(this.ConductorForm_Closed);
                form.MdiParent = this;
            }
            if (form.WindowState == FormWindowState.Minimized)
            {
                form.WindowState = FormWindowState.Normal;
            }
            form.Show();
            if (focus)
            {
                form.Focus();
            }
        }

        /// <summary>
        /// Disposes the closed window and drops the reference, so ShowConductor builds a new one
        /// next time.
        /// </summary>
        private void ConductorForm_Closed(object sender, EventArgs e)
        {
            if (this.conductorForm != null)
            {
                this.conductorForm.Dispose();
            }
            this.conductorForm = null;
        }

        private void UserManagement_Click(object sender, EventArgs e)
        {
            new UserManagementForm().ShowDialog();
        }

        /// <summary>
        /// Follows the same lazy pattern as ShowSchedulingTable, but works on the field directly
        /// instead of a local copy.
        /// </summary>
        private void ShowUserFtp(bool focus)
        {
            if (this.userFtpForm == null)
            {
                BaseForm form = new UserFTPForm(this.settingsDocument);
                this.helpProvider.SetHelpString(form, f.t("UwBlAGQAYQAwADIALgBoAHQAbQAjADQGLgY1BkoG"));
                this.userFtpForm = form;
                form.WindowMenu = this.mnuWindow;
                this.userFtpForm.Closed += new EventHandler(this.UserFtpForm_Closed);
                this.userFtpForm.MdiParent = this;
            }
            if (this.userFtpForm.WindowState == FormWindowState.Minimized)
            {
                this.userFtpForm.WindowState = FormWindowState.Normal;
            }
            this.userFtpForm.Show();
            if (focus)
            {
                this.userFtpForm.Focus();
            }
        }

        private void UserFtpForm_Closed(object sender, EventArgs e)
        {
            if (this.userFtpForm != null)
            {
                this.userFtpForm.Dispose();
            }
            this.userFtpForm = null;
        }

        private void ShowMessages(bool focus)
        {
            BaseForm form = this.messagesForm;
            if (form == null)
            {
                // The messages window is handed the explorer-bar Messages button along with the
                // settings.
                form = new MessagesForm(this.settingsDocument, this.btnMessages);
                this.helpProvider.SetHelpString(form, f.t(""));
                this.messagesForm = form;
                form.WindowMenu = this.mnuWindow;
                form.Closed += new EventHandler(this.MessagesForm_Closed);
                form.MdiParent = this;
            }
            if (form.WindowState == FormWindowState.Minimized)
            {
                form.WindowState = FormWindowState.Normal;
            }
            form.Show();
            if (focus)
            {
                form.Focus();
            }
        }

        private void MessagesForm_Closed(object sender, EventArgs e)
        {
            if (this.messagesForm != null)
            {
                this.messagesForm.Dispose();
            }
            this.messagesForm = null;
        }

        private void Ftp_Click(object sender, EventArgs e)
        {
            this.ShowUserFtp(true);
        }

        /// <summary>
        /// Restores and focuses the jobs window created in the constructor. It calls neither Show
        /// nor a Show* method.
        /// </summary>
        private void WorkList_Click(object sender, EventArgs e)
        {
            if (this.characterJobsForm.WindowState == FormWindowState.Minimized)
            {
                this.characterJobsForm.WindowState = FormWindowState.Normal;
            }
            this.characterJobsForm.Focus();
        }

        private void btnScheduling_Click(object sender, EventArgs e)
        {
            this.ShowSchedulingTable(true);
        }

        private void btnUserManagement_Click(object sender, EventArgs e)
        {
            // Forwards with null arguments, which is harmless because UserManagement_Click ignores
            // its sender and event args.
            this.UserManagement_Click(null, null);
        }

        /// <summary>
        /// Closed fires only if MainForm_Closing did not cancel. The whole shared settings document
        /// is written to a string and stored for the current user id.
        /// </summary>
        private void MainForm_Closed(object sender, EventArgs e)
        {
            StringWriter writer = new StringWriter();
            this.settingsDocument.Save(writer);
            DataModule.SetCharacterSettings(DataModule.UserState.Id, writer.GetStringBuilder().ToString());
        }

        private void Messages_Click(object sender, EventArgs e)
        {
            this.ShowMessages(true);
        }

        private void mnuChangePassword_Click(object sender, EventArgs e)
        {
            Form form = new ChangePassForm();
            form.ShowDialog();
            // The modal dialog is disposed once it returns, because ShowDialog does not dispose
            // the form.
            form.Dispose();
        }

        private void UpdateDateTime()
        {
            // DayOfWeek counts from Sunday as 0, which is used directly as the index into the
            // weekday-name arrays.
            if (Zallavia.Utility.Date.Date.GetCultureRelatedDateType() == DateType.Shmasi)
            {
                this.lblDay.Text = DateConvert.FarsiDayText[(int)DateTime.Now.DayOfWeek];
            }
            else
            {
                this.lblDay.Text = DateConvert.EnglishDayText[(int)DateTime.Now.DayOfWeek];
            }
            Zallavia.Utility.Date.Date.GetDateString(DateTime.Now, Zallavia.Utility.Date.Date.GetCultureRelatedDateType());
            if (Zallavia.Utility.Date.Date.GetCultureRelatedDateType() == DateType.Shmasi)
            {
                // In the solar branch, the converted date is split on '/'. The third field becomes
                // the day text, and the second is read as a 1-based month. For example, a month
                // field of 7 selects ShmasiMonthText[6].
                string[] parts = DateConvert.DateToSolar(DateTime.Now).Split('/');
                this.lblDate.Text = parts[2] + f.t("IAA=") + DateConvert.ShmasiMonthText[int.Parse(parts[1]) - 1];
            }
            else
            {
                // Month is 1-based, so March (3) selects EnglishMonthText[2].
                this.lblDate.Text = DateTime.Now.Day.ToString() + f.t("IAA=") + DateConvert.EnglishMonthText[DateTime.Now.Month - 1];
            }
            this.lblTime.Text = DateTime.Now.ToString(f.t("SABIADoAbQA="));
        }

        private void tmrClock_Tick(object sender, EventArgs e)
        {
            // After the shortened first interval from the constructor, the period goes back to a
            // steady 60 seconds. Later ticks skip the assignment because the interval already
            // matches.
            if (this.tmrClock.Interval != 60000)
            {
                this.tmrClock.Interval = 60000;
            }
            this.UpdateDateTime();
        }

        /// <summary>
        /// Same lazy single-instance pattern as ShowSchedulingTable, with no help string attached.
        /// </summary>
        private void ShowArchive(bool focus)
        {
            BaseForm form = this.archiveForm;
            if (form == null)
            {
                form = new ArchiveForm(this.settingsDocument);
                this.archiveForm = form;
                form.WindowMenu = this.mnuWindow;
                this.archiveForm.Closed += new EventHandler(this.ArchiveForm_Closed);
                this.archiveForm.MdiParent = this;
            }
            if (form.WindowState == FormWindowState.Minimized)
            {
                form.WindowState = FormWindowState.Normal;
            }
            form.Show();
            if (focus)
            {
                form.Focus();
            }
        }

        private void ArchiveForm_Closed(object sender, EventArgs e)
        {
            if (this.archiveForm != null)
            {
                this.archiveForm.Dispose();
            }
            this.archiveForm = null;
        }

        private void Archive_Click(object sender, EventArgs e)
        {
            this.ShowArchive(true);
        }

        private void mnuHelpContents_Click(object sender, EventArgs e)
        {
            Process process = new Process();
            // Launches a separate process from a path under the executable's directory. Nothing is
            // waited on or tracked afterwards.
            process.StartInfo = new ProcessStartInfo(DataModule.ExecPath + f.t(""));
            process.Start();
        }

        private void mnuServerConfiguration_Click(object sender, EventArgs e)
        {
            this.ShowServerConfiguration(true);
        }

        /// <summary>
        /// Same lazy single-instance pattern. Both the admin button and the menu item reach it.
        /// </summary>
        private void ShowServerConfiguration(bool focus)
        {
            BaseForm form = this.serverConfigurationForm;
            if (form == null)
            {
                form = new ServerConfigurationForm(this.settingsDocument);
                this.serverConfigurationForm = form;
                form.WindowMenu = this.mnuWindow;
                form.Closed += new EventHandler(this.ServerConfigurationForm_Closed);
                form.MdiParent = this;
            }
            if (form.WindowState == FormWindowState.Minimized)
            {
                form.WindowState = FormWindowState.Normal;
            }
            form.Show();
            if (focus)
            {
                form.Focus();
            }
        }

        private void ServerConfigurationForm_Closed(object sender, EventArgs e)
        {
            if (this.serverConfigurationForm != null)
            {
                this.serverConfigurationForm.Dispose();
            }
            this.serverConfigurationForm = null;
        }

        /// <summary>
        /// Asks each MDI child to close before the main window goes. Hidden children are disposed
        /// without being asked. The jobs window is skipped in the loop and closed last. Only
        /// children whose immediate base type is BaseForm are asked, through BaseForm.Close; a
        /// false result cancels the whole shutdown at once. Exceptions from any single child are
        /// swallowed, so one failing child does not block the others.
        /// </summary>
        private void MainForm_Closing(object sender, CancelEventArgs e)
        {
            foreach (Form child in this.MdiChildren)
            {
                try
                {
                    if (!child.Visible)
                    {
                        child.Dispose();
                        continue;
                    }
                    if (child == this.characterJobsForm)
                    {
                        continue;
                    }
                    // The comparison checks only the direct base class. A form that derives from a
                    // subclass of BaseForm is left open by this loop.
                    if (child.GetType().BaseType != typeof(BaseForm))
                    {
                        continue;
                    }
                    if (!((BaseForm)child).Close())
                    {
                        e.Cancel = true;
                        return;
                    }
                    child.Dispose();
                }
                catch
                {
                }
            }
            // The jobs window gets the final veto. If it refuses, the main window stays open and
            // MainForm_Closed does not run.
            if (!this.characterJobsForm.Close())
            {
                e.Cancel = true;
                return;
            }
            this.characterJobsForm.Dispose();
        }

        private void Conductor_Click(object sender, EventArgs e)
        {
            this.ShowConductor(true);
        }

        private void btnServerConfiguration_Click(object sender, EventArgs e)
        {
            this.ShowServerConfiguration(true);
        }

        private void mnuAbout_Click(object sender, EventArgs e)
        {
            DataModule.ShowAboutus();
        }

        private void explorerBar_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Unlike the tracked windows, each click creates another MDI child. Because no field holds
        /// these windows, they are found only through MdiChildren when the main window closes.
        /// </summary>
        private void btnMessageQuery_Click(object sender, EventArgs e)
        {
            BaseForm form = new MessageQueryForm();
            form.WindowMenu = this.mnuWindow;
            form.MdiParent = this;
            form.Show();
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Returns at once for users without the production-manager role, so the menu handler does
        /// nothing for them.
        /// </summary>
        private void ShowSuspendPrograms(bool focus)
        {
            if (!DataModule.UserState.IsProductionManager)
            {
                return;
            }
            BaseForm form = this.suspendProgramsForm;
            if (form == null)
            {
                // Same lazy single-instance pattern as the other tracked windows.
                form = new SuspendProgramsForm(this.settingsDocument);
                this.suspendProgramsForm = form;
                form.WindowMenu = this.mnuWindow;
                form.Closed += new EventHandler(this.SuspendProgramsForm_Closed);
                form.MdiParent = this;
            }
            if (form.WindowState == FormWindowState.Minimized)
            {
                form.WindowState = FormWindowState.Normal;
            }
            form.Show();
            if (focus)
            {
                form.Focus();
            }
        }

        private void mnuSuspend_Click(object sender, EventArgs e)
        {
            this.ShowSuspendPrograms(true);
        }

        /// <summary>
        /// Disposes the closed window and clears the field, so a later ShowSuspendPrograms creates
        /// a fresh one.
        /// </summary>
        private void SuspendProgramsForm_Closed(object sender, EventArgs e)
        {
            if (this.suspendProgramsForm != null)
            {
                this.suspendProgramsForm.Dispose();
            }
            this.suspendProgramsForm = null;
        }

        private void Witness_Click(object sender, EventArgs e)
        {
            // The Witness window is opened through a static entry point rather than a field on
            // this form.
            Witness.ShowWitness();
        }

        private void btnWitness_Click(object sender, EventArgs e)
        {
            this.Witness_Click(null, null);
        }
    }
}
