// Stand-in for DevExpress XtraPrinting PrintControl, written for this project: shows the pages of a
// PrintingSystem one under another. It draws them itself: PrintPreviewControl (PreviewPrintController)
// refuses to work when no printer is installed.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting.Control
{
    public class PrintControl : System.Windows.Forms.Control
    {
        readonly FlowLayoutPanel pages = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, BackColor = SystemColors.AppWorkspace };
        PrintingSystem printingSystem;

        public PrintControl()
        {
            Controls.Add(pages);
        }

        public PrintingSystem PrintingSystem
        {
            get { return printingSystem; }
            set
            {
                printingSystem = value;
                pages.Controls.Clear();
                foreach (Page page in value.Pages)
                {
                    // One pixel per 1/100 inch.
                    var image = new Bitmap(page.Size.Width, page.Size.Height);
                    image.SetResolution(100, 100);
                    using (Graphics graphics = Graphics.FromImage(image))
                    {
                        graphics.Clear(Color.White);
                        page.Draw(graphics);
                    }
                    pages.Controls.Add(new PictureBox { Image = image, SizeMode = PictureBoxSizeMode.AutoSize, Margin = new Padding(10) });
                }
            }
        }
    }
}
