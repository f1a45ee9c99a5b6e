using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraReports.UI;
using ZXing;
using ZXing.Common;
using ZXing.Datamatrix;
using ZXing.Datamatrix.Encoder;

namespace BELRETOR.DataMatrix
{
    /// <summary>
    /// Элемент отчета, рисующий символ DataMatrix строки BarCodeData (размеры в 1/100 дюйма)
    /// </summary>
    public class DataMatrix : XRControl
    {
        /// <summary>
        /// Длина данных одного символа: 800 символов ASCII помещаются в квадратный символ 104x104 (816 кодовых слов)
        /// </summary>
        public const int MAX_BARCODE_LENGHT = 800;
        public const int DEF_MAX_WIDTH = 150;
        public const int DEF_MAX_HEIGTH = 150;

        private static readonly Font positionFont = new Font("Arial", 8f);

        public DataMatrix()
        {
            Width = DEF_MAX_WIDTH;
            Height = DEF_MAX_HEIGTH;
        }

        /// <summary>
        /// Кодируемая строка
        /// </summary>
        public string BarCodeData { get; set; }

        /// <summary>
        /// Номер символа, выводимый слева от него; 0 - не выводится
        /// </summary>
        public int Position { get; set; }

        public override void Draw(Graphics graphics, Rectangle bounds)
        {
            if (String.IsNullOrEmpty(BarCodeData)) return;

            Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>();
            hints[EncodeHintType.DATA_MATRIX_SHAPE] = SymbolShapeHint.FORCE_SQUARE;
            BitMatrix matrix = new DataMatrixWriter().encode(BarCodeData, BarcodeFormat.DATA_MATRIX, 0, 0, hints);

            float left = bounds.Left;
            if (Position > 0)
            {
                string number = Position.ToString();
                SizeF size = graphics.MeasureString(number, positionFont);
                graphics.DrawString(number, positionFont, Brushes.Black, left, bounds.Top + (bounds.Height - size.Height) / 2);
                left += size.Width;
            }

            // квадрат символа с тихой зоной в один модуль
            float module = Math.Min(bounds.Right - left, bounds.Height) / (matrix.Width + 2);
            for (int y = 0; y < matrix.Height; y++)
                for (int x = 0; x < matrix.Width; x++)
                    if (matrix[x, y])
                        graphics.FillRectangle(Brushes.Black, left + (x + 1) * module, bounds.Top + (y + 1) * module, module, module);
        }
    }
}
