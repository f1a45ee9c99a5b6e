// Stand-in for DevExpress XtraReports XtraReport, written for this project: bands of controls bound to a
// DataSet, a layout saved and loaded as a plain XML of its own, pages laid out for a PrintDocument.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    public class XtraReport : Component
    {
        public XtraReport()
        {
            Bands = new BandCollection();
            Pages = new List<Page>();
            PrintingSystem = new PrintingSystem(Pages);
            PageWidth = 850;
            PageHeight = 1100;
            Margins = new Margins(100, 100, 100, 100);
        }

        public BandCollection Bands { get; private set; }

        public object DataSource { get; set; }

        public string DataMember { get; set; }

        /// <summary>
        /// Paper width in 1/100 inch (Letter 850 x 1100 by default; A4 is 827 x 1169).
        /// </summary>
        public int PageWidth { get; set; }

        public int PageHeight { get; set; }

        public Margins Margins { get; set; }

        public List<Page> Pages { get; private set; }

        public PrintingSystem PrintingSystem { get; private set; }

        protected virtual void BeforeReportPrint()
        {
        }

        /// <summary>
        /// Lays the bands out onto Pages one after another, a control that does not fit the rest of a page
        /// moving to the next one.
        /// </summary>
        public void CreateDocument()
        {
            BeforeReportPrint();
            Pages.Clear();
            int bodyTop = Margins.Top, bodyBottom = PageHeight - Margins.Bottom;
            var strip = new List<Tuple<XRControl, Rectangle>>();
            int y = 0;
            foreach (Band band in Bands)
                y += Math.Max(band.Height, Place(strip, band.Controls, Margins.Left, y));

            Page page = NewPage();
            int offset = 0;
            foreach (Tuple<XRControl, Rectangle> item in strip.OrderBy(i => i.Item2.Top))
            {
                Rectangle bounds = item.Item2;
                if (bounds.Bottom - offset > bodyBottom - bodyTop && bounds.Top > offset)
                {
                    offset = bounds.Top;
                    page = NewPage();
                }
                bounds.Offset(0, bodyTop - offset);
                page.Add(Tuple.Create(item.Item1, bounds));
            }
        }

        public DialogResult PrintDialog()
        {
            using (var dialog = new System.Windows.Forms.PrintDialog { Document = PrintingSystem.PrintDocument, UseEXDialog = true })
            {
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                    PrintingSystem.PrintDocument.Print();
                return result;
            }
        }

        Page NewPage()
        {
            var page = new Page(new Size(PageWidth, PageHeight));
            Pages.Add(page);
            return page;
        }

        /// <summary>
        /// Adds the controls (and their children) with bounds offset by x, y; returns the lowest bottom relative to y.
        /// </summary>
        int Place(List<Tuple<XRControl, Rectangle>> placed, XRControlCollection controls, int x, int y)
        {
            int bottom = 0;
            foreach (XRControl control in controls)
            {
                Bind(control);
                var bounds = new Rectangle(x + control.Left, y + control.Top, control.Width, control.Height);
                placed.Add(Tuple.Create(control, bounds));
                bottom = Math.Max(bottom, control.Top + Math.Max(control.Height, Place(placed, control.Controls, bounds.X, bounds.Y)));
            }
            return bottom;
        }

        /// <summary>
        /// Each binding takes its value from the first row of the DataMember table only, and every
        /// band is laid out once; XtraReports prints the detail band once for each data row.
        /// </summary>
        void Bind(XRControl control)
        {
            foreach (XRBinding binding in control.DataBindings)
            {
                DataTable table = ((DataSet)DataSource).Tables[DataMember];
                object value = table.Rows.Count > 0 ? table.Rows[0][binding.DataMember] : null;
                PropertyDescriptor property = TypeDescriptor.GetProperties(control)[binding.PropertyName];
                property.SetValue(control, property.PropertyType == typeof(string) ? Convert.ToString(value) : value);
            }
        }

        /// <summary>
        /// Writes the report's, each band's and each control's public read/write properties (those convertible
        /// to text) as XML; bands and controls by assembly-qualified type name.
        /// </summary>
        public void SaveLayout(Stream stream)
        {
            new XElement("Report", SaveProperties(this), Bands.Select(SaveControl)).Save(stream);
        }

        public void LoadLayout(Stream stream)
        {
            XElement root = XElement.Load(stream);
            LoadProperties(this, root);
            Bands.Clear();
            foreach (XElement element in root.Elements("Control"))
                Bands.Add((Band)LoadControl(element));
        }

        static XElement SaveControl(XRControl control)
        {
            return new XElement("Control", new XAttribute("Type", control.GetType().AssemblyQualifiedName),
                SaveProperties(control),
                control.DataBindings.Select(b => new XElement("Binding", new XAttribute("Property", b.PropertyName), new XAttribute("Member", b.DataMember))),
                control.Controls.Select(SaveControl));
        }

        static XRControl LoadControl(XElement element)
        {
            var control = (XRControl)Activator.CreateInstance(Type.GetType((string)element.Attribute("Type"), true));
            LoadProperties(control, element);
            foreach (XElement binding in element.Elements("Binding"))
                control.DataBindings.Add(new XRBinding((string)binding.Attribute("Property"), null, (string)binding.Attribute("Member")));
            foreach (XElement child in element.Elements("Control"))
                control.Controls.Add(LoadControl(child));
            return control;
        }

        static IEnumerable<XElement> SaveProperties(object component)
        {
            return from PropertyDescriptor p in TypeDescriptor.GetProperties(component)
                   where !p.IsReadOnly && p.Converter.CanConvertFrom(typeof(string)) && p.Converter.CanConvertTo(typeof(string))
                       && p.GetValue(component) != null
                   select new XElement("Property", new XAttribute("Name", p.Name), p.Converter.ConvertToInvariantString(p.GetValue(component)));
        }

        static void LoadProperties(object component, XElement element)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(component);
            foreach (XElement property in element.Elements("Property"))
            {
                PropertyDescriptor descriptor = properties[(string)property.Attribute("Name")];
                descriptor.SetValue(component, descriptor.Converter.ConvertFromInvariantString(property.Value));
            }
        }
    }
}
