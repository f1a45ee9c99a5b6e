using System;
using System.Windows.Forms;

namespace BELRETOR.TaxPayer.GUI
{
    /// <summary>
    ///     Окно входа в систему: имя пользователя и пароль.
    /// </summary>
    public partial class LoginForm : DevExpress.XtraEditors.XtraForm
    {
        public LoginForm()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     Имя пользователя.
        /// </summary>
        public string Login
        {
            get { return textBoxLogin.Text; }
            set { textBoxLogin.Text = value; }
        }

        /// <summary>
        ///     Пароль.
        /// </summary>
        public string Password
        {
            get { return textBoxPassword.Text; }
        }

        /// <summary>
        /// The form is shown again after a wrong password: the password is cleared and the cursor
        /// goes to the first empty field.
        /// </summary>
        private void LoginForm_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible) return;
            textBoxPassword.Text = string.Empty;
            if (textBoxLogin.Text.Length > 0)
                ActiveControl = textBoxPassword;
            else
                ActiveControl = textBoxLogin;
        }
    }
}
