/*
 * Reads one PostgreSQL table for a MongoDB import through the universal provider. LoadFields
 * builds one MPostgreField per column of the table in the public schema. ImportTo streams every
 * row, converts it into a BSON document and inserts it into a collection named after the table or
 * its new name. Escape prepares string literals and QuoteName prepares identifiers for the SQL
 * text. Catalog reads go through MDatabase.Query, which shows its own errors; ImportTo throws
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Devart.Data.Universal;
using MongoDB.Driver;
using MongoDB.Bson;

namespace RenmeTo
{
    // class MPostgreTable
    // --------------------------------------------------
    sealed class MPostgreTable : MTable
    {
        public MPostgreTable(string db, string table)
            : base(db, table)
        { }

        public override event EventHandler DocumentImported;

        public override void LoadFields()
        {
            // Query
            string query = String.Format(
                "select column_name, data_type, is_nullable, column_default from information_schema.columns where table_name = '{0}' and table_schema = '{1}'",
                Escape(Name), "public"); // the schema GetTables lists (the database is not a schema)
            MDatabase db = MDatabase.Create(this.Connection);
            // The query runs in the table's own database, because PostgreSQL's information_schema
            // describes only the database it is queried from.
            DataTable dset = db.Query(Database, query);

            // Create Each Field
            if (Fields == null) Fields = new List<MField>();
            else Fields.Clear();
            // The field list is already cleared, so a failed query leaves it empty.
            if (dset == null) return;
            foreach (DataRow row in dset.Rows)
            {
                // Row values are read by position: name, type, nullability, default.
                string yes = row[2].ToString();
                // A column with no default yields DBNull, which is stored as null.
                object def = row[3] == System.DBNull.Value ? null : row[3];

                MPostgreField field = new MPostgreField(Database, Name, row[0].ToString(), row[1].ToString(), yes.Equals("YES"), def);
                field.Connection = this.Connection;
                field.Database = this.Database;
                Fields.Add(field);
            }
        }

        // --------------------------------------------------

        public override long ImportTo(MConnection mongoConn, string dbname)
        {
            MPostgreDatabase srcdb = new MPostgreDatabase(this.Connection);

            // Open connections
            UniConnection sqlConn = new UniConnection(this.Connection.GetConnString(Duration.Small, this.Database));
            // The name is double-quoted, so it is matched exactly as listed, case included; Orders
            // selects "Orders", not orders.
            UniCommand sqlCmd = new UniCommand(String.Format("SELECT * FROM {0}", QuoteName(Name)), sqlConn);
            UniDataReader sqlReader = null;

            // Variables
            long passed = 0;
            long total = 0;
            MMongo mongo = new MMongo(mongoConn, Duration.Long);

            // Collection Name
            string collname = (String.IsNullOrEmpty(this.NewName) ? Name : NewName);
            try
            {
                // The source connection, MongoDB and the reader open in that order; any failure
                // among them arrives in the catch with total at 0.
                sqlConn.Open();
                MMongo mmongo = mongo.Open();
                sqlReader = sqlCmd.ExecuteReader();

                // Read Rows
                while (sqlReader.Read())
                {
                    // total is incremented before the row is converted, so the error message
                    // carries the failing row's 1-based number.
                    total += 1;

                    // Build data
                    BsonDocument doc = new BsonDocument();
                    BuildDocument(ref doc, sqlReader);

                    // Insert Document
                    if (!MUtil.Bson.IsNullOrEmpty(doc))
                    {
                        // Only non-empty documents are inserted and counted. The progress event
                        // fires for every row read, including skipped ones.
                        mongo.Collections.Insert(dbname, collname, doc);
                        passed += 1;
                    }

                    // Notify Progress
                    if (this.DocumentImported != null) DocumentImported(Name, null);
                }
            }
            catch (Exception ex)
            {
                // The underlying exception is kept as the inner exception, and rows already
                // inserted are left in place.
                throw new Exception("Error while importing 'record " + (total) + "'", ex);
            }
            finally
            {
                if (sqlReader != null) sqlReader.Close();
                // The reader closes before its connection, and MongoDB is closed whether the
                // import finished or failed.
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
            // Single quotes are doubled for a standard SQL literal; o'shop becomes o''shop.
            return (value ?? "").Replace("'", "''");
        }

        internal static string QuoteName(string value)
        {
            // Embedded double quotes are doubled and the whole name is wrapped, so my"t becomes
            // "my""t".
            return "\"" + (value ?? "").Replace("\"", "\"\"") + "\"";
        }

    }
}
