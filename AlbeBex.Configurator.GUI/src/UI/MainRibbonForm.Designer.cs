namespace AlbeBex.Configurator.GUI.UI {
    partial class MainRibbonForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainRibbonForm));
            this.ribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.applicationMenu = new DevExpress.XtraBars.Ribbon.ApplicationMenu(this.components);
            this.closeBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.usersBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.printersBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.templatesBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.rulesBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.settingBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.eventLogBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.StartupWizardBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.mainRibbonPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.WorkflowRibbonPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.SystemRibbonPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.HelpRibbonPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonStatusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.mainPanelControl = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainPanelControl)).BeginInit();
            this.SuspendLayout();
            // 
            // ribbon
            // 
            this.ribbon.ApplicationButtonDropDownControl = this.applicationMenu;
            this.ribbon.ApplicationIcon = global::AlbeBex.Configurator.GUI.Properties.Resources.albebex_5_24x24x32;
            // 
            // 
            // 
            this.ribbon.ExpandCollapseItem.Id = 0;
            this.ribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbon.ExpandCollapseItem,
            this.usersBarButtonItem,
            this.printersBarButtonItem,
            this.templatesBarButtonItem,
            this.rulesBarButtonItem,
            this.settingBarButtonItem,
            this.eventLogBarButtonItem,
            this.closeBarButtonItem,
            this.StartupWizardBarButtonItem});
            this.ribbon.Location = new System.Drawing.Point(0, 0);
            this.ribbon.MaxItemId = 10;
            this.ribbon.Name = "ribbon";
            this.ribbon.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.mainRibbonPage});
            this.ribbon.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.Show;
            this.ribbon.Size = new System.Drawing.Size(887, 144);
            this.ribbon.StatusBar = this.ribbonStatusBar;
            // 
            // applicationMenu
            // 
            this.applicationMenu.ItemLinks.Add(this.closeBarButtonItem);
            this.applicationMenu.Name = "applicationMenu";
            this.applicationMenu.Ribbon = this.ribbon;
            // 
            // closeBarButtonItem
            // 
            this.closeBarButtonItem.Caption = "Close";
            this.closeBarButtonItem.Id = 8;
            this.closeBarButtonItem.LargeGlyph = global::AlbeBex.Configurator.GUI.Properties.Resources.cross_32;
            this.closeBarButtonItem.Name = "closeBarButtonItem";
            this.closeBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.closeBarButtonItem_ItemClick);
            // 
            // usersBarButtonItem
            // 
            this.usersBarButtonItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.usersBarButtonItem.Caption = "Users";
            this.usersBarButtonItem.Id = 2;
            this.usersBarButtonItem.LargeGlyph = global::AlbeBex.Configurator.GUI.Properties.Resources.demographic_32;
            this.usersBarButtonItem.Name = "usersBarButtonItem";
            this.usersBarButtonItem.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.usersBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.usersBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.usersBarButtonItem_ItemClick);
            // 
            // printersBarButtonItem
            // 
            this.printersBarButtonItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.printersBarButtonItem.Caption = "Printers";
            this.printersBarButtonItem.Id = 3;
            this.printersBarButtonItem.LargeGlyph = global::AlbeBex.Configurator.GUI.Properties.Resources.bubble_jet_printer_32;
            this.printersBarButtonItem.Name = "printersBarButtonItem";
            this.printersBarButtonItem.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.printersBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.printersBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.printersBarButtonItem_ItemClick);
            // 
            // templatesBarButtonItem
            // 
            this.templatesBarButtonItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.templatesBarButtonItem.Caption = "Templates";
            this.templatesBarButtonItem.Id = 4;
            this.templatesBarButtonItem.LargeGlyph = global::AlbeBex.Configurator.GUI.Properties.Resources.template_32;
            this.templatesBarButtonItem.Name = "templatesBarButtonItem";
            this.templatesBarButtonItem.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.templatesBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.templatesBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.templatesBarButtonItem_ItemClick);
            // 
            // rulesBarButtonItem
            // 
            this.rulesBarButtonItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.rulesBarButtonItem.Caption = "Rules";
            this.rulesBarButtonItem.Id = 5;
            this.rulesBarButtonItem.LargeGlyph = global::AlbeBex.Configurator.GUI.Properties.Resources.drawing_pen_32;
            this.rulesBarButtonItem.Name = "rulesBarButtonItem";
            this.rulesBarButtonItem.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.rulesBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.rulesBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.rulesBarButtonItem_ItemClick);
            // 
            // settingBarButtonItem
            // 
            this.settingBarButtonItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.settingBarButtonItem.Caption = "Settings";
            this.settingBarButtonItem.Id = 6;
            this.settingBarButtonItem.LargeGlyph = global::AlbeBex.Configurator.GUI.Properties.Resources.gear_32;
            this.settingBarButtonItem.Name = "settingBarButtonItem";
            this.settingBarButtonItem.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.settingBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.settingBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.settingBarButtonItem_ItemClick);
            // 
            // eventLogBarButtonItem
            // 
            this.eventLogBarButtonItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.eventLogBarButtonItem.Caption = "Live Log";
            this.eventLogBarButtonItem.Id = 7;
            this.eventLogBarButtonItem.LargeGlyph = global::AlbeBex.Configurator.GUI.Properties.Resources.activity_close_32;
            this.eventLogBarButtonItem.Name = "eventLogBarButtonItem";
            this.eventLogBarButtonItem.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.eventLogBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.eventLogBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.eventLogBarButtonItem_ItemClick);
            // 
            // StartupWizardBarButtonItem
            // 
            this.StartupWizardBarButtonItem.Caption = "Wizard";
            this.StartupWizardBarButtonItem.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.StartupWizardBarButtonItem.Id = 9;
            this.StartupWizardBarButtonItem.LargeGlyph = global::AlbeBex.Configurator.GUI.Properties.Resources.settings_wizard_32;
            this.StartupWizardBarButtonItem.Name = "StartupWizardBarButtonItem";
            this.StartupWizardBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.StartupWizardBarButtonItem_ItemClick);
            // 
            // mainRibbonPage
            // 
            this.mainRibbonPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.WorkflowRibbonPageGroup,
            this.SystemRibbonPageGroup,
            this.HelpRibbonPageGroup});
            this.mainRibbonPage.Name = "mainRibbonPage";
            this.mainRibbonPage.Text = "Main";
            // 
            // WorkflowRibbonPageGroup
            // 
            this.WorkflowRibbonPageGroup.ItemLinks.Add(this.usersBarButtonItem);
            this.WorkflowRibbonPageGroup.ItemLinks.Add(this.printersBarButtonItem);
            this.WorkflowRibbonPageGroup.ItemLinks.Add(this.templatesBarButtonItem);
            this.WorkflowRibbonPageGroup.ItemLinks.Add(this.rulesBarButtonItem);
            this.WorkflowRibbonPageGroup.Name = "WorkflowRibbonPageGroup";
            this.WorkflowRibbonPageGroup.Text = "Workflow";
            // 
            // SystemRibbonPageGroup
            // 
            this.SystemRibbonPageGroup.ItemLinks.Add(this.settingBarButtonItem);
            this.SystemRibbonPageGroup.ItemLinks.Add(this.eventLogBarButtonItem);
            this.SystemRibbonPageGroup.Name = "SystemRibbonPageGroup";
            this.SystemRibbonPageGroup.Text = "System";
            // 
            // HelpRibbonPageGroup
            // 
            this.HelpRibbonPageGroup.ItemLinks.Add(this.StartupWizardBarButtonItem);
            this.HelpRibbonPageGroup.Name = "HelpRibbonPageGroup";
            this.HelpRibbonPageGroup.Text = "Help";
            // 
            // ribbonStatusBar
            // 
            this.ribbonStatusBar.Location = new System.Drawing.Point(0, 718);
            this.ribbonStatusBar.Name = "ribbonStatusBar";
            this.ribbonStatusBar.Ribbon = this.ribbon;
            this.ribbonStatusBar.Size = new System.Drawing.Size(887, 31);
            // 
            // mainPanelControl
            // 
            this.mainPanelControl.Appearance.BackColor = System.Drawing.Color.White;
            this.mainPanelControl.Appearance.Options.UseBackColor = true;
            this.mainPanelControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.mainPanelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanelControl.Location = new System.Drawing.Point(0, 144);
            this.mainPanelControl.Name = "mainPanelControl";
            this.mainPanelControl.Size = new System.Drawing.Size(887, 574);
            this.mainPanelControl.TabIndex = 3;
            // 
            // MainRibbonForm
            // 
            this.AllowFormGlass = DevExpress.Utils.DefaultBoolean.False;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(887, 749);
            this.Controls.Add(this.mainPanelControl);
            this.Controls.Add(this.ribbonStatusBar);
            this.Controls.Add(this.ribbon);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(800, 700);
            this.Name = "MainRibbonForm";
            this.Ribbon = this.ribbon;
            this.StatusBar = this.ribbonStatusBar;
            this.Text = "albebex Configurator";
            this.Load += new System.EventHandler(this.MainRibbonForm_Load);
            this.Shown += new System.EventHandler(this.MainRibbonForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainPanelControl)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraBars.Ribbon.RibbonControl ribbon;
        private DevExpress.XtraBars.Ribbon.RibbonPage mainRibbonPage;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup WorkflowRibbonPageGroup;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar;
        private DevExpress.XtraBars.BarButtonItem usersBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem printersBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem templatesBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem rulesBarButtonItem;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup SystemRibbonPageGroup;
        private DevExpress.XtraBars.BarButtonItem settingBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem eventLogBarButtonItem;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;
        private DevExpress.XtraEditors.PanelControl mainPanelControl;
        private DevExpress.XtraBars.BarButtonItem closeBarButtonItem;
        private DevExpress.XtraBars.Ribbon.ApplicationMenu applicationMenu;
        private DevExpress.XtraBars.BarButtonItem StartupWizardBarButtonItem;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup HelpRibbonPageGroup;
    }
}
