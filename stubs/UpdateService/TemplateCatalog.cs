// Stand-in for the tax authority's update service: the templates it offers, read from a templates file of
// its own and built as the authority's designer builds them, with the project's BELRETOR.Forms classes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BELRETOR.Forms;
using BELRETOR.Forms.Data;
using BELRETOR.Resources;
using BELRETOR.TaxPayer.ServicesHelper.UpdateServiceReference;
using DevExpress.XtraReports.UI;

namespace UpdateService
{
    public class TemplateCatalog
    {
        private readonly Dictionary<TemplateExportBlock, short[]> links = new Dictionary<TemplateExportBlock, short[]>();

        /// <summary>
        /// Every template version the file describes, in file order; categories are the enclosing Category elements.
        /// </summary>
        public TemplateCatalog(string path)
        {
            XElement root = XElement.Load(path);
            foreach (XElement c in root.Elements("Classifier"))
            {
                DataTable rows = new DataTable("Classifier" + (string)c.Attribute("Id"));
                rows.Columns.Add("KeyValue");
                rows.Columns.Add("DisplayValue");
                foreach (XElement r in c.Elements("Row"))
                    rows.Rows.Add((string)r.Attribute("KeyValue"), (string)r.Attribute("DisplayValue"));
                Classifiers.Add(new Classifier { ClassifierId = (short)c.Attribute("Id"), ClassifierData = rows });
            }

            // BuildHtmlForm reads the field snippets from the unpacked resources.
            ResourceAccess.UploadResources(ResourceAccess.Path);
            foreach (XElement t in root.Descendants("Template"))
            {
                TemplateExportBlock block = new TemplateExportBlock
                {
                    Header = new TemplateHeader
                    {
                        TaxId = (string)t.Attribute("TaxId"),
                        FullName = (string)t.Attribute("FullName"),
                        Version = (short)t.Attribute("Version"),
                        Categories = t.Ancestors("Category").Reverse().Select(c => (string)c.Attribute("Name")).ToArray()
                    },
                    TemplateData = Build(t)
                };
                Blocks.Add(block);
                links[block] = t.Descendants("Field").Attributes("LinkedClassifierId").Select(a => (short)a).ToArray();
            }
        }

        public List<TemplateExportBlock> Blocks { get; } = new List<TemplateExportBlock>();

        public List<Classifier> Classifiers { get; } = new List<Classifier>();

        /// <summary>
        /// The latest version of each TaxId.
        /// </summary>
        public TemplateHeader[] ActiveHeaders()
        {
            return Active().Select(b => b.Header).ToArray();
        }

        /// <summary>
        /// The latest versions of the TaxIds asked for, and the classifiers their fields link to.
        /// </summary>
        public UploadEnvelope Envelope(IEnumerable<string> taxIds)
        {
            TemplateExportBlock[] chosen = Active().Where(b => taxIds.Contains(b.Header.TaxId)).ToArray();
            return new UploadEnvelope
            {
                TemplateBlocks = chosen,
                Classifiers = Classifiers.Where(c => chosen.Any(b => links[b].Contains(c.ClassifierId))).ToArray()
            };
        }

        private IEnumerable<TemplateExportBlock> Active()
        {
            return Blocks.GroupBy(b => b.Header.TaxId).Select(g => g.OrderBy(b => b.Header.Version).Last());
        }

        private byte[] Build(XElement description)
        {
            GuiDocument doc = new GuiDocument();
            foreach (XElement e in description.Elements())
            {
                Table table = e.Name == "Table" ? Set(doc.DataConfig.AddNewTable(), e) : null;
                foreach (XElement f in table == null ? new[] { e } : e.Elements("Field"))
                    Set(doc.DataConfig.AddNewField(table), f);
            }
            doc.FiscalCode = doc.DataConfig.Fields.Find(f => f.Name == (string)description.Attribute("FiscalCode"));
            doc.FiscalPeriod = doc.DataConfig.Fields.Find(f => f.Name == (string)description.Attribute("FiscalPeriod"));
            doc.HtmlCode = doc.BuildHtmlForm(id => Classifiers.Find(c => c.ClassifierId == id).ClassifierData.Rows.Cast<DataRow>()
                .ToDictionary(r => (string)r["KeyValue"], r => (string)r["DisplayValue"]));
            // The designer's validate(): a declaration needs its fiscal code and period.
            doc.HtmlCode = doc.HtmlCode.Replace("return true;", String.Format(
                "return FindByName(document, 'input', '{0}').value != '' && FindByName(document, 'input', '{1}').value != '';",
                doc.FiscalCode.Name, doc.FiscalPeriod.Name));
            doc.Reports = new List<Report> { Layout(doc, (string)description.Attribute("FullName")) };
            return doc.Serialize();
        }

        /// <summary>
        /// Sets the properties named by the element's attributes (Field / Table property names).
        /// </summary>
        private static T Set<T>(T target, XElement element)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(target);
            foreach (XAttribute a in element.Attributes())
                properties[a.Name.LocalName].SetValue(target, properties[a.Name.LocalName].Converter.ConvertFromInvariantString(a.Value));
            return target;
        }

        /// <summary>
        /// The printed form: the title, each field's caption and bound value, and the place of the barcodes.
        /// </summary>
        private static Report Layout(GuiDocument doc, string title)
        {
            ReportHeaderBand header = new ReportHeaderBand { Height = 50 };
            header.Controls.Add(new XRLabel { Text = title, Width = 650, Height = 40 });
            DetailBand detail = new DetailBand();
            int top = 0;
            foreach (Field field in doc.DataConfig.Fields)
            {
                detail.Controls.Add(new XRLabel { Text = field.ToString(), Top = top, Width = 300, Height = 25 });
                XRLabel value = new XRLabel { Left = 310, Top = top, Width = 340, Height = 25 };
                value.DataBindings.Add(new XRBinding("Text", null, field.Type == FieldType.List ? field.Name + "_display" : field.Name));
                detail.Controls.Add(value);
                top += 30;
            }
            detail.Controls.Add(new BELRETOR.DataMatrix.DataMatrix { Top = top + 10 });
            detail.Height = top + 10 + BELRETOR.DataMatrix.DataMatrix.DEF_MAX_HEIGTH;

            XtraReport report = new XtraReport();
            report.Bands.Add(header);
            report.Bands.Add(detail);
            MemoryStream layout = new MemoryStream();
            report.SaveLayout(layout);
            return new Report("Report") { ReportStream = layout };
        }
    }
}
