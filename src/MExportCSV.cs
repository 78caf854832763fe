using System.Windows.Forms;

using MongoDB.Bson;

using RenmeTo.Properties;

namespace RenmeTo
{
    /// <summary>
    /// Serializes the BsonDocument sent to it into the type it specifies. More types will be supported in the future.
    /// We want to be able to resize just like the BsonDocument
    /// </summary>
    public class MExportCSV : MExport
    {
        /// <summary>
        /// Inicializa los valores por default de Exportacion
        /// </summary>
        public MExportCSV()
		{
            NewLine = "\n";
            EscapeChar = "\"";
            FieldEncl = "\"";
            FieldSep = ",";
            this.NullRep = "";
            this.MissingRep = "";
            this.ColumnNames = true;
            this.FileExtn = ".csv";
            this.UtcDates = !Settings.Default.Views_UseLocalTimeZone;
		}

        /// <summary>
        /// Inicializa los valores por default de Exportacion
        /// </summary>
        /// <param name="field_sep">Campo Separador</param>
        /// <param name="field_encl">Campo Encapsulador</param>
        public MExportCSV(string field_sep, string field_encl)
            :this()
        {
			this.FieldSep = field_sep;
            this.FieldEncl = field_encl;
        }
    }


}
