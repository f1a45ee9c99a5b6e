// Stand-in for DevExpress XtraReports bands, written for this project: horizontal strips of controls
// that XtraReport.CreateDocument lays out top to bottom.
using System.Collections.ObjectModel;

namespace DevExpress.XtraReports.UI
{
    public abstract class Band : XRControl
    {
    }

    public class ReportHeaderBand : Band
    {
    }

    public class DetailBand : Band
    {
    }

    public class BandCollection : Collection<Band>
    {
    }
}
