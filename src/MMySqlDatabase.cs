/*
 * Reads MySQL catalog data through the MDatabase interface. Query runs SQL into a DataTable and
 * reports any failure in a dialog. GetDatabases and GetTables build name lists from Query results.
 * GetTableObj wraps each table name in an MMySqlTable bound to this connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;
namespace RenmeTo
{
    // class MMySqlDatabase
    sealed class MMySqlDatabase : MDatabase
    {
        internal MMySqlDatabase(MConnection conn) : base(conn) { }

        // -- Query ----------------------------------------
        public override DataTable Query(string db, string query)
        {
            MTimer timer = new MTimer().Start();
            string connstr = "";

            try
            {
                // Query
                connstr = _conn.GetConnString(Duration.Long, db);
                // The connection is not opened here; DataAdapter.Fill opens a closed connection
                // for the fill and closes it afterwards.
                MySqlCommand cmd = new MySqlCommand(query, new MySqlConnection(connstr));
                cmd.CommandTimeout = MConnection.GetTimeout(Duration.Long);

                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet dset = new DataSet();
                int filled = adapt.Fill(dset);

                // Only the first result set is returned, and a query with no rows gives an empty
                // table. A statement that yields no result set at all fails on this index and ends
                // in the catch.
                return dset.Tables[0];
            }
            catch (System.Exception ex)
            {
                string message = String.Format(
                    "Error while executing query.{0}{0}Query:{0} {1}{0}{0}Time elapsed: {2}.{0}{0}Connection: {3}",
                    System.Environment.NewLine, query, MTimer.TimeString(timer.Stop()), connstr);
                WinMessage error = new WinMessage(message, ex);
                error.ShowDialog();

                // Callers receive null only after the user has already seen the error dialog, so
                // they must check for null.
                return null;
            }
        }

        // -- Get Databases -----------------------------------
        public override string[] GetDatabases()
        {
            // Get Tables
            string query = "SHOW DATABASES;";
            // SHOW DATABASES still needs a default database for the connection; information_schema
            // exists on every MySQL server.
            DataTable dset = Query("information_schema", query);
            // The system schema is then dropped from the list. List.Remove removes only the first
            // match and does nothing when the name is absent.
            List<string> dbs = base.GetColumn(dset, 0);
            
            // Remove Schema
            dbs.Remove("information_schema");

            // Return
            return dbs.ToArray();
        }

        // -- Get Tables --------------------------------------
        public override string[] GetTables(string db)
        {
            // Query
            string query = string.Format("Select table_name from information_schema.tables where table_type = 'BASE TABLE' and table_schema = '{0}'",
                (db ?? "").Replace("\\", "\\\\").Replace("'", "''"));
            // The database name is embedded as a string literal, so backslashes and quotes in it
            // are doubled. For example, o'shop becomes o''shop.
            DataTable dset = Query("information_schema", query);
            return base.GetColumn(dset, 0).ToArray();
        }

        // -- Get Structure ------------------------------------------
        public override MTable[] GetTableObj(string db)
        {
            List<MMySqlTable> tables = new List<MMySqlTable>();

            string[] alltables = GetTables(db);
            for (int i = 0; i < alltables.Length; i += 1)
            {
                string tableName = alltables[i];

                // Each node gets this connection and the database it was listed from, so its later
                // queries run against the same source.
                MMySqlTable node = new MMySqlTable(db, tableName);
                node.Connection = _conn;
                node.Database = db;
                tables.Add(node);
            }

            return tables.ToArray();
        }

    }
}
