namespace BELRETOR.TaxPayer.GUI
{
    partial class ChangePassword
    {
        private System.Windows.Forms.Label labelOldPassword;
        private System.Windows.Forms.Label labelNewPassword;
        private System.Windows.Forms.Label labelConfirm;
        private System.Windows.Forms.Label labelWrongPassword;
        private System.Windows.Forms.Label labelMismatch;
        private System.Windows.Forms.TextBox textBoxOldPassword;
        private System.Windows.Forms.TextBox textBoxNewPassword;
        private System.Windows.Forms.TextBox textBoxConfirm;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.labelOldPassword = new System.Windows.Forms.Label();
            this.labelNewPassword = new System.Windows.Forms.Label();
            this.labelConfirm = new System.Windows.Forms.Label();
            this.labelWrongPassword = new System.Windows.Forms.Label();
            this.labelMismatch = new System.Windows.Forms.Label();
            this.textBoxOldPassword = new System.Windows.Forms.TextBox();
            this.textBoxNewPassword = new System.Windows.Forms.TextBox();
            this.textBoxConfirm = new System.Windows.Forms.TextBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelOldPassword
            // 
            this.labelOldPassword.AutoSize = true;
            this.labelOldPassword.Location = new System.Drawing.Point(12, 18);
            this.labelOldPassword.Name = "labelOldPassword";
            this.labelOldPassword.Text = "Parola actuală:";
            // 
            // labelNewPassword
            // 
            this.labelNewPassword.AutoSize = true;
            this.labelNewPassword.Location = new System.Drawing.Point(12, 50);
            this.labelNewPassword.Name = "labelNewPassword";
            this.labelNewPassword.Text = "Parola nouă:";
            // 
            // labelConfirm
            // 
            this.labelConfirm.AutoSize = true;
            this.labelConfirm.Location = new System.Drawing.Point(12, 82);
            this.labelConfirm.Name = "labelConfirm";
            this.labelConfirm.Text = "Confirmare:";
            // 
            // labelWrongPassword
            // 
            this.labelWrongPassword.AutoSize = true;
            this.labelWrongPassword.ForeColor = System.Drawing.Color.Red;
            this.labelWrongPassword.Location = new System.Drawing.Point(12, 112);
            this.labelWrongPassword.Name = "labelWrongPassword";
            this.labelWrongPassword.Text = "Parola actuală este greșită.";
            this.labelWrongPassword.Visible = false;
            // 
            // labelMismatch
            // 
            this.labelMismatch.AutoSize = true;
            this.labelMismatch.ForeColor = System.Drawing.Color.Red;
            this.labelMismatch.Location = new System.Drawing.Point(12, 112);
            this.labelMismatch.Name = "labelMismatch";
            this.labelMismatch.Text = "Parolele noi nu coincid.";
            this.labelMismatch.Visible = false;
            // 
            // textBoxOldPassword
            // 
            this.textBoxOldPassword.Location = new System.Drawing.Point(120, 15);
            this.textBoxOldPassword.Name = "textBoxOldPassword";
            this.textBoxOldPassword.Size = new System.Drawing.Size(170, 20);
            this.textBoxOldPassword.TabIndex = 0;
            this.textBoxOldPassword.UseSystemPasswordChar = true;
            // 
            // textBoxNewPassword
            // 
            this.textBoxNewPassword.Location = new System.Drawing.Point(120, 47);
            this.textBoxNewPassword.Name = "textBoxNewPassword";
            this.textBoxNewPassword.Size = new System.Drawing.Size(170, 20);
            this.textBoxNewPassword.TabIndex = 1;
            this.textBoxNewPassword.UseSystemPasswordChar = true;
            // 
            // textBoxConfirm
            // 
            this.textBoxConfirm.Location = new System.Drawing.Point(120, 79);
            this.textBoxConfirm.Name = "textBoxConfirm";
            this.textBoxConfirm.Size = new System.Drawing.Size(170, 20);
            this.textBoxConfirm.TabIndex = 2;
            this.textBoxConfirm.UseSystemPasswordChar = true;
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(134, 136);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 25);
            this.buttonOk.TabIndex = 3;
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(215, 136);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 25);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Anulare";
            // 
            // ChangePassword
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(304, 173);
            this.Controls.Add(this.labelOldPassword);
            this.Controls.Add(this.labelNewPassword);
            this.Controls.Add(this.labelConfirm);
            this.Controls.Add(this.labelWrongPassword);
            this.Controls.Add(this.labelMismatch);
            this.Controls.Add(this.textBoxOldPassword);
            this.Controls.Add(this.textBoxNewPassword);
            this.Controls.Add(this.textBoxConfirm);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangePassword";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Schimbarea parolei";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
