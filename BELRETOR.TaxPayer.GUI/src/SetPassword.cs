using System;
using System.Windows.Forms;

namespace BELRETOR.TaxPayer.GUI
{
    /// <summary>
    ///     Задание пароля пользователю: пароль вводится дважды.
    /// </summary>
    public partial class SetPassword : DevExpress.XtraEditors.XtraForm
    {
        public SetPassword()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     Новый пароль.
        /// </summary>
        public string Password
        {
            get { return textBoxPassword.Text; }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // The dialog closes with OK only when both fields agree.
            if (textBoxPassword.Text == textBoxConfirm.Text)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
                labelMismatch.Visible = true;
        }
    }
}
