// Stand-in for DevExpress XtraReports bands, written for this project: horizontal strips of controls
// that XtraReport.CreateDocument lays out top to bottom.
using System.Collections.ObjectModel;

namespace DevExpress.XtraReports.UI
{
    public abstract class Band : XRControl
    {
        /// <summary>
        /// Place of the band in the report flow (page header and footer repeat on every page instead).
        /// </summary>
        internal virtual int Order
        {
            get { return 1; }
        }
    }

    public class ReportHeaderBand : Band
    {
        internal override int Order
        {
            get { return 0; }
        }
    }

    public class DetailBand : Band
    {
    }

    public class ReportFooterBand : Band
    {
        internal override int Order
        {
            get { return 2; }
        }
    }

    public class PageHeaderBand : Band
    {
    }

    public class PageFooterBand : Band
    {
    }

    public class BandCollection : Collection<Band>
    {
    }
}
