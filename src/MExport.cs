using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using System.Diagnostics;

using MongoDB.Bson;
using RenmeTo.Properties;

namespace RenmeTo
{
    /// <summary>
    /// Serializes the BsonDocument sent to it into the type it specifies. More types will be supported in the future.
    /// We want to be able to resize just like the BsonDocument
    /// </summary>
    public class MExport
    {
        protected int _count;
        /// <summary>
        /// Random per-process sentinels mark null and missing cells so that they cannot collide
        /// with real string values, such as empty text, in the DataTable.
        /// </summary>
        protected static string NullEq; //We need to represent the "null" eq with something. A guid should work
        protected static string MissingEq;
        protected DataTable _table;

        /// <summary>
        /// MExport
        /// </summary>
        public MExport()
        {
            this._count = 0;
            this._table = null;
        }

        static MExport()
        {
            NullEq = Guid.NewGuid().ToString();
            //It hasnt happened in practice yet, but in theory a guid could exist that is a value for the field...
            MissingEq = Guid.NewGuid().ToString();
        }
        #region Properties
        /// <summary>
        /// String to be used as representation for a null value.
        /// </summary>
        public string NullRep { get; set; }

        /// <summary>
        /// String to be used as representation for a non-existing value.
        /// </summary>
        public string MissingRep { get; set; }

        /// <summary>
        /// String to be used as new line separator.
        /// </summary>
        public string NewLine { get; set; }

        /// <summary>
        /// Char used for escaping the delimiters used.
        /// </summary>
        public string EscapeChar { get; set; }

        /// <summary>
        /// String used to separate properties.
        /// </summary>
        public string FieldSep { get; set; }

        /// <summary>
        /// Char used to escape delimiters contained in elements that shouldnt be interpreted as separators.
        /// </summary>
        public string FieldEncl { get; set; }

        /// <summary>
        /// Indicates whether to include the column names in the export.
        /// </summary>
        public bool ColumnNames { get; set; }

        /// <summary>
        /// File extension to be used when a file is saved on disk or to be opened.
        /// </summary>
        public string FileExtn { get; set; }

        /// <summary>
        /// Indica se muestra las fechas en UTC
        /// </summary>
        public bool UtcDates { get; set; }

        protected List<string> Columns { get; set; }

        protected Dictionary<string, int> ColPosition { get; set; }

        /// <summary>
        /// The data type each specified column is encoded
        /// </summary>
        protected Dictionary<string, MongoType> ColumnType { get; set; }

        /// <summary>
        /// Column types that cannot be represented by MongoType
        /// </summary>
        protected Dictionary<string, BsonType> ColumnType_ { get; set; }
        #endregion

        /// <summary>
        /// Build the datatable that represents the bsondocuments sent. Handles new columns only, but wont add
        /// data for them in rows prior to the first ocurrence of the column.
        /// </summary>
        /// <param name="bsons"></param>
        protected virtual void BuildDataTable(BsonDocument[] bsons)
        {
            // _count drives StringView's row loop, so it must match the number of rows added.
            _count = bsons.Length;
            _table = new DataTable();
            // All columns are created before any row, so every row gets one slot per column across
            // all documents.
            BuildColumns(bsons);
            foreach (BsonDocument bson in bsons)
                BuildDataRow(bson);
        }

        /// <summary>
        /// Builds the dataset using the specified BsonDocument array. Adds new columns
        /// as needed when the document has a field that didn't exist before.
        /// </summary>
        /// <param name="bsons"></param>
        private void BuildColumns(BsonDocument[] bsons)
        {
            this.Columns = new List<string>();
            this.ColPosition = new Dictionary<string, int>();
            this.ColumnType_ = new Dictionary<string, BsonType>();
            foreach (var bson in bsons)
            {
                foreach (string el in bson.Names)
                {
                    // Columns follow first-appearance order: documents {a,b} and {b,c} give
                    // columns a, b, c.
                    if (!Columns.Contains(el))
                    {
                        this.Columns.Add(el);
                        this.ColPosition.Add(el, Columns.Count - 1);
                        // The initial type is taken from the first document holding the field;
                        // BuildDataRow widens it to String on any mismatch.
                        this.ColumnType_.Add(el, bson[el].BsonType);
                        DataColumn col = _table.Columns.Add(el);
                    }
                }
            }
        }

        private void BuildDataRow(BsonDocument bson)
        {
            object[] items = new object[_table.Columns.Count];
            for (int i = 0; i < items.Length; i += 1)
            {
                // Every cell starts as the missing sentinel; fields present in the document
                // overwrite it.
                items[i] = MissingEq;
            }
            DataRow row = _table.Rows.Add(items);
            int nrow = _table.Rows.Count;

            foreach (string el in bson.Names)
            {
                MongoDB.Bson.BsonValue val = bson[el];
                _table.Rows[nrow - 1][el] = this.Exportable(val);
                //A column holding values of different types is treated as a string column
                if (ColumnType_[el] != val.BsonType)
                    ColumnType_[el] = BsonType.String;
            }
        }

        #region Main Exporting Functions
        /// <summary>
        /// Property to execute the specific ToFile function
        /// </summary>
        /// <returns>File created on a temporal storage</returns>
        public void ToInstance(BsonDocument[] bsons)
        {
            // Ticks make the temp name unique per call; the file is then opened with the shell's
            // default program for FileExtn.
            string temp = System.IO.Path.GetTempPath() + string.Format("MongoVUE_{0}{1}", DateTime.Now.Ticks, FileExtn);

            ToFile(bsons, temp);

            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = temp;
            psi.UseShellExecute = true;
            Process proc = Process.Start(psi);
        }

