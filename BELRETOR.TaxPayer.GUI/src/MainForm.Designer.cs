namespace BELRETOR.TaxPayer.GUI
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.barManagerMain = new DevExpress.XtraBars.BarManager(this.components);
            this.barMainMenu = new DevExpress.XtraBars.Bar();
            this.mDocTemplates = new DevExpress.XtraBars.BarSubItem();
            this.mDocuments = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemUpdates = new DevExpress.XtraBars.BarButtonItem();
            this.ppmUpdates = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barButtonItemUpdNow = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemAutoCheckUpd = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemFileUpdate = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemSetup = new DevExpress.XtraBars.BarButtonItem();
            this.ppmSettings = new DevExpress.XtraBars.PopupMenu(this.components);
            this.bbmPopSettings = new DevExpress.XtraBars.BarButtonItem();
            this.bbmPopConstants = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemConstantsSets = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemUsers = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemChangePass = new DevExpress.XtraBars.BarButtonItem();
            this.bBtnCheckDataBase = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barStatusBar = new DevExpress.XtraBars.Bar();
            this.barStaticItemStatus = new DevExpress.XtraBars.BarStaticItem();
            this.barStaticItemProcess = new DevExpress.XtraBars.BarStaticItem();
            this.tbHTMLViewMode = new DevExpress.XtraBars.Bar();
            this.btnPrintPreviewMode = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemSave = new DevExpress.XtraBars.BarButtonItem();
            this.ppmSaveXML = new DevExpress.XtraBars.PopupMenu(this.components);
            this.btnSaveSchema = new DevExpress.XtraBars.BarButtonItem();
            this.btnSaveData = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemLoad = new DevExpress.XtraBars.BarButtonItem();
            this.ppmLoadXML = new DevExpress.XtraBars.PopupMenu(this.components);
            this.btnLoadData = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemExcel = new DevExpress.XtraBars.BarButtonItem();
            this.ppmExcel = new DevExpress.XtraBars.PopupMenu(this.components);
            this.bBtnExcelSetup = new DevExpress.XtraBars.BarButtonItem();
            this.bBtnExcelLoad = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemSaveToDb = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemCopy = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemValidate = new DevExpress.XtraBars.BarButtonItem();
            this.barDocumentTools = new DevExpress.XtraBars.Bar();
            this.barButtonItemShowDoc = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemDeleteDoc = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItemPrint = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemDocView = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemDocDelete = new DevExpress.XtraBars.BarButtonItem();
            this.toolTipCtlTemplatesMenu = new DevExpress.Utils.ToolTipController(this.components);
            this.tabcMain = new DevExpress.XtraTab.XtraTabControl();
            this.toolTipCtrlTabCaption = new DevExpress.Utils.ToolTipController(this.components);
            this.tmrUpdate = new System.Windows.Forms.Timer(this.components);
            this.ppmDocuments = new DevExpress.XtraBars.PopupMenu(this.components);
            this.notifyIconAutoUpd = new System.Windows.Forms.NotifyIcon(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.barManagerMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppmUpdates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppmSettings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppmSaveXML)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppmLoadXML)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppmExcel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabcMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppmDocuments)).BeginInit();
            this.SuspendLayout();
            // 
            // barManagerMain
            // 
            this.barManagerMain.AllowCustomization = false;
            this.barManagerMain.AllowQuickCustomization = false;
            this.barManagerMain.AllowShowToolbarsPopup = false;
            this.barManagerMain.AutoSaveInRegistry = true;
            this.barManagerMain.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barMainMenu,
            this.barStatusBar,
            this.tbHTMLViewMode,
            this.barDocumentTools});
            this.barManagerMain.DockControls.Add(this.barDockControlTop);
            this.barManagerMain.DockControls.Add(this.barDockControlBottom);
            this.barManagerMain.DockControls.Add(this.barDockControlLeft);
            this.barManagerMain.DockControls.Add(this.barDockControlRight);
            this.barManagerMain.Form = this;
            this.barManagerMain.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.mDocTemplates,
            this.btnPrintPreviewMode,
            this.barButtonItemSetup,
            this.barButtonItemSave,
            this.barButtonItemLoad,
            this.btnLoadData,
            this.btnSaveSchema,
            this.btnSaveData,
            this.barButtonItemSaveToDb,
            this.mDocuments,
            this.barButtonItemPrint,
            this.barButtonItemShowDoc,
            this.barButtonItemDeleteDoc,
            this.barStaticItemStatus,
            this.barStaticItemProcess,
            this.barButtonItemDocView,
            this.barButtonItemDocDelete,
            this.barButtonItemUpdates,
            this.barButtonItemUpdNow,
            this.barButtonItemAutoCheckUpd,
            this.barButtonItemFileUpdate,
            this.bbmPopSettings,
            this.bbmPopConstants,
            this.barButtonItemUsers,
            this.barButtonItemCopy,
            this.barButtonItemChangePass,
            this.barButtonItemValidate,
            this.barButtonItemHelp,
            this.barButtonItemConstantsSets,
            this.barButtonItemExcel,
            this.bBtnExcelSetup,
            this.bBtnExcelLoad,
            this.bBtnCheckDataBase});
            this.barManagerMain.MainMenu = this.barMainMenu;
            this.barManagerMain.MaxItemId = 47;
            this.barManagerMain.StatusBar = this.barStatusBar;
            this.barManagerMain.ToolTipController = this.toolTipCtlTemplatesMenu;
            this.barManagerMain.HighlightedLinkChanged += new DevExpress.XtraBars.HighlightedLinkChangedEventHandler(this.barManagerMain_HighlightedLinkChanged);
            // 
            // barMainMenu
            // 
            this.barMainMenu.BarName = "Main menu";
            this.barMainMenu.DockCol = 0;
            this.barMainMenu.DockRow = 0;
            this.barMainMenu.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barMainMenu.FloatLocation = new System.Drawing.Point(395, 126);
            this.barMainMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mDocTemplates, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mDocuments),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemUpdates),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSetup),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemHelp)});
            this.barMainMenu.OptionsBar.AllowQuickCustomization = false;
            this.barMainMenu.OptionsBar.DisableClose = true;
            this.barMainMenu.OptionsBar.DisableCustomization = true;
            this.barMainMenu.OptionsBar.MultiLine = true;
            this.barMainMenu.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.barMainMenu, "barMainMenu");
            // 
            // mDocTemplates
            // 
            resources.ApplyResources(this.mDocTemplates, "mDocTemplates");
            this.mDocTemplates.Id = 1;
            this.mDocTemplates.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D));
            this.mDocTemplates.Name = "mDocTemplates";
            // 
            // mDocuments
            // 
            resources.ApplyResources(this.mDocuments, "mDocuments");
            this.mDocuments.Id = 21;
            this.mDocuments.Name = "mDocuments";
            this.mDocuments.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mDocuments_ItemClick);
            // 
            // barButtonItemUpdates
            // 
            this.barButtonItemUpdates.ActAsDropDown = true;
            this.barButtonItemUpdates.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.barButtonItemUpdates, "barButtonItemUpdates");
            this.barButtonItemUpdates.DropDownControl = this.ppmUpdates;
            this.barButtonItemUpdates.Id = 31;
            this.barButtonItemUpdates.Name = "barButtonItemUpdates";
            // 
            // ppmUpdates
            // 
            this.ppmUpdates.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemUpdNow),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemAutoCheckUpd),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemFileUpdate)});
            this.ppmUpdates.Manager = this.barManagerMain;
            this.ppmUpdates.Name = "ppmUpdates";
            // 
            // barButtonItemUpdNow
            // 
            resources.ApplyResources(this.barButtonItemUpdNow, "barButtonItemUpdNow");
            this.barButtonItemUpdNow.Id = 32;
            this.barButtonItemUpdNow.Name = "barButtonItemUpdNow";
            this.barButtonItemUpdNow.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemUpdNow_ItemClick);
            // 
            // barButtonItemAutoCheckUpd
            // 
            this.barButtonItemAutoCheckUpd.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.barButtonItemAutoCheckUpd, "barButtonItemAutoCheckUpd");
            this.barButtonItemAutoCheckUpd.DropDownEnabled = false;
            this.barButtonItemAutoCheckUpd.Id = 33;
            this.barButtonItemAutoCheckUpd.Name = "barButtonItemAutoCheckUpd";
            this.barButtonItemAutoCheckUpd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAutoCheckUpd_ItemClick);
            // 
            // barButtonItemFileUpdate
            // 
            resources.ApplyResources(this.barButtonItemFileUpdate, "barButtonItemFileUpdate");
            this.barButtonItemFileUpdate.Id = 34;
            this.barButtonItemFileUpdate.Name = "barButtonItemFileUpdate";
            this.barButtonItemFileUpdate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemFileUpdate_ItemClick);
            // 
            // barButtonItemSetup
            // 
            this.barButtonItemSetup.ActAsDropDown = true;
            this.barButtonItemSetup.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.barButtonItemSetup, "barButtonItemSetup");
            this.barButtonItemSetup.DropDownControl = this.ppmSettings;
            this.barButtonItemSetup.Id = 7;
            this.barButtonItemSetup.Name = "barButtonItemSetup";
            // 
            // ppmSettings
            // 
            this.ppmSettings.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbmPopSettings),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbmPopConstants),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemConstantsSets),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemUsers),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemChangePass),
            new DevExpress.XtraBars.LinkPersistInfo(this.bBtnCheckDataBase)});
            this.ppmSettings.Manager = this.barManagerMain;
            this.ppmSettings.Name = "ppmSettings";
            // 
            // bbmPopSettings
            // 
            resources.ApplyResources(this.bbmPopSettings, "bbmPopSettings");
            this.bbmPopSettings.Id = 35;
            this.bbmPopSettings.Name = "bbmPopSettings";
            this.bbmPopSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbmPopSettings_ItemClick);
            // 
            // bbmPopConstants
            // 
            resources.ApplyResources(this.bbmPopConstants, "bbmPopConstants");
            this.bbmPopConstants.Id = 36;
            this.bbmPopConstants.Name = "bbmPopConstants";
            this.bbmPopConstants.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbmPopConstants_ItemClick);
            // 
            // barButtonItemConstantsSets
            // 
            resources.ApplyResources(this.barButtonItemConstantsSets, "barButtonItemConstantsSets");
            this.barButtonItemConstantsSets.Id = 42;
            this.barButtonItemConstantsSets.Name = "barButtonItemConstantsSets";
            this.barButtonItemConstantsSets.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemConstantsSets_ItemClick);
            // 
            // barButtonItemUsers
            // 
            resources.ApplyResources(this.barButtonItemUsers, "barButtonItemUsers");
            this.barButtonItemUsers.Id = 37;
            this.barButtonItemUsers.Name = "barButtonItemUsers";
            this.barButtonItemUsers.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemUsers_ItemClick);
            // 
            // barButtonItemChangePass
            // 
            resources.ApplyResources(this.barButtonItemChangePass, "barButtonItemChangePass");
            this.barButtonItemChangePass.Id = 39;
            this.barButtonItemChangePass.Name = "barButtonItemChangePass";
            this.barButtonItemChangePass.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemChangePass_ItemClick);
            // 
            // bBtnCheckDataBase
            // 
            resources.ApplyResources(this.bBtnCheckDataBase, "bBtnCheckDataBase");
            this.bBtnCheckDataBase.Id = 46;
            this.bBtnCheckDataBase.Name = "bBtnCheckDataBase";
            this.bBtnCheckDataBase.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bBtnCheckDataBase_ItemClick);
            // 
            // barButtonItemHelp
            // 
            resources.ApplyResources(this.barButtonItemHelp, "barButtonItemHelp");
            this.barButtonItemHelp.Id = 41;
            this.barButtonItemHelp.Name = "barButtonItemHelp";
            this.barButtonItemHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemHelp_ItemClick);
            // 
            // barStatusBar
            // 
            this.barStatusBar.BarName = "Status bar";
            this.barStatusBar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.barStatusBar.DockCol = 0;
            this.barStatusBar.DockRow = 0;
            this.barStatusBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.barStatusBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemStatus),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemProcess)});
            this.barStatusBar.OptionsBar.AllowQuickCustomization = false;
            this.barStatusBar.OptionsBar.DrawDragBorder = false;
            this.barStatusBar.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.barStatusBar, "barStatusBar");
            this.barStatusBar.Visible = false;
            // 
            // barStaticItemStatus
            // 
            resources.ApplyResources(this.barStaticItemStatus, "barStaticItemStatus");
            this.barStaticItemStatus.Id = 27;
            this.barStaticItemStatus.Name = "barStaticItemStatus";
            this.barStaticItemStatus.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barStaticItemProcess
            // 
            this.barStaticItemProcess.AutoSize = DevExpress.XtraBars.BarStaticItemSize.Spring;
            resources.ApplyResources(this.barStaticItemProcess, "barStaticItemProcess");
            this.barStaticItemProcess.Id = 28;
            this.barStaticItemProcess.Name = "barStaticItemProcess";
            this.barStaticItemProcess.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // tbHTMLViewMode
            // 
            this.tbHTMLViewMode.BarName = "Custom 4";
            this.tbHTMLViewMode.DockCol = 0;
            this.tbHTMLViewMode.DockRow = 1;
            this.tbHTMLViewMode.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.tbHTMLViewMode.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnPrintPreviewMode, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSave, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemLoad),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemExcel),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSaveToDb, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemCopy, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemValidate, true)});
            resources.ApplyResources(this.tbHTMLViewMode, "tbHTMLViewMode");
            // 
            // btnPrintPreviewMode
            // 
            resources.ApplyResources(this.btnPrintPreviewMode, "btnPrintPreviewMode");
            this.btnPrintPreviewMode.Glyph = global::BELRETOR.TaxPayer.GUI.Properties.Resources.PrintPreviewHS;
            this.btnPrintPreviewMode.Id = 2;
            this.btnPrintPreviewMode.ImageIndex = 1;
            this.btnPrintPreviewMode.Name = "btnPrintPreviewMode";
            this.btnPrintPreviewMode.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.btnPrintPreviewMode.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnPrintPreviewMode_ItemClick);
            // 
            // barButtonItemSave
            // 
            this.barButtonItemSave.ActAsDropDown = true;
            this.barButtonItemSave.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.barButtonItemSave, "barButtonItemSave");
            this.barButtonItemSave.DropDownControl = this.ppmSaveXML;
            this.barButtonItemSave.Glyph = global::BELRETOR.TaxPayer.GUI.Properties.Resources.XMLFileHS;
            this.barButtonItemSave.Id = 14;
            this.barButtonItemSave.Name = "barButtonItemSave";
            this.barButtonItemSave.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // ppmSaveXML
            // 
            this.ppmSaveXML.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnSaveSchema),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnSaveData)});
            this.ppmSaveXML.Manager = this.barManagerMain;
            this.ppmSaveXML.Name = "ppmSaveXML";
            // 
            // btnSaveSchema
            // 
            resources.ApplyResources(this.btnSaveSchema, "btnSaveSchema");
            this.btnSaveSchema.Id = 18;
            this.btnSaveSchema.Name = "btnSaveSchema";
            this.btnSaveSchema.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSaveSchema_ItemClick);
            // 
            // btnSaveData
            // 
            resources.ApplyResources(this.btnSaveData, "btnSaveData");
            this.btnSaveData.Id = 19;
            this.btnSaveData.Name = "btnSaveData";
            this.btnSaveData.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSaveData_ItemClick);
            // 
            // barButtonItemLoad
            // 
            this.barButtonItemLoad.ActAsDropDown = true;
            this.barButtonItemLoad.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.barButtonItemLoad, "barButtonItemLoad");
            this.barButtonItemLoad.DropDownControl = this.ppmLoadXML;
            this.barButtonItemLoad.Glyph = global::BELRETOR.TaxPayer.GUI.Properties.Resources.openHS;
            this.barButtonItemLoad.Id = 15;
            this.barButtonItemLoad.Name = "barButtonItemLoad";
            this.barButtonItemLoad.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // ppmLoadXML
            // 
            this.ppmLoadXML.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnLoadData)});
            this.ppmLoadXML.Manager = this.barManagerMain;
            this.ppmLoadXML.Name = "ppmLoadXML";
            // 
            // btnLoadData
            // 
            resources.ApplyResources(this.btnLoadData, "btnLoadData");
            this.btnLoadData.Id = 17;
            this.btnLoadData.Name = "btnLoadData";
            this.btnLoadData.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnLoadData_ItemClick);
            // 
            // barButtonItemExcel
            // 
            this.barButtonItemExcel.ActAsDropDown = true;
            this.barButtonItemExcel.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.barButtonItemExcel, "barButtonItemExcel");
            this.barButtonItemExcel.DropDownControl = this.ppmExcel;
            this.barButtonItemExcel.Glyph = global::BELRETOR.TaxPayer.GUI.Properties.Resources.exceldoc;
            this.barButtonItemExcel.Id = 43;
            this.barButtonItemExcel.Name = "barButtonItemExcel";
            this.barButtonItemExcel.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // ppmExcel
            // 
            this.ppmExcel.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bBtnExcelSetup),
            new DevExpress.XtraBars.LinkPersistInfo(this.bBtnExcelLoad)});
            this.ppmExcel.Manager = this.barManagerMain;
            this.ppmExcel.Name = "ppmExcel";
            // 
            // bBtnExcelSetup
            // 
            resources.ApplyResources(this.bBtnExcelSetup, "bBtnExcelSetup");
            this.bBtnExcelSetup.Glyph = global::BELRETOR.TaxPayer.GUI.Properties.Resources.setup;
            this.bBtnExcelSetup.Id = 44;
            this.bBtnExcelSetup.Name = "bBtnExcelSetup";
            this.bBtnExcelSetup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bBtnExcelSetup_ItemClick);
            // 
            // bBtnExcelLoad
            // 
            resources.ApplyResources(this.bBtnExcelLoad, "bBtnExcelLoad");
            this.bBtnExcelLoad.Glyph = global::BELRETOR.TaxPayer.GUI.Properties.Resources.exceldoc;
            this.bBtnExcelLoad.Id = 45;
            this.bBtnExcelLoad.Name = "bBtnExcelLoad";
            this.bBtnExcelLoad.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bBtnExcelLoad_ItemClick);
            // 
            // barButtonItemSaveToDb
            // 
            resources.ApplyResources(this.barButtonItemSaveToDb, "barButtonItemSaveToDb");
            this.barButtonItemSaveToDb.Glyph = global::BELRETOR.TaxPayer.GUI.Properties.Resources.saveHS;
            this.barButtonItemSaveToDb.Id = 20;
            this.barButtonItemSaveToDb.Name = "barButtonItemSaveToDb";
            this.barButtonItemSaveToDb.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemSaveToDb.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSaveToDb_ItemClick);
            // 
            // barButtonItemCopy
            // 
            resources.ApplyResources(this.barButtonItemCopy, "barButtonItemCopy");
            this.barButtonItemCopy.Glyph = global::BELRETOR.TaxPayer.GUI.Properties.Resources.CopyHS;
            this.barButtonItemCopy.Id = 38;
            this.barButtonItemCopy.Name = "barButtonItemCopy";
            this.barButtonItemCopy.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemCopy_ItemClick);
            // 
            // barButtonItemValidate
            // 
            resources.ApplyResources(this.barButtonItemValidate, "barButtonItemValidate");
            this.barButtonItemValidate.Glyph = global::BELRETOR.TaxPayer.GUI.Properties.Resources.CheckGrammarHS;
            this.barButtonItemValidate.Id = 40;
            this.barButtonItemValidate.Name = "barButtonItemValidate";
            this.barButtonItemValidate.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemValidate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemValidate_ItemClick);
            // 
            // barDocumentTools
            // 
            this.barDocumentTools.BarName = "DocumentTools";
            this.barDocumentTools.DockCol = 0;
            this.barDocumentTools.DockRow = 2;
            this.barDocumentTools.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barDocumentTools.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemShowDoc),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemDeleteDoc)});
            this.barDocumentTools.OptionsBar.AllowQuickCustomization = false;
            this.barDocumentTools.OptionsBar.DisableClose = true;
            this.barDocumentTools.OptionsBar.DisableCustomization = true;
            resources.ApplyResources(this.barDocumentTools, "barDocumentTools");
            // 
            // barButtonItemShowDoc
            // 
            resources.ApplyResources(this.barButtonItemShowDoc, "barButtonItemShowDoc");
            this.barButtonItemShowDoc.Glyph = global::BELRETOR.TaxPayer.GUI.Properties.Resources.DocumentHS;
            this.barButtonItemShowDoc.Id = 23;
            this.barButtonItemShowDoc.Name = "barButtonItemShowDoc";
            this.barButtonItemShowDoc.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemShowDoc.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemShowDoc_ItemClick);
            // 
            // barButtonItemDeleteDoc
            // 
            resources.ApplyResources(this.barButtonItemDeleteDoc, "barButtonItemDeleteDoc");
            this.barButtonItemDeleteDoc.Glyph = global::BELRETOR.TaxPayer.GUI.Properties.Resources.DeleteHS;
            this.barButtonItemDeleteDoc.Id = 24;
            this.barButtonItemDeleteDoc.Name = "barButtonItemDeleteDoc";
            this.barButtonItemDeleteDoc.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonItemDeleteDoc.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemDeleteDoc_ItemClick);
            // 
            // barDockControlTop
            // 
            this.toolTipCtlTemplatesMenu.SetSuperTip(this.barDockControlTop, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("barDockControlTop.SuperTip"))));
            this.toolTipCtrlTabCaption.SetSuperTip(this.barDockControlTop, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("barDockControlTop.SuperTip1"))));
            // 
            // barDockControlBottom
            // 
            this.toolTipCtlTemplatesMenu.SetSuperTip(this.barDockControlBottom, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("barDockControlBottom.SuperTip"))));
            this.toolTipCtrlTabCaption.SetSuperTip(this.barDockControlBottom, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("barDockControlBottom.SuperTip1"))));
            // 
            // barDockControlLeft
            // 
            this.toolTipCtlTemplatesMenu.SetSuperTip(this.barDockControlLeft, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("barDockControlLeft.SuperTip"))));
            this.toolTipCtrlTabCaption.SetSuperTip(this.barDockControlLeft, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("barDockControlLeft.SuperTip1"))));
            // 
            // barDockControlRight
            // 
            this.toolTipCtlTemplatesMenu.SetSuperTip(this.barDockControlRight, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("barDockControlRight.SuperTip"))));
            this.toolTipCtrlTabCaption.SetSuperTip(this.barDockControlRight, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("barDockControlRight.SuperTip1"))));
            // 
            // barButtonItemPrint
            // 
            resources.ApplyResources(this.barButtonItemPrint, "barButtonItemPrint");
            this.barButtonItemPrint.Glyph = ((System.Drawing.Image)(resources.GetObject("barButtonItemPrint.Glyph")));
            this.barButtonItemPrint.Id = 22;
            this.barButtonItemPrint.Name = "barButtonItemPrint";
            // 
            // barButtonItemDocView
            // 
            resources.ApplyResources(this.barButtonItemDocView, "barButtonItemDocView");
            this.barButtonItemDocView.Glyph = global::BELRETOR.TaxPayer.GUI.Properties.Resources.DocumentHS;
            this.barButtonItemDocView.Id = 29;
            this.barButtonItemDocView.Name = "barButtonItemDocView";
            this.barButtonItemDocView.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemDocView_ItemClick);
            // 
            // barButtonItemDocDelete
            // 
            resources.ApplyResources(this.barButtonItemDocDelete, "barButtonItemDocDelete");
            this.barButtonItemDocDelete.Glyph = global::BELRETOR.TaxPayer.GUI.Properties.Resources.DeleteHS;
            this.barButtonItemDocDelete.Id = 30;
            this.barButtonItemDocDelete.Name = "barButtonItemDocDelete";
            this.barButtonItemDocDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemDocDelete_ItemClick);
            // 
            // toolTipCtlTemplatesMenu
            // 
            this.toolTipCtlTemplatesMenu.Rounded = true;
            this.toolTipCtlTemplatesMenu.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            // 
            // tabcMain
            // 
            resources.ApplyResources(this.tabcMain, "tabcMain");
            this.tabcMain.Name = "tabcMain";
            this.tabcMain.ToolTipController = this.toolTipCtrlTabCaption;
            this.tabcMain.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tabcMain_SelectedPageChanged);
            this.tabcMain.CloseButtonClick += new System.EventHandler(this.tabcMain_CloseButtonClick);
            // 
            // toolTipCtrlTabCaption
            // 
            this.toolTipCtrlTabCaption.Rounded = true;
            this.toolTipCtrlTabCaption.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            this.toolTipCtrlTabCaption.BeforeShow += new DevExpress.Utils.ToolTipControllerBeforeShowEventHandler(this.toolTipCtrlTabCaption_BeforeShow);
            // 
            // tmrUpdate
            // 
            this.tmrUpdate.Interval = 900000;
            this.tmrUpdate.Tick += new System.EventHandler(this.tmrUpdate_Tick);
            // 
            // ppmDocuments
            // 
            this.ppmDocuments.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemDocView),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemDocDelete)});
            this.ppmDocuments.Manager = this.barManagerMain;
            this.ppmDocuments.Name = "ppmDocuments";
            // 
            // notifyIconAutoUpd
            // 
            this.notifyIconAutoUpd.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            resources.ApplyResources(this.notifyIconAutoUpd, "notifyIconAutoUpd");
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabcMain);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "MainForm";
            this.toolTipCtrlTabCaption.SetSuperTip(this, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("$this.SuperTip"))));
            this.toolTipCtlTemplatesMenu.SetSuperTip(this, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("$this.SuperTip1"))));
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.barManagerMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppmUpdates)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppmSettings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppmSaveXML)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppmLoadXML)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppmExcel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabcMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppmDocuments)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraBars.BarManager barManagerMain;
        private DevExpress.XtraBars.Bar barMainMenu;
        private DevExpress.XtraBars.BarSubItem mDocTemplates;
        private DevExpress.XtraBars.Bar barStatusBar;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraTab.XtraTabControl tabcMain;
        private DevExpress.XtraBars.Bar tbHTMLViewMode;
        private DevExpress.XtraBars.BarButtonItem btnPrintPreviewMode;
        private DevExpress.XtraBars.BarButtonItem barButtonItemSetup;
        private System.Windows.Forms.Timer tmrUpdate;
        private DevExpress.XtraBars.BarButtonItem barButtonItemSave;
        private DevExpress.XtraBars.BarButtonItem barButtonItemLoad;
        private DevExpress.XtraBars.PopupMenu ppmLoadXML;
        private DevExpress.XtraBars.BarButtonItem btnLoadData;
        private DevExpress.XtraBars.PopupMenu ppmSaveXML;
        private DevExpress.XtraBars.BarButtonItem btnSaveSchema;
        private DevExpress.XtraBars.BarButtonItem btnSaveData;
        private DevExpress.XtraBars.BarButtonItem barButtonItemSaveToDb;
        private DevExpress.XtraBars.BarButtonItem mDocuments;
        private DevExpress.XtraBars.BarButtonItem barButtonItemPrint;
        private DevExpress.XtraBars.Bar barDocumentTools;
        private DevExpress.XtraBars.BarButtonItem barButtonItemShowDoc;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDeleteDoc;
        private DevExpress.XtraBars.BarStaticItem barStaticItemStatus;
        private DevExpress.XtraBars.BarStaticItem barStaticItemProcess;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDocView;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDocDelete;
        public DevExpress.XtraBars.PopupMenu ppmDocuments;
        private DevExpress.XtraBars.BarButtonItem barButtonItemUpdates;
        private DevExpress.XtraBars.PopupMenu ppmUpdates;
        private DevExpress.XtraBars.BarButtonItem barButtonItemUpdNow;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAutoCheckUpd;
        private DevExpress.XtraBars.BarButtonItem barButtonItemFileUpdate;
        private DevExpress.XtraBars.PopupMenu ppmSettings;
        private DevExpress.XtraBars.BarButtonItem bbmPopSettings;
        private DevExpress.XtraBars.BarButtonItem bbmPopConstants;
        private DevExpress.Utils.ToolTipController toolTipCtrlTabCaption;
        private System.Windows.Forms.NotifyIcon notifyIconAutoUpd;
        private DevExpress.XtraBars.BarButtonItem barButtonItemUsers;
        private DevExpress.XtraBars.BarButtonItem barButtonItemCopy;
        private DevExpress.XtraBars.BarButtonItem barButtonItemChangePass;
        private DevExpress.Utils.ToolTipController toolTipCtlTemplatesMenu;
        private DevExpress.XtraBars.BarButtonItem barButtonItemValidate;
        private DevExpress.XtraBars.BarButtonItem barButtonItemHelp;
        private DevExpress.XtraBars.BarButtonItem barButtonItemConstantsSets;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExcel;
        private DevExpress.XtraBars.PopupMenu ppmExcel;
        private DevExpress.XtraBars.BarButtonItem bBtnExcelSetup;
        private DevExpress.XtraBars.BarButtonItem bBtnExcelLoad;
        private DevExpress.XtraBars.BarButtonItem bBtnCheckDataBase;
        private System.ComponentModel.BackgroundWorker bGrWorkerNotify;
        private ProcessHandler processHandler;
        private System.ComponentModel.BackgroundWorker excelWorker;
    }
}
