namespace BELRETOR.TaxPayer.GUI
{
    partial class UsersForm
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        private DevExpress.XtraGrid.GridControl gridControlUsers;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewUsers;
        private DevExpress.XtraEditors.PanelControl panelControlTop;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnLogin;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnIsAdmin;
        private DevExpress.XtraEditors.SimpleButton simpleButtonAddNew;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSetPass;
        private DevExpress.XtraEditors.SimpleButton simpleButtonEdit;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.SimpleButton simpleButtonOk;
        private DevExpress.XtraEditors.SimpleButton simpleButtonApply;
        private DevExpress.XtraEditors.SimpleButton simpleButtonDelete;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnCanUseExcel;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UsersForm));
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.gridControlUsers = new DevExpress.XtraGrid.GridControl();
            this.gridViewUsers = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnLogin = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnIsAdmin = new DevExpress.XtraGrid.Columns.GridColumn();
            this.panelControlTop = new DevExpress.XtraEditors.PanelControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.simpleButtonSetPass = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonEdit = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonAddNew = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonDelete = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonOk = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonApply = new DevExpress.XtraEditors.SimpleButton();
            this.gridColumnCanUseExcel = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlUsers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewUsers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlTop)).BeginInit();
            this.panelControlTop.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // simpleButtonCancel
            // 
            resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
            this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
            // 
            // gridControlUsers
            // 
            resources.ApplyResources(this.gridControlUsers, "gridControlUsers");
            //
            // gridControlUsers.EmbeddedNavigator
            // 
            this.gridControlUsers.EmbeddedNavigator.Name = "";
            this.gridControlUsers.MainView = this.gridViewUsers;
            this.gridControlUsers.Name = "gridControlUsers";
            this.gridControlUsers.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewUsers});
            // 
            // gridViewUsers
            // 
            this.gridViewUsers.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnLogin,
            this.gridColumnIsAdmin,
            this.gridColumnCanUseExcel});
            this.gridViewUsers.GridControl = this.gridControlUsers;
            this.gridViewUsers.Name = "gridViewUsers";
            this.gridViewUsers.OptionsBehavior.Editable = false;
            this.gridViewUsers.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewUsers.OptionsView.ShowGroupPanel = false;
            this.gridViewUsers.DoubleClick += new System.EventHandler(this.gridViewUsers_DoubleClick);
            // 
            // gridColumnLogin
            // 
            resources.ApplyResources(this.gridColumnLogin, "gridColumnLogin");
            this.gridColumnLogin.FieldName = "Login";
            this.gridColumnLogin.Name = "gridColumnLogin";
            // 
            // gridColumnIsAdmin
            // 
            resources.ApplyResources(this.gridColumnIsAdmin, "gridColumnIsAdmin");
            this.gridColumnIsAdmin.FieldName = "IsAdmin";
            this.gridColumnIsAdmin.Name = "gridColumnIsAdmin";
            this.gridColumnIsAdmin.UnboundType = DevExpress.Data.UnboundColumnType.Boolean;
            // 
            // panelControlTop
            // 
            this.panelControlTop.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.panelControlTop, "panelControlTop");
            this.panelControlTop.Name = "panelControlTop";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.simpleButtonSetPass, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.simpleButtonEdit, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.simpleButtonAddNew, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.simpleButtonDelete, 2, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // simpleButtonSetPass
            // 
            resources.ApplyResources(this.simpleButtonSetPass, "simpleButtonSetPass");
            this.simpleButtonSetPass.Image = global::BELRETOR.TaxPayer.GUI.Properties.Resources.keys;
            this.simpleButtonSetPass.Name = "simpleButtonSetPass";
            this.simpleButtonSetPass.Click += new System.EventHandler(this.simpleButtonSetPass_Click);
            // 
            // simpleButtonEdit
            // 
            resources.ApplyResources(this.simpleButtonEdit, "simpleButtonEdit");
            this.simpleButtonEdit.Image = global::BELRETOR.TaxPayer.GUI.Properties.Resources.user;
            this.simpleButtonEdit.Name = "simpleButtonEdit";
            this.simpleButtonEdit.Click += new System.EventHandler(this.simpleButtonEdit_Click);
            // 
            // simpleButtonAddNew
            // 
            resources.ApplyResources(this.simpleButtonAddNew, "simpleButtonAddNew");
            this.simpleButtonAddNew.Image = global::BELRETOR.TaxPayer.GUI.Properties.Resources.user;
            this.simpleButtonAddNew.Name = "simpleButtonAddNew";
            this.simpleButtonAddNew.Click += new System.EventHandler(this.simpleButtonAddNew_Click);
            // 
            // simpleButtonDelete
            // 
            resources.ApplyResources(this.simpleButtonDelete, "simpleButtonDelete");
            this.simpleButtonDelete.Image = global::BELRETOR.TaxPayer.GUI.Properties.Resources.DeleteHS;
            this.simpleButtonDelete.Name = "simpleButtonDelete";
            this.simpleButtonDelete.Click += new System.EventHandler(this.simpleButtonDelete_Click);
            // 
            // simpleButtonOk
            // 
            resources.ApplyResources(this.simpleButtonOk, "simpleButtonOk");
            this.simpleButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButtonOk.Name = "simpleButtonOk";
            this.simpleButtonOk.Click += new System.EventHandler(this.simpleButtonOk_Click);
            // 
            // simpleButtonApply
            // 
            resources.ApplyResources(this.simpleButtonApply, "simpleButtonApply");
            this.simpleButtonApply.Name = "simpleButtonApply";
            this.simpleButtonApply.Click += new System.EventHandler(this.simpleButtonApply_Click);
            // 
            // gridColumnCanUseExcel
            // 
            resources.ApplyResources(this.gridColumnCanUseExcel, "gridColumnCanUseExcel");
            this.gridColumnCanUseExcel.FieldName = "CanImportExcel";
            this.gridColumnCanUseExcel.Name = "gridColumnCanUseExcel";
            this.gridColumnCanUseExcel.UnboundType = DevExpress.Data.UnboundColumnType.Boolean;
            // 
            // UsersForm
            // 
            this.AcceptButton = this.simpleButtonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.simpleButtonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.panelControlTop);
            this.Controls.Add(this.gridControlUsers);
            this.Controls.Add(this.simpleButtonApply);
            this.Controls.Add(this.simpleButtonOk);
            this.Controls.Add(this.simpleButtonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "UsersForm";
            this.Load += new System.EventHandler(this.UsersForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlUsers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewUsers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlTop)).EndInit();
            this.panelControlTop.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