        /// <summary>
        /// Property to execute the specific ToFile function
        /// </summary>
        /// <returns>File created on the specified location</returns>
        public void ToFile(BsonDocument[] bsons, string path)
        {
            BuildDataTable(bsons);
            System.IO.FileInfo f = new System.IO.FileInfo(path);

            // Deleting first means WriteToFile always starts from an empty file.
            if (f.Exists) f.Delete();
            WriteToFile(f);
        }

        /// <summary>
        /// Copy the specified BsonDocuments to the clipboard
        /// </summary>
        public void ToClipboard(BsonDocument[] bsons)
        {
            this.BuildDataTable(bsons);
            Clipboard.SetText(this.StringView().ToString());
        }

        protected virtual void WriteToFile(System.IO.FileInfo file)
        {
            StreamWriter writer = new StreamWriter(file.Create());
            writer.Write(this.StringView().ToString());
            writer.Close();
        }
        #endregion

        #region Serialization Functions
        /// <summary>
        /// Prepares the specified data to be Exported, when this case is the default, data is returned without modification.
        /// Overriding them allows for implementation to further exportable values if the default Type supported is not enough
        /// This class will create special string representations for the other data OriginalValues
        /// </summary>
        /// <param name="data">The data to make exportable</param>
        /// <returns></returns>
        public object Exportable(BsonValue data)
        {
            //This 2 options will fall to default, but clearly the return values are different since these 2 sub documents
            //will have an specific representation by their own
            switch (data.BsonType)
            {
                case (BsonType.Document):
                    return string.Format("{{Document With {0} item(s)}}", data.AsBsonDocument.ElementCount);
                case (BsonType.Array):
                    return string.Format("[Array With {0} item(s)]", (data as BsonArray).Count);
                case (BsonType.Binary):
                    // Binary data is shown as dash-separated hex, for example "0A-FF".
                    return System.BitConverter.ToString(data.AsBsonBinaryData.AsByteArray);
                case (BsonType.ObjectId):
                    return data.AsObjectId.ToString();
                case (BsonType.DateTime):
                    DateTime dtIn = data.AsDateTime;
                    // Converted to UTC first so the local value does not depend on the Kind of the
                    // incoming DateTime.
                    DateTime dtUTC = dtIn.ToUniversalTime();
                    DateTime dtLocal = dtUTC.ToLocalTime();
                    return (this.UtcDates) ? dtUTC.ToString() : dtLocal.ToString();
                case (BsonType.Null):
                    return MExport.NullEq;
                case (BsonType.RegularExpression):
                    return data.AsRegex.ToString();
                case (BsonType.JavaScript):
                    return data.AsBsonJavaScript.Code;
                case (BsonType.JavaScriptWithScope):
                    return data.AsBsonJavaScriptWithScope.Code;
                default:
                    // Any other type falls through to its raw .NET value, such as an int or a
                    // string.
                    return data.RawValue;
            }
        }

        /// <summary>
        /// Builds a string representation of the contents of each bsondocument in the datasource. A sentinel value
        /// is stored when a key `value is missing from any given document.
        /// </summary>
        /// <returns>String representation of the dataset</returns>
        public StringBuilder StringView()
        {
            StringBuilder bld = new StringBuilder();
            if (ColumnNames)
                AddColumnString(bld);
            // Uses _count rather than _table so that subclasses without a table, such as the JSON
            // exporter, still iterate.
            for (int row = 0; row < _count; row += 1)
                AddBsonString(bld, row);

            return bld;
        }

        /// <summary>
        /// Adds the column names to the string representation builder
        /// </summary>
        /// <param name="output"></param>
        protected virtual void AddColumnString(StringBuilder output)
        {
            string colname = null;
            for (int i = 0; i < _table.Columns.Count; i += 1)
            {
                colname = _table.Columns[i].Caption;
                output.Append(FieldEncl).Append(colname).Append(FieldEncl);
                // Separators go only between fields, giving "a","b" with no trailing separator.
                if (i < _table.Columns.Count - 1)
                    output.Append(FieldSep);
            }
            output.Append(NewLine);
        }

        protected virtual void AddBsonString(StringBuilder output, int row)
        {
            string element = null;
            for (int i = 0; i < _table.Columns.Count; i += 1)
            {
                element = FinalString(_table.Rows[row][i], true);
                output.Append(FieldEncl).Append(element).Append(FieldEncl);
                if (i < _table.Columns.Count - 1)
                {
                    output.Append(FieldSep);
                }
            }
            // No newline follows the last row, so the output does not end with a blank line.
            if (row < _count - 1)
            {
                output.Append(NewLine);
            }
        }

        protected string FinalString(object value, bool escape)
        {
            // Sentinels are checked before escaping, so NullRep and MissingRep are emitted without
            // escaping.
            string tmp = value.ToString();
            if (tmp == MExport.NullEq)
                return this.NullRep;
            else if (tmp == MExport.MissingEq)
                return this.MissingRep;
            else if (escape && FieldEncl.Length > 0)
                return tmp.Replace(FieldEncl, EscapeChar + FieldEncl);
            else
                return tmp;
        }
        #endregion
    }
}
