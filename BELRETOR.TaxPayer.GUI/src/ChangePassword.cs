/*
 * Lets the signed-in user change their password. The OK handler checks the old password, then
 * requires the new one to equal its confirmation, then writes the user back through
 * FbDataLayer.UpdateUsers and closes with OK; any failed check shows a red label and keeps the
 * dialog open.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BELRETOR.TaxPayer.GUI
{
    /// <summary>
    ///     Смена пароля текущего пользователя.
    /// </summary>
    public partial class ChangePassword : DevExpress.XtraEditors.XtraForm
    {
        public ChangePassword()
        {
            InitializeComponent();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Both error labels sit at one spot, so both are hidden before either is shown.
            labelWrongPassword.Visible = false;
            labelMismatch.Visible = false;
            User user = Program.CurrentUser;
            // The old password is checked the way the login checks it.
            if (FbDataLayer.LoginToSystem(user.Login, textBoxOldPassword.Text) == null)
            {
                labelWrongPassword.Visible = true;
                return;
            }
            if (textBoxNewPassword.Text != textBoxConfirm.Text)
            {
                labelMismatch.Visible = true;
                return;
            }
            user.Password = textBoxNewPassword.Text;
            var users = new List<User> { user };
            FbDataLayer.UpdateUsers(ref users);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
