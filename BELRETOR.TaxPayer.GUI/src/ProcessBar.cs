using System;
using System.Windows.Forms;

namespace BELRETOR.TaxPayer.GUI
{
    /// <summary>
    ///     Немодальное окно хода длительной операции (одно на приложение).
    /// </summary>
    public partial class ProcessBar : DevExpress.XtraEditors.XtraForm
    {
        private static ProcessBar instance = null;

        public ProcessBar()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     Показывает окно с сообщением; если оно уже открыто, меняет сообщение.
        /// </summary>
        public static void Show(string message)
        {
            if (instance == null || instance.IsDisposed)
                instance = new ProcessBar();
            instance.labelMessage.Text = message;
            if (!instance.Visible)
                instance.Show(Form.ActiveForm);
            instance.Refresh();
        }

        /// <summary>
        ///     Закрывает окно.
        /// </summary>
        public static new void Hide()
        {
            if (instance == null) return;
            instance.Close();
            instance = null;
        }
    }
}
