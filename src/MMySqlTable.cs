/*
 * Reads one MySQL table for a MongoDB import. LoadFields fills Fields with one MMySqlField per
 * catalog column, and GetNumRecords counts the rows. ImportTo streams every row, builds a BSON
 * document from it and inserts it into a collection named after the table or its new name. Names
 * enter SQL text through Escape for string literals and QuoteName for identifiers. LoadFields and
 * GetNumRecords go through MDatabase.Query, which reports errors itself; ImportTo opens its own
 * reader and throws on failure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using MySql.Data.MySqlClient;
using MongoDB.Driver;
using MongoDB.Bson;

namespace RenmeTo
{
    // class MMySqlTable
    // --------------------------------------------------
    sealed class MMySqlTable : MTable
    {
        public MMySqlTable(string db, string table)
            : base(db, table)
        { }

        public override event EventHandler DocumentImported;

        public override void LoadFields()
        {
            // Query
            string query = String.Format(
                "Select column_name, data_type, is_nullable, column_default from information_schema.columns where table_name = '{0}' and table_schema = '{1}'",
                Escape(Name), Escape(Database));
            // information_schema serves only as the connection's default database, because the
            // query names the table and schema explicitly.
            MDatabase db = MDatabase.Create(this.Connection);
            DataTable dset = db.Query("information_schema", query);

            // Create Each Field
            if (Fields == null) Fields = new List<MField>();
            else Fields.Clear();
            // The list is cleared before the result is checked, so a failed query leaves an empty
            // field list instead of stale fields.
            if (dset == null) return;
            foreach (DataRow row in dset.Rows)
            {
                // Columns are read by position in SELECT order: name, type, nullability, default.
                string yes = row[2].ToString();
                // A missing default arrives as DBNull and is stored as null.
                object def = row[3] == System.DBNull.Value ? null : row[3];

                MMySqlField field = new MMySqlField(Database, Name, row[0].ToString(), row[1].ToString(), yes.Equals("YES"), def);
                field.Connection = this.Connection;
                field.Database = this.Database;
                Fields.Add(field);
            }
        }

        // --------------------------------------------------

        public override long ImportTo(MConnection mongoConn, string dbname)
        {
            MMySqlDatabase srcdb = new MMySqlDatabase(this.Connection);

            // Open connections
            MySqlConnection sqlConn = new MySqlConnection(this.Connection.GetConnString(Duration.Small, this.Database));
            // The table name is quoted as an identifier, so a name containing spaces or a backtick
            // still selects the right table.
            MySqlCommand sqlCmd = new MySqlCommand(String.Format("SELECT * FROM {0}", QuoteName(Name)), sqlConn);
            MySqlDataReader sqlReader = null;

            // Variables
            long passed = 0;
            long total = 0;
            MMongo mongo = new MMongo(mongoConn, Duration.Long);

            // Collection Name
            string collname = (String.IsNullOrEmpty(this.NewName) ? Name : NewName);
            try
            {
                // The source connection, MongoDB and the reader are opened in that order. A
                // failure at any of these steps reaches the catch with total still 0.
                sqlConn.Open();
                MMongo mmongo = mongo.Open();
                sqlReader = sqlCmd.ExecuteReader();

                // Read Rows
                while (sqlReader.Read())
                {
                    // total is incremented before the row is converted, so an error message names
                    // the failing row by its 1-based number; the fifth row gives 'record 5'.
                    total += 1;

                    // Build data
                    BsonDocument doc = new BsonDocument();
                    BuildDocument(ref doc, sqlReader);

                    // Insert Document
                    if (!MUtil.Bson.IsNullOrEmpty(doc))
                    {
                        // passed counts only inserted documents; a row whose document comes out
                        // empty is read but skipped. DocumentImported still fires once for every
                        // row read, with the table name as sender.
                        mongo.Collections.Insert(dbname, collname, doc);
                        passed += 1;
                    }

                    // Notify Progress
                    if (this.DocumentImported != null) DocumentImported(Name, null);
                }
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception. Documents already
                // inserted stay in the collection.
                throw new Exception("Error while importing 'record " + (total) + "'", ex);
            }
            finally
            {
                if (sqlReader != null) sqlReader.Close();
                // This block runs on both success and failure. The reader is closed before its
                // connection, and the Mongo wrapper is closed because it was always created.
                if (sqlConn.State != ConnectionState.Closed) sqlConn.Close();
                if (mongo != null)
                {
                    mongo.Close();
                    mongo = null;
                }
            }

            // The result is the number of inserted documents, which can be lower than the number
            // of rows read.
            return passed;
        }

        // --------------------------------------------------

        public override int GetNumRecords()
        {
            MDatabase database = MDatabase.Create(this.Connection);

            string query = String.Format("select count(*) from {0}", QuoteName(this.Name));
            // COUNT is narrowed to int, so more than int.MaxValue rows throws here. A failed query
            // has shown its error already and counts 0.
            DataTable result = database.Query(this.Database, query);
            return result == null ? 0 : Convert.ToInt32(result.Rows[0][0]);
        }

        // --------------------------------------------------

        private static string Escape(string value)
        {
            // Backslashes and single quotes are doubled for a MySQL string literal. For example,
            // a\'b becomes a\\''b, which MySQL reads back as a\'b.
            return (value ?? "").Replace("\\", "\\\\").Replace("'", "''");
        }

        private static string QuoteName(string value)
        {
            // Backticks inside the name are doubled and the whole name is wrapped, so my`tab
            // becomes `my``tab`.
            return "`" + (value ?? "").Replace("`", "``") + "`";
        }

    }
}
