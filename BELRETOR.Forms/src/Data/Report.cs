using System;
using System.IO;
using DevExpress.XtraReports.UI;

namespace BELRETOR.Forms.Data
{
    /// <summary>
    /// Печатная форма шаблона: имя и макет отчета
    /// </summary>
    [Serializable]
    public class Report
    {
        private byte[] layout;

        /// <summary>
        /// Создает отчет с макетом пустого отчета
        /// </summary>
        public Report(string Name)
        {
            this.Name = Name;
            MemoryStream stream = new MemoryStream();
            new XtraReport().SaveLayout(stream);
            ReportStream = stream;
        }

        public string Name { get; set; }

        /// <summary>
        /// Макет отчета (XtraReport.SaveLayout / LoadLayout)
        /// </summary>
        public Stream ReportStream
        {
            get { return new MemoryStream(layout, false); }
            set
            {
                MemoryStream copy = new MemoryStream();
                value.Position = 0;
                value.CopyTo(copy);
                layout = copy.ToArray();
            }
        }
    }
}
