using System;
using System.IO;
using RenmeTo.Properties;

using NPOI;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

using MongoDB.Bson;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using NPOI.SS.Util;

namespace RenmeTo
{
    /// <summary>
    /// Serializes the BsonDocument sent to it into the type it specifies. More types will be supported in the future.
    /// We want to be able to resize just like the BsonDocument
    /// </summary>
    public class MExportExcel : MExport
    {
        /// <summary>
        /// Inicializa los valores por default de Exportacion
        /// </summary>
        public MExportExcel()
        {
            NewLine = "\n";
            EscapeChar = "\"";
            FieldEncl = "\"";
            FieldSep = ",";
            this.NullRep = "";
            this.MissingRep = "";
            this.ColumnNames = true;
            this.FileExtn = ".xls";
            // The setting asks for local time, so UTC is used only when it is off.
            this.UtcDates = !Settings.Default.Views_UseLocalTimeZone;
        }
        protected override void WriteToFile(System.IO.FileInfo file)
        {
            //Create excel using NPOI

            HSSFWorkbook workbook = new HSSFWorkbook();

            ISheet sheet1 = workbook.CreateSheet();

            int currentRow = 0;
            if (ColumnNames)
            {
                ICell cell;
                // The header row takes row 0 and data rows shift down by one.
                IRow row = sheet1.CreateRow(currentRow++);

                for (int j = 0; j < _table.Columns.Count; j++)
                {
                    cell = row.CreateCell(j);
                    cell.SetCellValue(_table.Columns[j].Caption);
                }
            }

            for (int i = 0; i < _table.Rows.Count; i++)
            {
                IRow row = sheet1.CreateRow(currentRow++);

                for (int j = 0; j < _table.Columns.Count; j++)
                {
                    ICell cell = row.CreateCell(j);
                    string element = FinalString(_table.Rows[i][j], true);

                    // Types are keyed by caption, which equals the column name set in
                    // BuildColumns.
                    BsonType bt = ColumnType_[_table.Columns[j].Caption];
                    switch (bt)
                    {
                        case (BsonType.Int32):
                        case (BsonType.Int64):
                        case (BsonType.Double):
                            //Try as a number
                            try
                            {
                                // Empty strings from null or missing cells leave the cell blank
                                // rather than failing the parse.
                                if (!string.IsNullOrEmpty(element))
                                    cell.SetCellValue(Double.Parse(element));
                            }
                            //Fall to an inconsistent field: will break column type inference
                            catch (Exception)
                            {
                                // A non-numeric value in a numeric column is written as text, so
                                // that column mixes text and numbers.
                                cell.SetCellValue(element);
                            }
                            break;
                        default:
                            cell.SetCellValue(element);
                            break;
                    }
                }
            }


            // Write the workbook to the file
            FileStream stream = file.Create();
            workbook.Write(stream);
            stream.Close();
            workbook.Close();
        }
    }
}
