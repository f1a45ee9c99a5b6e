// Stand-in for DevExpress XtraPrinting (PrintingSystem and its pages), written for this project:
// the laid-out pages of a report and the WinForms PrintDocument that draws them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraPrinting
{
    /// <summary>
    /// One laid-out page: each control with its bounds on the paper (1/100 inch).
    /// </summary>
    public class Page : List<Tuple<XRControl, Rectangle>>
    {
        public Page(Size size)
        {
            Size = size;
        }

        public Size Size { get; private set; }

        public void Draw(Graphics graphics)
        {
            graphics.PageUnit = GraphicsUnit.Display;
            DrawControls(graphics);
        }

        internal void DrawControls(Graphics graphics)
        {
            foreach (Tuple<XRControl, Rectangle> item in this)
                item.Item1.Draw(graphics, item.Item2);
        }
    }

    public class PrintingSystem
    {
        int pageIndex;

        public PrintingSystem(List<Page> pages)
        {
            Pages = pages;
            PrintDocument = new PrintDocument();
            PrintDocument.BeginPrint += (sender, e) => pageIndex = 0;
            PrintDocument.QueryPageSettings += QueryPageSettings;
            PrintDocument.PrintPage += PrintPage;
        }

        public bool ContinuousPageNumbering { get; set; }

        public List<Page> Pages { get; private set; }

        /// <summary>
        /// Prints the pages.
        /// </summary>
        public PrintDocument PrintDocument { get; private set; }

        void QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
        {
            if (pageIndex < Pages.Count)
                e.PageSettings.PaperSize = new PaperSize("Custom", Pages[pageIndex].Size.Width, Pages[pageIndex].Size.Height);
        }

        void PrintPage(object sender, PrintPageEventArgs e)
        {
            if (pageIndex < Pages.Count)
            {
                // Mono's printer graphics size and place text in Display units as if they were points;
                // points scaled to 1/100 inch lay the page out as the screen shows it.
                e.Graphics.PageUnit = GraphicsUnit.Point;
                e.Graphics.ScaleTransform(0.72f, 0.72f);
                Pages[pageIndex].DrawControls(e.Graphics);
            }
            pageIndex++;
            e.HasMorePages = pageIndex < Pages.Count;
        }
    }
}
