/*
 * Reads one SQL Server table for a MongoDB import. The table's Name holds schema.table text, as
 * GetTables produced it. LoadFields matches that combined text in the catalog. GetNumRecords and
 * ImportTo split it at the first dot and bracket-quote each part. ImportTo streams every row,
 * converts it into a BSON document and inserts it into a collection named after the table or its
 * new name. Catalog reads go through MDatabase.Query, which shows errors itself; ImportTo throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using MongoDB.Bson;

namespace RenmeTo
{
    // class MSqlServerTable
    // --------------------------------------------------
    sealed class MSqlServerTable : MTable
    {
        public MSqlServerTable(string db, string table)
            : base(db, table)
        { }

        public override event EventHandler DocumentImported;

        public override void LoadFields()
        {
            // Query
            string query = String.Format(
                "SELECT COLUMN_NAME, DATA_TYPE, IS_NULLABLE, COLUMN_DEFAULT FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_SCHEMA + '.' + TABLE_NAME = '{0}' AND TABLE_CATALOG = '{1}'",
                Escape(Name), Escape(Database));
            // The catalog is filtered on the combined schema.table text, the same form as Name,
            // and on TABLE_CATALOG for the database.
            MDatabase db = MDatabase.Create(this.Connection);
            DataTable dset = db.Query(Database, query);

            // Create Each Field
            if (Fields == null) Fields = new List<MField>();
            else Fields.Clear();
            // The field list is cleared before this check, so a failed query leaves it empty.
            if (dset == null) return;
            foreach (DataRow row in dset.Rows)
            {
                // Values are read by position: name, type, nullability, default.
                string yes = row[2].ToString();
                object def = row[3] == System.DBNull.Value ? null : row[3];

                // Each field records the combined schema.table name as its Table, and that name
                // appears in conversion errors.
                MSqlServerField field = new MSqlServerField(Database, Name, row[0].ToString(), row[1].ToString(), yes.Equals("YES"), def);
                field.Connection = this.Connection;
                field.Database = this.Database;
                Fields.Add(field);
            }
        }

        // --------------------------------------------------

        public override int GetNumRecords()
        {
            MDatabase database = MDatabase.Create(this.Connection);

            // Schema and Table
            int dot = Name.IndexOf(".");
            // Name must contain a dot, otherwise Substring throws. The text before the first dot
            // is the schema, so dbo.Order.Lines gives schema dbo and table Order.Lines.
            string schema = Name.Substring(0, dot);
            string table = Name.Substring(dot + 1);

            // Each part is bracket-quoted separately, giving [dbo].[Orders], so a dot inside the
            // table part is not read as a separator.
            string query = String.Format("SELECT COUNT(*) FROM {0}.{1}", QuoteName(schema), QuoteName(table));
            // A failed query has shown its error already and counts 0.
            DataTable result = database.Query(this.Database, query);
            // SQL Server's COUNT(*) returns an int, so Convert.ToInt32 only unboxes the value.
            return result == null ? 0 : Convert.ToInt32(result.Rows[0][0]);
        }

        // --------------------------------------------------

        public override long ImportTo(MConnection mongoConn, string dbname)
        {
            // Schema and Table
            int dot = Name.IndexOf(".");
            // The name is split the same way as in GetNumRecords, and the same requirement for a
            // dot applies.
            string schema = Name.Substring(0, dot);
            string table = Name.Substring(dot + 1);

            // Open connections
            SqlConnection sqlConn = new SqlConnection(this.Connection.GetConnString(Duration.Small, this.Database));
            // The query selects every column from the bracket-quoted [schema].[table].
            SqlCommand sqlCmd = new SqlCommand(String.Format("SELECT * FROM {0}.{1}", QuoteName(schema), QuoteName(table)), sqlConn);
            SqlDataReader sqlReader = null;

            // Variables
            long passed = 0;
            long total = 0;
            MMongo mongo = new MMongo(mongoConn, Duration.Long);

            // Collection Name
            string collname = (String.IsNullOrEmpty(this.NewName) ? Name : NewName);
            try
            {
                // The source connection, MongoDB and the reader open in that order; any failure
                // among them reaches the catch with total still 0.
                sqlConn.Open();
                MMongo mmongo = mongo.Open();
                sqlReader = sqlCmd.ExecuteReader();

                // Read Rows
                while (sqlReader.Read())
                {
                    // total is incremented before the row is converted, so the error message names
                    // the failing row by its 1-based number.
                    total += 1;

                    // Build data
                    BsonDocument doc = new BsonDocument();
                    BuildDocument(ref doc, sqlReader);

                    // Insert Document
                    if (!MUtil.Bson.IsNullOrEmpty(doc))
                    {
                        // Documents go to collname, which without a new name is the full
                        // schema.table text, such as dbo.Orders. passed counts only inserted
                        // documents, while the progress event fires for every row read.
                        mongo.Collections.Insert(dbname, collname, doc);
                        passed += 1;
                    }

                    // Notify Progress
                    if (this.DocumentImported != null) DocumentImported(Name, null);
                }
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception, and documents already
                // inserted remain.
                throw new Exception("Error while importing 'record " + (total) + "'", ex);
            }
            finally
            {
                if (sqlReader != null) sqlReader.Close();
                // The reader is closed before its connection, and MongoDB is closed on both
                // success and failure.
                if (sqlConn.State != ConnectionState.Closed) sqlConn.Close();
                if (mongo != null)
                {
                    mongo.Close();
                    mongo = null;
                }
            }

            return passed;
        }

        // --------------------------------------------------

        private static string Escape(string value)
        {
            // Only single quotes are doubled for the string literal; o'shop becomes o''shop.
            return (value ?? "").Replace("'", "''");
        }

        private static string QuoteName(string value)
        {
            // Closing brackets inside the name are doubled, so a]b becomes [a]]b].
            return "[" + (value ?? "").Replace("]", "]]") + "]";
        }

    }
}
