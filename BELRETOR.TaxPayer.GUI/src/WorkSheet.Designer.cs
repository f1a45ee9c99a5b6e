namespace BELRETOR.TaxPayer.GUI
{
    partial class WorkSheet
    {
        private System.Windows.Forms.WebBrowser webBrowser;
        private System.Windows.Forms.Panel panelPreview;
        private System.Windows.Forms.ToolStrip toolStripPreview;
        private System.Windows.Forms.ToolStripButton toolStripButtonPrint;
        private DevExpress.XtraPrinting.Control.PrintControl printControl;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.panelPreview = new System.Windows.Forms.Panel();
            this.toolStripPreview = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonPrint = new System.Windows.Forms.ToolStripButton();
            this.printControl = new DevExpress.XtraPrinting.Control.PrintControl();
            this.panelPreview.SuspendLayout();
            this.toolStripPreview.SuspendLayout();
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.TabIndex = 0;
            // 
            // panelPreview
            // 
            this.panelPreview.Controls.Add(this.printControl);
            this.panelPreview.Controls.Add(this.toolStripPreview);
            this.panelPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPreview.Name = "panelPreview";
            this.panelPreview.TabIndex = 1;
            this.panelPreview.Visible = false;
            // 
            // toolStripPreview
            // 
            this.toolStripPreview.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripPreview.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonPrint});
            this.toolStripPreview.Name = "toolStripPreview";
            // 
            // toolStripButtonPrint
            // 
            this.toolStripButtonPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonPrint.Name = "toolStripButtonPrint";
            this.toolStripButtonPrint.Text = "Tipărire...";
            this.toolStripButtonPrint.Click += new System.EventHandler(this.toolStripButtonPrint_Click);
            // 
            // printControl
            // 
            this.printControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.printControl.Name = "printControl";
            // 
            // WorkSheet
            // 
            this.Controls.Add(this.webBrowser);
            this.Controls.Add(this.panelPreview);
            this.Name = "WorkSheet";
            this.Size = new System.Drawing.Size(600, 500);
            this.panelPreview.ResumeLayout(false);
            this.panelPreview.PerformLayout();
            this.toolStripPreview.ResumeLayout(false);
            this.toolStripPreview.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
