namespace LanraRen
{
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "16.0.0.0")]
    internal sealed class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonCollectionBase
    {
        internal MailUI MailUI
        {
            get { return this.GetRibbon<MailUI>(); }
        }

        internal MainUI MainUI
        {
            get { return this.GetRibbon<MainUI>(); }
        }

        internal ThisRibbonCollection(Microsoft.Office.Tools.Ribbon.RibbonFactory factory)
            : base(factory)
        {
        }

        internal ThisRibbonCollection this[Microsoft.Office.Interop.Outlook.Inspector inspector]
        {
            get { return this.GetRibbonContextCollection<ThisRibbonCollection>(inspector); }
        }

        internal ThisRibbonCollection this[Microsoft.Office.Interop.Outlook.Explorer explorer]
        {
            get { return this.GetRibbonContextCollection<ThisRibbonCollection>(explorer); }
        }
    }

    partial class MainUI : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public MainUI()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Microsoft.Office.Tools.Ribbon.RibbonDialogLauncher dialogLauncherImpl1 = this.Factory.CreateRibbonDialogLauncher();
            this.tabAM = this.Factory.CreateRibbonTab();
            this.grpAM = this.Factory.CreateRibbonGroup();
            this.btnAM = this.Factory.CreateRibbonButton();
            this.btnEidas = this.Factory.CreateRibbonButton();
            this.tabAM.SuspendLayout();
            this.grpAM.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabAM
            // 
            this.tabAM.ControlId.ControlIdType = Microsoft.Office.Tools.Ribbon.RibbonControlIdType.Office;
            this.tabAM.ControlId.OfficeId = "TabMail";
            this.tabAM.Groups.Add(this.grpAM);
            this.tabAM.Label = "TabMail";
            this.tabAM.Name = "tabAM";
            // 
            // grpAM
            // 
            this.grpAM.DialogLauncher = dialogLauncherImpl1;
            this.grpAM.Items.Add(this.btnAM);
            this.grpAM.Items.Add(this.btnEidas);
            this.grpAM.Label = global::LanraRen.Properties.Resources.Title;
            this.grpAM.Name = "grpAM";
            this.grpAM.Position = this.Factory.RibbonPosition.AfterOfficeId("GroupMailNew");
            this.grpAM.DialogLauncherClick += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.AM_Tab_DialogLauncherClick);
            // 
            // btnAM
            // 
            this.btnAM.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnAM.Image = global::LanraRen.Properties.Resources.button_am;
            this.btnAM.Label = global::LanraRen.Properties.Resources.Title;
            this.btnAM.Name = "btnAM";
            this.btnAM.ShowImage = true;
            this.btnAM.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.AM_ButtonClick);
            // 
            // btnEidas
            // 
            this.btnEidas.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnEidas.Enabled = false;
            this.btnEidas.Image = global::LanraRen.Properties.Resources.button_eidas;
            this.btnEidas.Label = "Garnozo Plus";
            this.btnEidas.Name = "btnEidas";
            this.btnEidas.ShowImage = true;
            this.btnEidas.Visible = false;
            this.btnEidas.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.EIDAS_ButtonClick);
            // 
            // MainUI
            // 
            this.Name = "MainUI";
            this.RibbonType = "Microsoft.Outlook.Explorer";
            this.Tabs.Add(this.tabAM);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.MainUI_Load);
            this.tabAM.ResumeLayout(false);
            this.tabAM.PerformLayout();
            this.grpAM.ResumeLayout(false);
            this.grpAM.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpAM;
        internal Microsoft.Office.Tools.Ribbon.RibbonTab tabAM;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnAM;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnEidas;

        private GarnoZo AM_Data
        {
            get { return Globals.ThisAddIn.AM_Data; }
        }

        private void MainUI_Load(object sender, Microsoft.Office.Tools.Ribbon.RibbonUIEventArgs e)
        {
            btnEidas.Visible = Globals.ThisAddIn.AM_Data.EidasAvailable;
            btnAM.Visible = Globals.ThisAddIn.AM_Data.AmAvailable;
            btnEidas.Enabled = Globals.ThisAddIn.AM_Data.EidasAvailable && AM_Data != null && AM_Data.SetupCompleted;
            btnAM.Enabled = Globals.ThisAddIn.AM_Data.AmAvailable && AM_Data != null && AM_Data.SetupCompleted;
            grpAM.Label = Properties.Resources.Title;
            btnAM.Label = Properties.Resources.Title;
            btnAM.Image = Properties.Resources.button_am;
            btnEidas.Label = Properties.Resources.Title + " Plus";
            btnEidas.Image = Properties.Resources.button_eidas;
            btnAM.ScreenTip = Properties.Resources.Title;
            btnAM.SuperTip = Properties.Resources.TooltipButtonAM;
            btnEidas.ScreenTip = Properties.Resources.Title + " Plus";
            btnEidas.SuperTip = Properties.Resources.TooltipButtonEIDAS;
        }

        private void AM_ButtonClick(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            Globals.ThisAddIn.CreateMailItem(false);
        }

        private void EIDAS_ButtonClick(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            Globals.ThisAddIn.CreateMailItem(true);
        }

        private void AM_Tab_DialogLauncherClick(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            Globals.ThisAddIn.ShowSetup();

            btnEidas.Visible = Globals.ThisAddIn.AM_Data.EidasAvailable;
            btnAM.Visible = Globals.ThisAddIn.AM_Data.AmAvailable;
            btnAM.Enabled = Globals.ThisAddIn.AM_Data.AmAvailable && AM_Data.SetupCompleted;
            btnEidas.Enabled = Globals.ThisAddIn.AM_Data.EidasAvailable && AM_Data.SetupCompleted;
        }
    }
}
