sealed partial class MainForm {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView tabbedView1;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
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
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
        tabbedView1 = new DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView(components);
        ribbonControl1 = new DevExpress.XtraBars.Ribbon.RibbonControl();
        skinRibbonGalleryBarItem1 = new DevExpress.XtraBars.SkinRibbonGalleryBarItem();
        barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
        barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
        skinDropDownButtonItem1 = new DevExpress.XtraBars.SkinDropDownButtonItem();
        skinPaletteRibbonGalleryBarItem1 = new DevExpress.XtraBars.SkinPaletteRibbonGalleryBarItem();
        biStartStop = new DevExpress.XtraBars.BarButtonItem();
        biImpostazioni = new DevExpress.XtraBars.BarButtonItem();
        BarButtonItemAbout = new DevExpress.XtraBars.BarButtonItem();
        barButtonItemCloud = new DevExpress.XtraBars.BarButtonItem();
        biScheduler = new DevExpress.XtraBars.BarButtonItem();
        barButtonItem2Exit = new DevExpress.XtraBars.BarButtonItem();
        ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
        rpgOperazioni = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
        ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
        ribbonPage2 = new DevExpress.XtraBars.Ribbon.RibbonPage();
        ribbonPageGroup2 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
        rpbAvvioManuale = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
        ribbonStatusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
        officeNavigationBar = new DevExpress.XtraBars.Navigation.OfficeNavigationBar();
        navigationFrame1 = new DevExpress.XtraBars.Navigation.NavigationFrame();
        navigationPageLog = new DevExpress.XtraBars.Navigation.NavigationPage();
        ucJobHistory = new nfbka.LogViewControl();
        navigationPageImpostazioni = new DevExpress.XtraBars.Navigation.NavigationPage();
        ucImpostazioni = new ConnectionSettingsPanel();
        navigationPageRun = new DevExpress.XtraBars.Navigation.NavigationPage();
        ucSchedulerOnOff = new BackupView();
        navigationPageAbout = new DevExpress.XtraBars.Navigation.NavigationPage();
        ucAbout = new LicenseStatusControl();
        navigationPageSchedule = new DevExpress.XtraBars.Navigation.NavigationPage();
        ucTimeRange = new TimeRangeControl();
        timerAvvio = new System.Windows.Forms.Timer(components);
        alertControl1 = new DevExpress.XtraBars.Alerter.AlertControl(components);
        notifyIcon1 = new System.Windows.Forms.NotifyIcon(components);
        ((System.ComponentModel.ISupportInitialize)tabbedView1).BeginInit();
        ((System.ComponentModel.ISupportInitialize)ribbonControl1).BeginInit();
        ((System.ComponentModel.ISupportInitialize)officeNavigationBar).BeginInit();
        ((System.ComponentModel.ISupportInitialize)navigationFrame1).BeginInit();
        navigationFrame1.SuspendLayout();
        navigationPageLog.SuspendLayout();
        navigationPageImpostazioni.SuspendLayout();
        navigationPageRun.SuspendLayout();
        navigationPageAbout.SuspendLayout();
        navigationPageSchedule.SuspendLayout();
        SuspendLayout();
        // 
        // ribbonControl1
        // 
        ribbonControl1.EmptyAreaImageOptions.ImagePadding = new System.Windows.Forms.Padding(35, 39, 35, 39);
        ribbonControl1.ExpandCollapseItem.Id = 0;
        ribbonControl1.Items.AddRange(new DevExpress.XtraBars.BarItem[] { ribbonControl1.ExpandCollapseItem, ribbonControl1.SearchEditItem, skinRibbonGalleryBarItem1, barButtonItem1, barButtonItem2, skinDropDownButtonItem1, skinPaletteRibbonGalleryBarItem1, biStartStop, biImpostazioni, BarButtonItemAbout, barButtonItemCloud, biScheduler, barButtonItem2Exit });
        ribbonControl1.Location = new System.Drawing.Point(0, 0);
        ribbonControl1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        ribbonControl1.MaxItemId = 52;
        ribbonControl1.MdiMergeStyle = DevExpress.XtraBars.Ribbon.RibbonMdiMergeStyle.OnlyWhenMaximized;
        ribbonControl1.Name = "ribbonControl1";
        ribbonControl1.OptionsMenuMinWidth = 385;
        ribbonControl1.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] { ribbonPage1, ribbonPage2 });
        ribbonControl1.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2013;
        ribbonControl1.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
        ribbonControl1.Size = new System.Drawing.Size(924, 212);
        ribbonControl1.StatusBar = ribbonStatusBar;
        ribbonControl1.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
        // 
        // skinRibbonGalleryBarItem1
        // 
        skinRibbonGalleryBarItem1.Id = 14;
        skinRibbonGalleryBarItem1.Name = "skinRibbonGalleryBarItem1";
        // 
        // barButtonItem1
        // 
        barButtonItem1.Caption = "Exit";
        barButtonItem1.Id = 44;
        barButtonItem1.Name = "barButtonItem1";
        // 
        // barButtonItem2
        // 
        barButtonItem2.Caption = "Riavvia";
        barButtonItem2.Id = 45;
        barButtonItem2.Name = "barButtonItem2";
        // 
        // skinDropDownButtonItem1
        // 
        skinDropDownButtonItem1.Id = 46;
        skinDropDownButtonItem1.Name = "skinDropDownButtonItem1";
        // 
        // skinPaletteRibbonGalleryBarItem1
        // 
        skinPaletteRibbonGalleryBarItem1.Caption = "Color Schemes";
        skinPaletteRibbonGalleryBarItem1.Id = 47;
        skinPaletteRibbonGalleryBarItem1.Name = "skinPaletteRibbonGalleryBarItem1";
        // 
        // biStartStop
        // 
        biStartStop.Caption = "Start backup agent";
        biStartStop.Id = 46;
        biStartStop.ImageOptions.Image = ImageResources.GetBitmap1();
        biStartStop.Name = "biStartStop";
        biStartStop.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.All;
        biStartStop.ItemClick += biStartStop_ItemClick;
        // 
        // biImpostazioni
        // 
        biImpostazioni.Caption = "Impostazioni";
        biImpostazioni.Id = 47;
        biImpostazioni.ImageOptions.SvgImage = ImageResources.GetSvgImage11();
        biImpostazioni.Name = "biImpostazioni";
        biImpostazioni.ItemClick += biImpostazioni_ItemClick;
        // 
        // BarButtonItemAbout
        // 
        BarButtonItemAbout.Caption = "Versioni";
        BarButtonItemAbout.Id = 48;
        BarButtonItemAbout.ImageOptions.SvgImage = ImageResources.GetSvgImage12();
        BarButtonItemAbout.Name = "BarButtonItemAbout";
        BarButtonItemAbout.ItemClick += BarButtonItemAbout_ItemClick;
        // 
        // barButtonItemCloud
        // 
        barButtonItemCloud.Caption = "Servizi cloud";
        barButtonItemCloud.Id = 49;
        barButtonItemCloud.ImageOptions.SvgImage = ImageResources.GetSvgImage13();
        barButtonItemCloud.ImageOptions.SvgImageColorizationMode = DevExpress.Utils.SvgImageColorizationMode.CommonPalette;
        barButtonItemCloud.Name = "barButtonItemCloud";
        barButtonItemCloud.ItemClick += barButtonItemCloud_ItemClick;
        // 
        // biScheduler
        // 
        biScheduler.Caption = "Esegui tutti";
        biScheduler.Id = 50;
        biScheduler.ImageOptions.SvgImage = ImageResources.GetSvgImage14();
        biScheduler.Name = "biScheduler";
        biScheduler.ItemClick += tuttiGliAtti_ItemClick;
        // 
        // barButtonItem2Exit
        // 
        barButtonItem2Exit.Caption = "Esci...";
        barButtonItem2Exit.Id = 51;
        barButtonItem2Exit.ImageOptions.SvgImage = ImageResources.GetSvgImage5();
        barButtonItem2Exit.Name = "barButtonItem2Exit";
        barButtonItem2Exit.ItemClick += barButtonItem2Exit_ItemClick;
        // 
        // ribbonPage1
        // 
        ribbonPage1.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] { rpgOperazioni, ribbonPageGroup1 });
        ribbonPage1.Name = "ribbonPage1";
        ribbonPage1.Text = "Gestisci scheduler";
        // 
        // rpgOperazioni
        // 
        rpgOperazioni.ItemLinks.Add(barButtonItemCloud);
        rpgOperazioni.ItemLinks.Add(biStartStop);
        rpgOperazioni.ItemLinks.Add(biScheduler);
        rpgOperazioni.Name = "rpgOperazioni";
        rpgOperazioni.Text = "Operazioni";
        // 
        // ribbonPageGroup1
        // 
        ribbonPageGroup1.Alignment = DevExpress.XtraBars.Ribbon.RibbonPageGroupAlignment.Far;
        ribbonPageGroup1.ItemLinks.Add(barButtonItem2Exit);
        ribbonPageGroup1.Name = "ribbonPageGroup1";
        ribbonPageGroup1.Text = "Esci...";
        // 
        // ribbonPage2
        // 
        ribbonPage2.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] { ribbonPageGroup2, rpbAvvioManuale });
        ribbonPage2.Name = "ribbonPage2";
        ribbonPage2.Text = "Impostazioni";
        // 
        // ribbonPageGroup2
        // 
        ribbonPageGroup2.ItemLinks.Add(biImpostazioni);
        ribbonPageGroup2.ItemLinks.Add(BarButtonItemAbout);
        ribbonPageGroup2.Name = "ribbonPageGroup2";
        ribbonPageGroup2.Text = "Impostazioni";
        // 
        // rpbAvvioManuale
        // 
        rpbAvvioManuale.AllowTextClipping = false;
        rpbAvvioManuale.CaptionButtonVisible = DevExpress.Utils.DefaultBoolean.False;
        rpbAvvioManuale.ItemLinks.Add(skinDropDownButtonItem1);
        rpbAvvioManuale.ItemLinks.Add(skinPaletteRibbonGalleryBarItem1);
        rpbAvvioManuale.Name = "rpbAvvioManuale";
        rpbAvvioManuale.Text = "Esegui il backup";
        // 
        // ribbonStatusBar
        // 
        ribbonStatusBar.Location = new System.Drawing.Point(0, 749);
        ribbonStatusBar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        ribbonStatusBar.Name = "ribbonStatusBar";
        ribbonStatusBar.Ribbon = ribbonControl1;
        ribbonStatusBar.Size = new System.Drawing.Size(924, 36);
        // 
        // officeNavigationBar
        // 
        officeNavigationBar.Dock = System.Windows.Forms.DockStyle.Bottom;
        officeNavigationBar.Location = new System.Drawing.Point(0, 706);
        officeNavigationBar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        officeNavigationBar.Name = "officeNavigationBar";
        officeNavigationBar.Size = new System.Drawing.Size(924, 43);
        officeNavigationBar.TabIndex = 1;
        officeNavigationBar.Text = "officeNavigationBar";
        officeNavigationBar.Visible = false;
        // 
        // navigationFrame1
        // 
        navigationFrame1.Appearance.BackColor = System.Drawing.Color.Transparent;
        navigationFrame1.Appearance.Options.UseBackColor = true;
        navigationFrame1.Controls.Add(navigationPageLog);
        navigationFrame1.Controls.Add(navigationPageImpostazioni);
        navigationFrame1.Controls.Add(navigationPageRun);
        navigationFrame1.Controls.Add(navigationPageAbout);
        navigationFrame1.Controls.Add(navigationPageSchedule);
        navigationFrame1.Dock = System.Windows.Forms.DockStyle.Fill;
        navigationFrame1.Location = new System.Drawing.Point(0, 212);
        navigationFrame1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        navigationFrame1.Name = "navigationFrame1";
        navigationFrame1.Pages.AddRange(new DevExpress.XtraBars.Navigation.NavigationPageBase[] { navigationPageLog, navigationPageImpostazioni, navigationPageRun, navigationPageAbout, navigationPageSchedule });
        navigationFrame1.RibbonAndBarsMergeStyle = DevExpress.XtraBars.Docking2010.Views.RibbonAndBarsMergeStyle.Always;
        navigationFrame1.SelectedPage = navigationPageLog;
        navigationFrame1.Size = new System.Drawing.Size(924, 494);
        navigationFrame1.TabIndex = 0;
        navigationFrame1.Text = "navigationFrame1";
        navigationFrame1.SelectedPageChanged += navigationFrame1_SelectedPageChanged;
        // 
        // navigationPageLog
        // 
        navigationPageLog.Appearance.BackColor = System.Drawing.Color.Transparent;
        navigationPageLog.Appearance.Options.UseBackColor = true;
        navigationPageLog.Controls.Add(ucJobHistory);
        navigationPageLog.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        navigationPageLog.Name = "navigationPageLog";
        navigationPageLog.Size = new System.Drawing.Size(924, 494);
        // 
        // ucJobHistory
        // 
        ucJobHistory.Dock = System.Windows.Forms.DockStyle.Fill;
        ucJobHistory.Location = new System.Drawing.Point(0, 0);
        ucJobHistory.Name = "ucJobHistory";
        ucJobHistory.Size = new System.Drawing.Size(924, 494);
        ucJobHistory.TabIndex = 1;
        // 
        // navigationPageImpostazioni
        // 
        navigationPageImpostazioni.Appearance.BackColor = System.Drawing.Color.Transparent;
        navigationPageImpostazioni.Appearance.Options.UseBackColor = true;
        navigationPageImpostazioni.Controls.Add(ucImpostazioni);
        navigationPageImpostazioni.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        navigationPageImpostazioni.Name = "navigationPageImpostazioni";
        navigationPageImpostazioni.Size = new System.Drawing.Size(924, 494);
        // 
        // ucImpostazioni
        // 
        ucImpostazioni.Dock = System.Windows.Forms.DockStyle.Fill;
        ucImpostazioni.Location = new System.Drawing.Point(0, 0);
        ucImpostazioni.Name = "ucImpostazioni";
        ucImpostazioni.Size = new System.Drawing.Size(924, 494);
        ucImpostazioni.TabIndex = 3;
        // 
        // navigationPageRun
        // 
        navigationPageRun.Appearance.BackColor = System.Drawing.Color.Transparent;
        navigationPageRun.Appearance.Options.UseBackColor = true;
        navigationPageRun.Controls.Add(ucSchedulerOnOff);
        navigationPageRun.Name = "navigationPageRun";
        navigationPageRun.Size = new System.Drawing.Size(924, 494);
        // 
        // ucSchedulerOnOff
        // 
        ucSchedulerOnOff.Dock = System.Windows.Forms.DockStyle.Fill;
        ucSchedulerOnOff.Location = new System.Drawing.Point(0, 0);
        ucSchedulerOnOff.Name = "ucSchedulerOnOff";
        ucSchedulerOnOff.Size = new System.Drawing.Size(924, 494);
        ucSchedulerOnOff.TabIndex = 0;
        // 
        // navigationPageAbout
        // 
        navigationPageAbout.Controls.Add(ucAbout);
        navigationPageAbout.Name = "navigationPageAbout";
        navigationPageAbout.Size = new System.Drawing.Size(924, 494);
        // 
        // ucAbout
        // 
        ucAbout.Dock = System.Windows.Forms.DockStyle.Fill;
        ucAbout.Location = new System.Drawing.Point(0, 0);
        ucAbout.Name = "ucAbout";
        ucAbout.Size = new System.Drawing.Size(924, 494);
        ucAbout.TabIndex = 0;
        // 
        // navigationPageSchedule
        // 
        navigationPageSchedule.Controls.Add(ucTimeRange);
        navigationPageSchedule.Name = "navigationPageSchedule";
        navigationPageSchedule.Size = new System.Drawing.Size(924, 494);
        // 
        // ucTimeRange
        // 
        ucTimeRange.Dock = System.Windows.Forms.DockStyle.Fill;
        ucTimeRange.Location = new System.Drawing.Point(0, 0);
        ucTimeRange.Name = "ucTimeRange";
        ucTimeRange.Size = new System.Drawing.Size(924, 494);
        ucTimeRange.TabIndex = 0;
        // 
        // timerAvvio
        // 
        timerAvvio.Interval = 5000;
        timerAvvio.Tick += timerAvvio_Tick;
        // 
        // notifyIcon1
        // 
        notifyIcon1.Icon = (System.Drawing.Icon)resources.GetObject("notifyIcon1.Icon");
        notifyIcon1.Text = "Doppio click per ripristinare finestra";
        notifyIcon1.Visible = true;
        notifyIcon1.Click += (s, e) => { WindowState = System.Windows.Forms.FormWindowState.Normal; };
        // 
        // MainForm
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(924, 785);
        Controls.Add(navigationFrame1);
        Controls.Add(officeNavigationBar);
        Controls.Add(ribbonStatusBar);
        Controls.Add(ribbonControl1);
        IconOptions.Image = ImageResources.GetBitmap1();
        Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        Name = "MainForm";
        Ribbon = ribbonControl1;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        StatusBar = ribbonStatusBar;
        FormClosing += MainForm_FormClosing;
        Load += MainForm_Load;
        Shown += MainForm_Shown;
        Resize += MainForm_Resize;
        ((System.ComponentModel.ISupportInitialize)tabbedView1).EndInit();
        ((System.ComponentModel.ISupportInitialize)ribbonControl1).EndInit();
        ((System.ComponentModel.ISupportInitialize)officeNavigationBar).EndInit();
        ((System.ComponentModel.ISupportInitialize)navigationFrame1).EndInit();
        navigationFrame1.ResumeLayout(false);
        navigationPageLog.ResumeLayout(false);
        navigationPageImpostazioni.ResumeLayout(false);
        navigationPageRun.ResumeLayout(false);
        navigationPageAbout.ResumeLayout(false);
        navigationPageSchedule.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();

    }

    #endregion

    private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl1;
    private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage2;
    private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpbAvvioManuale;
    private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar;
    private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup2;
    private DevExpress.XtraBars.SkinRibbonGalleryBarItem skinRibbonGalleryBarItem1;
    private DevExpress.XtraBars.Navigation.OfficeNavigationBar officeNavigationBar;
    private DevExpress.XtraBars.Navigation.NavigationFrame navigationFrame1;
    private DevExpress.XtraBars.Navigation.NavigationPage navigationPageLog;
    private DevExpress.XtraBars.Navigation.NavigationPage navigationPageImpostazioni;
    private DevExpress.XtraBars.BarButtonItem barButtonItem1;
    private DevExpress.XtraBars.BarButtonItem barButtonItem2;
    private DevExpress.XtraBars.SkinDropDownButtonItem skinDropDownButtonItem1;
    private DevExpress.XtraBars.SkinPaletteRibbonGalleryBarItem skinPaletteRibbonGalleryBarItem1;
    private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
    private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgOperazioni;
    private DevExpress.XtraBars.BarButtonItem biStartStop;
    private DevExpress.XtraBars.Navigation.NavigationPage navigationPageRun;
    private BackupView ucSchedulerOnOff;
    private nfbka.LogViewControl ucJobHistory;
    private DevExpress.XtraBars.BarButtonItem biImpostazioni;
    private ConnectionSettingsPanel ucImpostazioni;
    private System.Windows.Forms.Timer timerAvvio;
    private DevExpress.XtraBars.Alerter.AlertControl alertControl1;
    private DevExpress.XtraBars.BarButtonItem BarButtonItemAbout;
    private DevExpress.XtraBars.Navigation.NavigationPage navigationPageAbout;
    private LicenseStatusControl ucAbout;
    private DevExpress.XtraBars.BarButtonItem barButtonItemCloud;
    private DevExpress.XtraBars.BarButtonItem biScheduler;
    private DevExpress.XtraBars.Navigation.NavigationPage navigationPageSchedule;
    private TimeRangeControl ucTimeRange;
    private System.Windows.Forms.NotifyIcon notifyIcon1;
    private DevExpress.XtraBars.BarButtonItem barButtonItem2Exit;
    private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
}
