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
                Pages[pageIndex].Draw(e.Graphics);
            pageIndex++;
            e.HasMorePages = pageIndex < Pages.Count;
        }
    }
}
