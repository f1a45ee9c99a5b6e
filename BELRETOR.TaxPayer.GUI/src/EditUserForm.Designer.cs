namespace BELRETOR.TaxPayer.GUI
{
    partial class EditUserForm
    {
        private System.Windows.Forms.Label labelLogin;
        private System.Windows.Forms.Label labelSet;
        private System.Windows.Forms.TextBox textBoxLogin;
        private System.Windows.Forms.ComboBox comboBoxSets;
        private System.Windows.Forms.CheckBox checkBoxIsAdmin;
        private System.Windows.Forms.CheckBox checkBoxCanImportExcel;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.labelLogin = new System.Windows.Forms.Label();
            this.labelSet = new System.Windows.Forms.Label();
            this.textBoxLogin = new System.Windows.Forms.TextBox();
            this.comboBoxSets = new System.Windows.Forms.ComboBox();
            this.checkBoxIsAdmin = new System.Windows.Forms.CheckBox();
            this.checkBoxCanImportExcel = new System.Windows.Forms.CheckBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelLogin
            // 
            this.labelLogin.AutoSize = true;
            this.labelLogin.Location = new System.Drawing.Point(12, 18);
            this.labelLogin.Name = "labelLogin";
            this.labelLogin.Text = "Utilizator:";
            // 
            // labelSet
            // 
            this.labelSet.AutoSize = true;
            this.labelSet.Location = new System.Drawing.Point(12, 50);
            this.labelSet.Name = "labelSet";
            this.labelSet.Text = "Set de constante:";
            // 
            // textBoxLogin
            // 
            this.textBoxLogin.Location = new System.Drawing.Point(120, 15);
            this.textBoxLogin.Name = "textBoxLogin";
            this.textBoxLogin.Size = new System.Drawing.Size(200, 20);
            this.textBoxLogin.TabIndex = 0;
            // 
            // comboBoxSets
            // 
            this.comboBoxSets.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSets.Location = new System.Drawing.Point(120, 47);
            this.comboBoxSets.Name = "comboBoxSets";
            this.comboBoxSets.Size = new System.Drawing.Size(200, 21);
            this.comboBoxSets.TabIndex = 1;
            // 
            // checkBoxIsAdmin
            // 
            this.checkBoxIsAdmin.AutoSize = true;
            this.checkBoxIsAdmin.Location = new System.Drawing.Point(120, 80);
            this.checkBoxIsAdmin.Name = "checkBoxIsAdmin";
            this.checkBoxIsAdmin.TabIndex = 2;
            this.checkBoxIsAdmin.Text = "Administrator";
            // 
            // checkBoxCanImportExcel
            // 
            this.checkBoxCanImportExcel.AutoSize = true;
            this.checkBoxCanImportExcel.Location = new System.Drawing.Point(120, 106);
            this.checkBoxCanImportExcel.Name = "checkBoxCanImportExcel";
            this.checkBoxCanImportExcel.TabIndex = 3;
            this.checkBoxCanImportExcel.Text = "Import din Excel";
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(164, 142);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 25);
            this.buttonOk.TabIndex = 4;
            this.buttonOk.Text = "OK";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(245, 142);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 25);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Anulare";
            // 
            // EditUserForm
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(334, 179);
            this.Controls.Add(this.labelLogin);
            this.Controls.Add(this.labelSet);
            this.Controls.Add(this.textBoxLogin);
            this.Controls.Add(this.comboBoxSets);
            this.Controls.Add(this.checkBoxIsAdmin);
            this.Controls.Add(this.checkBoxCanImportExcel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditUserForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Utilizator";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
