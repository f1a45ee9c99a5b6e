/*
 * Builds a filled sample document, records the XML of its data set, and checks that the barcodes
 * in a built report carry that XML. FilledDocument is the setup all three tests share. The first
 * test gives the document a saved layout holding one DataMatrix control and expects several
 * numbered barcodes whose blocks reassemble the recorded XML, and whose drawn symbol decodes to
 * its own text. The second expects no barcodes from the sample layout. The third expects a block
 * string with one changed character to be refused.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using BELRETOR.Forms;
using DevExpress.XtraReports.UI;
using Xunit;

namespace BELRETOR.Tests
{
    public class BarcodeTests
    {
        /// <summary>A filled document with its barcode data, and the XML that data holds.</summary>
        static GuiDocument FilledDocument(out string xml)
        {
            GuiDocument doc = SampleDocument.Create();
            DataRow main = doc.DocumentData.Tables["Fields"].Rows.Add();
            main["Name"] = "Întreprinderea";
            main["Amount"] = 100.25;
            // Forty detail rows, each with a fresh GUID, give the data its size; the report test
            // expects more than one barcode from it.
            for (int i = 0; i < 40; i++)
                doc.DocumentData.Tables["Rows"].Rows.Add(main["ID"], Guid.NewGuid().ToString(), "MD", "Moldova", i % 2 == 0);
            MemoryStream stream = new MemoryStream();
            doc.DocumentData.WriteXml(stream, XmlWriteMode.IgnoreSchema);
            // Reading through a new stream over the written bytes avoids rewinding the first
            // stream, which sits at its end after WriteXml.
            xml = new StreamReader(new MemoryStream(stream.ToArray())).ReadToEnd();
            // BarcodeData is set only after the XML has been captured, so the expected XML holds
            // no barcode value and can equal what the barcodes carry.
            main["BarcodeData"] = doc.GenerateBarCodeData();
            return doc;
        }

        static List<DataMatrix.DataMatrix> Barcodes(XtraReport report)
        {
            // Only controls placed directly in a band are collected; controls nested inside other
            // containers are not searched.
            return report.Bands.SelectMany(b => b.Controls).OfType<DataMatrix.DataMatrix>().ToList();
        }

        [Fact]
        public void ReportBarcodesGiveTheDocumentXmlBack()
        {
            string xml;
            GuiDocument doc = FilledDocument(out xml);
            XtraReport layout = new XtraReport();
            DetailBand band = new DetailBand { Height = 400 };
            band.Controls.Add(new XRLabel { Text = "Declarație", Width = 300, Height = 30 });
            // The layout holds a single DataMatrix, yet the built report is expected to hold
            // several, one for each piece of the data.
            band.Controls.Add(new DataMatrix.DataMatrix { Top = 50 });
            layout.Bands.Add(band);
            MemoryStream stream = new MemoryStream();
            layout.SaveLayout(stream);
            doc.Reports[0].ReportStream = stream;

            XtraReport report = doc.BuildReport();

            List<DataMatrix.DataMatrix> barcodes = Barcodes(report);
            Assert.True(barcodes.Count > 1);
            Assert.Equal(Enumerable.Range(1, barcodes.Count), barcodes.Select(b => b.Position));
            Assert.NotEmpty(report.Pages);
            // Blocks are ordered by piece number before they are joined, so the reassembled data
            // does not depend on the order of the controls.
            DataBlock[] blocks = barcodes.Select(b => DataBlock.FromBarcodeData(b.BarCodeData)).OrderBy(b => b.CurrentPieceNumber).ToArray();
            Assert.All(blocks, b => Assert.Equal(barcodes.Count, b.TotalPieces));
            Assert.All(blocks, b => Assert.Equal("TVA12", b.TaxId));
            // The pieces are joined into the compressed XML and unpacked into a stream, which must
            // equal the XML captured before the barcode data was set.
            Stream data = Library.DeserializeXmlData(Library.RetrieveCompressedXmlDataFromBlocksList(blocks));
            Assert.Equal(xml, new StreamReader(data).ReadToEnd());

            // the drawn symbol reads back as the block
            using (Bitmap bitmap = new Bitmap(600, 600))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                barcodes[0].Position = 0;
                barcodes[0].Draw(graphics, new Rectangle(0, 0, 600, 600));
                ZXing.BarcodeReader reader = new ZXing.BarcodeReader();
                // Restricting the reader to Data Matrix keeps it from reporting a match in some
                // other symbology.
                reader.Options.PossibleFormats = new[] { ZXing.BarcodeFormat.DATA_MATRIX };
                Assert.Equal(barcodes[0].BarCodeData, reader.Decode(bitmap).Text);
            }
        }

        [Fact]
        public void ReportWithoutDataMatrixHasNoBarcodes()
        {
            string xml;
            // The report here comes from the sample document's own layout, which is not replaced,
            // so no DataMatrix control is present.
            GuiDocument doc = FilledDocument(out xml);

            Assert.Empty(Barcodes(doc.BuildReport()));
        }

        [Fact]
        public void ABlockWithAChangedCharacterIsRefused()
        {
            string xml;
            DataMatrix.DocumentData data = DataMatrix.DocumentData.FromBarcodeData(
                (byte[])FilledDocument(out xml).DocumentData.Tables[0].Rows[0]["BarcodeData"]);
            // One block carries the whole compressed XML as its piece. The round trip on the next
            // lines shows that the unchanged text is read back, so the later exception comes only
            // from the altered character.
            DataBlock block = new DataBlock(1, 0, data) { CompressedXmlDataPiece = data.CompressedXmlDataBase64 };
            string text = block.BarcodeData;
            Assert.Equal(data.CompressedXmlDataBase64, DataBlock.FromBarcodeData(text).CompressedXmlDataPiece);

            char[] damaged = text.ToCharArray();
            // Character 40 is always changed, becoming 'B' if it was 'A' and 'A' otherwise.
            damaged[40] = damaged[40] == 'A' ? 'B' : 'A';

            Assert.Throws<BarcodeException>(() => DataBlock.FromBarcodeData(new string(damaged)));
        }
    }
}
