using System.Text;
using System.Windows.Forms;

using MongoDB.Bson;

namespace RenmeTo
{
    /// <summary>
    /// Serializes the BsonDocument sent to it into the type it specifies. More types will be supported in the future.
    /// We want to be able to resize just like the BsonDocument
    /// </summary>
    public class MExportJson : MExport
    {
        /// <summary>
        /// The documents are kept as-is; no DataTable is built for JSON output.
        /// </summary>
        BsonDocument[] _bsons;

        /// <summary>
        /// Ctor
        /// </summary>
        public MExportJson()
        {
            this._bsons = null;

            this.NewLine = string.Empty;
            this.EscapeChar = string.Empty;
            this.FieldEncl = string.Empty;
            this.FieldSep = string.Empty;
            this.NullRep = string.Empty;
            this.MissingRep = string.Empty;
            this.ColumnNames = false;
            this.FileExtn = ".json";
            this.UtcDates = !RenmeTo.Properties.Settings.Default.Views_UseLocalTimeZone;
        }

        protected override void BuildDataTable(BsonDocument[] bsons)
        {
            _count = bsons.Length;

            
            _bsons = bsons;
            // Column names are forced off because JSON output has no header line.
            if (this.ColumnNames)
                this.ColumnNames = false;
        }

        protected override void AddBsonString(StringBuilder output, int row)
        {
            // One JSON document per row, joined by NewLine, which is empty by default, so
            // documents are written back to back.
            output.Append(_bsons[row].ToJson(MongoDB.Bson.BsonExtensionMethods.VueJson));
            if (row < _count - 1)
                output.Append(NewLine);
        }
    }
}
