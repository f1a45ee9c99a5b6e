/*
 * Packs one piece of a document's compressed data into the text of one barcode symbol, and parses
 * that text back. The text is eight hex digits of the CRC-32 of the rest, then two hex digits of
 * the header length, then the header "total|current|TaxId|Version", then the data piece.
 * FromBarcodeData checks the CRC before it reads the header, and it builds the block through the
 * same constructor.
 */
using System;
using BELRETOR.DataMatrix;
using System.Globalization;

namespace BELRETOR.Forms
{
    /// <summary>
    /// Class содержащий данные баркода, позволяет создавать матрицы из объектов этго класса. Данные представляют
    /// из себя XML файл созданный сериализацией объекта класса DataSet, сжатого методом Gzip
    /// </summary>
    public class DataBlock
    {
        private int totalPieces;   
        private int currentPieceNumber;
        private string taxId;
        private short version;
        private string compressedXmlDataPiece;

        /// <summary>
        /// Версия
        /// </summary>
        public short Version
        {
            get { return version; }
            set { version = value; }
        }
        /// <summary>
        /// Индефикатор шаблона
        /// </summary>
        public string TaxId
        {
            get { return taxId; }
            set { taxId = value; }
        }

        /// <summary>
        /// Порция сжатых сериализованных данных базы запакованных в Base64 одной строкой
        /// </summary>
        public string CompressedXmlDataPiece
        {
            get { return compressedXmlDataPiece; }
            set { compressedXmlDataPiece = value; }
        }
        
        /// <summary>
        /// Количество порций, на которые разбиты данные базы
        /// </summary>
        public int TotalPieces
        {
            get { return totalPieces; }
            set { totalPieces = value; }
        }

        /// <summary>
        /// Номер текущей порции
        /// </summary>
        public int CurrentPieceNumber
        {
            get { return currentPieceNumber; }
            set { currentPieceNumber = value; }
        }      
               
        /// <summary>
        /// Only the piece numbers, TaxId and Version are set here. CompressedXmlDataPiece stays
        /// unset until it is assigned.
        /// </summary>
        public DataBlock(int TotalPieces, int CurrentPieceNumber, DocumentData documentData)
        {
            totalPieces = TotalPieces;            
            currentPieceNumber = CurrentPieceNumber;

            TaxId = documentData.TaxId;
            Version = documentData.Version;
        }

        /// <summary>
        /// Создает объект из строкового представления сериализированного объекта BarcodeData
        /// </summary>
        public static DataBlock FromBarcodeData(string BarcodeData)
        {
            // The first eight characters hold the stored CRC. A hex parse into Int32 and the (int)
            // cast of the computed uint keep the same bits, so values above 0x7FFFFFFF still
            // compare equal.
            int checksum = Int32.Parse(BarcodeData.Substring(0, 8), NumberStyles.HexNumber);

            if (checksum != (int)Crc32.GetStringCRC32(BarcodeData.Substring(8)))
                throw new BarcodeException("Хэш суммы не совпадают. Чтение прошло с ошибками.");

            // The length is two hex digits, so the header can be at most 255 characters.
            byte headerLength = byte.Parse(BarcodeData.Substring(8, 2), NumberStyles.HexNumber);

            // Example: length digits "0B" give 11, so the header is "003|1|123|5", which splits
            // into total 3, current 1, TaxId "123" and version 5.
            string headerStr = BarcodeData.Substring(10, headerLength);
            string[] headerArr = headerStr.Split('|');

            DocumentData dd = new DocumentData();
            dd.TaxId = headerArr[2];
            dd.Version = Int16.Parse(headerArr[3]);

            DataBlock dataBlock = new DataBlock(Int32.Parse(headerArr[0]),
                    Int32.Parse(headerArr[1]), dd);

            // Everything after the 10 prefix characters and the header is the data piece.
            dataBlock.CompressedXmlDataPiece = BarcodeData.Substring(10 + headerLength);
            return dataBlock;
        }

        private string Header
        {
            get
            {
                // {0:000} pads the total to three digits, so 3 becomes "003", and Int32.Parse
                // reads it back as 3.
                return String.Format("{0:000}|{1}|{2}|{3}", totalPieces, currentPieceNumber
                    , TaxId, Version);
            }
        }

        public byte HeaderLength
        {
            get
            {
                // This is the offset where the data piece starts in BarcodeData: 8 CRC digits, 2
                // length digits, then the header. For the 11-character header above it is 21.
                return (byte)(Header.Length + 8 + 2);
            }
        }

        public string BarcodeData
        {
            get
            {
                string str = String.Format("{0:X2}{1}{2}", (byte)Header.Length, Header,
                    compressedXmlDataPiece);
                // The CRC covers the whole length, header and data text, the same span that
                // FromBarcodeData checks.
                str = String.Format("{0:X8}{1}", Crc32.GetStringCRC32(str), str);

                return str;
            }
        }
    }
    

}
