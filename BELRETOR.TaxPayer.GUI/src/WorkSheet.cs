using System;
using System.Windows.Forms;
using BELRETOR.Forms;
using DevExpress.XtraReports.UI;

namespace BELRETOR.TaxPayer.GUI
{
    /// <summary>
    ///     Режим вкладки документа.
    /// </summary>
    public enum TabState
    {
        /// <summary>HTML форма документа.</summary>
        HTMLData,
        /// <summary>Предварительный просмотр печатной формы.</summary>
        PrintPreview
    }

    /// <summary>
    ///     Содержимое вкладки документа: HTML форма в браузере или предварительный просмотр отчета.
    /// </summary>
    public partial class WorkSheet : UserControl
    {
        private XtraReport report;

        public WorkSheet()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     Текущий режим вкладки.
        /// </summary>
        public TabState State { get; private set; }

        /// <summary>
        ///     Показывает HTML форму документа с его данными.
        /// </summary>
        public void ShowHTMLPreviewMode(GuiDocument doc)
        {
            State = TabState.HTMLData;
            panelPreview.Visible = false;
            webBrowser.Visible = true;
            // The page is loaded while this sheet may not be on a tab yet; reading Handle makes
            // the browser's window (CreateControl does not while the tab page is hidden).
            if (!webBrowser.IsHandleCreated)
            {
                IntPtr browserWindow = webBrowser.Handle;
            }
            doc.Browser = webBrowser;
            doc.LoadDataToPage();
        }

        /// <summary>
        ///     Показывает предварительный просмотр отчета; без отчета он строится по документу.
        /// </summary>
        public void ShowPrintPreviewMode(GuiDocument doc, XtraReport report)
        {
            this.report = report ?? doc.BuildReport();
            State = TabState.PrintPreview;
            printControl.PrintingSystem = this.report.PrintingSystem;
            webBrowser.Visible = false;
            panelPreview.Visible = true;
        }

        private void toolStripButtonPrint_Click(object sender, EventArgs e)
        {
            report.PrintDialog();
        }
    }
}
