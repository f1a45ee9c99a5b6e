using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace BELRETOR.DataMatrix
{
    /// <summary>
    /// Данные баркода документа: сжатый XML данных, шаблон и его версия (Document.GenerateBarCodeData)
    /// </summary>
    [Serializable]
    public class DocumentData
    {
        public byte[] CompressedXmlData { get; set; }
        public string TaxId { get; set; }
        public short Version { get; set; }

        public string CompressedXmlDataBase64
        {
            get { return Convert.ToBase64String(CompressedXmlData); }
        }

        /// <summary>
        /// Восстанавливает объект из бинарно сериализованных данных баркода
        /// </summary>
        public static DocumentData FromBarcodeData(byte[] BarcodeData)
        {
            return (DocumentData)new BinaryFormatter { Binder = new Forms.DeserializationBinder(typeof(DocumentData)) }.Deserialize(new MemoryStream(BarcodeData));
        }
    }
}
