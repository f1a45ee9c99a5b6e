/*
 * Just before printing, replaces the first DataMatrix control in a loaded report layout with as
 * many barcodes as the document's compressed data needs. The payload comes from the BarcodeData
 * column of the first master row. It is split into numbered blocks, each small enough for one
 * barcode, and the blocks are laid out in a grid that starts at the original control's position.
 * Controls the grid would cover are pushed down first, and the original control is always removed,
 * even when no data is found.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraReports.UI;
using BELRETOR.DataMatrix;
using System.Data;

namespace BELRETOR.Forms
{
    /// <summary>
    /// XtraReport содержащий вывод штриходов для печати
    /// </summary>
    public class ReportWithBarCode : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// Bands are searched in order and the first DataMatrix found is used; the break after the
        /// inner loop stops the band search too, so any later DataMatrix controls stay as they are.
        /// </summary>
        protected override void BeforeReportPrint()
        {
            base.BeforeReportPrint();
            // Ищем в отчете уже существующий барокод, что бы удалить его ( для дальнейшего перемещения )
            Band bandForMatrix = null;
            DataMatrix.DataMatrix MatrixControl = null;
            foreach (Band band in this.Bands)
            {
                foreach (DevExpress.XtraReports.UI.XRControl c in band.Controls)
                {                    

                    if (c is DataMatrix.DataMatrix)
                    {
                        bandForMatrix = band;
                        MatrixControl = c as DataMatrix.DataMatrix;
                        break;
                    }
                }
                if (bandForMatrix != null) break;
            }

            // В отчете не нашли встроенных матриц
            if(MatrixControl == null) return;

            // Удаляем матрицу со страницы, что бы на ее месте ничего не выводилось
            bandForMatrix.Controls.Remove(MatrixControl);
            
            // Without rows, or without a readable BarcodeData value, the report prints with the
            // original control removed and no barcode at all.
            if ((DataSource as System.Data.DataSet).Tables[0].Rows.Count == 0)
            {
                return;
            }

            byte[] barcodeData;
            
            try
            {
                // The catch covers both a missing column and a value that is not a byte array,
                // such as DBNull in an empty cell.
                barcodeData = (byte[])(DataSource as DataSet).Tables[0].Rows[0]["BarcodeData"];
            }
            catch  // Такого поля не существует 
            {
                return;
            }

            
            DocumentData documentData = DocumentData.FromBarcodeData(barcodeData);

            int dataPieceSizeInChars = DataMatrix.DataMatrix.MAX_BARCODE_LENGHT;

            int currentPieceNumber = 0;

            // Строка сжатого base64 строкового представления документа для кодирования
            int base64StringStart = 0;


            List<DataBlock> blocksList = new List<DataBlock>();
                        
            while (base64StringStart < documentData.CompressedXmlDataBase64.Length)
            {
                DataBlock curDataBlock = new DataBlock(0, currentPieceNumber, documentData);
                // Each block's text budget is the barcode character limit minus that block's
                // header, so header and piece share one barcode. With a limit of 1000 and a
                // 40-character header, a 2000-character string splits into 960, 960 and 80.
                int pieceLength = dataPieceSizeInChars - curDataBlock.HeaderLength;
                if (base64StringStart + pieceLength > documentData.CompressedXmlDataBase64.Length) 
                    pieceLength = documentData.CompressedXmlDataBase64.Length - base64StringStart;

                string pieceStr = documentData.CompressedXmlDataBase64.Substring(base64StringStart, pieceLength);
                curDataBlock.CompressedXmlDataPiece = pieceStr;
                base64StringStart += pieceLength;
                currentPieceNumber++;

                // The check follows the increment, so up to 999 blocks pass and creating the
                // 1000th throws.
                if (currentPieceNumber > 999)
                    throw new BarcodeException("Количество баркодов превысило 999, необходимо уменьшить состав данных включаемый в баркод.");

                blocksList.Add(curDataBlock);
            }

            // TotalPieces can only be filled in once the loop has found the final count.
            for (int i = 0; i < blocksList.Count; i++)
                blocksList[i].TotalPieces = blocksList.Count;

            // Добавим обязательные отступы
            System.Drawing.Printing.Margins masterMargins = new System.Drawing.Printing.Margins();
            masterMargins.Left = 8;
            // The grid starts at the top of the removed control, with a fixed left offset.
            masterMargins.Top = MatrixControl.Top; // т.к. каждые ковертируемый штрих код будет не больше исходного, то начинаем
            // Вывод кодов выподитс относительно существующего

            int dataMatrixMaxWidht = DataMatrix.DataMatrix.DEF_MAX_WIDTH;
            int dataMatrixMaxHeight = DataMatrix.DataMatrix.DEF_MAX_HEIGTH;

            // Barcodes per row is the printable width divided by the maximum width plus a 10-unit
            // gap, and rows is the rounded-up block count. With 650 units of width and a maximum
            // of 100, 650 / 110 gives 5 per row, and 12 blocks need 12 / 5 + 1 = 3 rows.
            int matricesPerRow = (PageWidth - Margins.Left - Margins.Right) / ( 10 + dataMatrixMaxWidht );

            int rows = blocksList.Count / matricesPerRow + (blocksList.Count % matricesPerRow == 0 ? 0 : 1);

            // Сдвинем все что было снизу
            int tmpTopMax = 0;
            int tmpHeightMax = 0;
            // With a single row nothing is moved.
            if (rows > 1)
            {
                foreach (XRControl control in bandForMatrix.Controls)
                {
                    if (control is DataMatrix.DataMatrix) continue;
                    // Controls that end above the grid or start below its full height are skipped;
                    // the rest overlap it and move down by every row but the first, plus 10. For 3
                    // rows of height 100 that is 2 * 105 + 10 = 220.
                    if (control.Top + control.Height <= masterMargins.Top) continue;
                    if (control.Top >= masterMargins.Top + rows*(dataMatrixMaxHeight + 5)) continue;

                    control.Top += (rows - 1) * (dataMatrixMaxHeight + 5)+10;

                    if (control.Top > tmpTopMax)
                    {
                        tmpTopMax = control.Top;
                        tmpHeightMax = control.Height;
                    }
                }
            }

            // rows is reused as the current row index and starts at -1, so the first block, at
            // cell 0, moves it to 0.
            rows = -1;
            int cell = 0;
            foreach (DataBlock block in blocksList)
            {
                // переходим на новую строку
                if (cell == matricesPerRow) 
                    cell = 0;
                if (cell == 0)
                { // расчитываем абстолютны отступ с другой стороны начиная с 0 индекса
                    rows++;
                    cell = 0;
                }




                DataMatrix.DataMatrix matrix = new DataMatrix.DataMatrix();
                // Each barcode steps by the maximum size plus 5 in both directions.
                matrix.Top = masterMargins.Top + rows * (dataMatrixMaxHeight + 5);
                matrix.Left = masterMargins.Left + cell * (dataMatrixMaxWidht + 5);
                // Position numbers pieces from 1 and is set only when there is more than one
                // barcode.
                if (blocksList.Count > 1) matrix.Position = block.CurrentPieceNumber + 1;
                matrix.BarCodeData = block.BarcodeData;
                bandForMatrix.Controls.Add(matrix);                

                cell++;
            }            
        }
  
    }

    /// <summary>
    /// Исключения возникающие при работе с баркодами
    /// </summary>
    public class BarcodeException: Exception
    {
        public BarcodeException(string Message): base(Message)
        {
        }
    }

}
