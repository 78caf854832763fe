/*
 * Reads PostgreSQL catalog data through the MDatabase interface with Npgsql. Query fills a
 * DataTable, or shows the error and returns null. GetDatabases and GetTables build name lists from
 * Query results. GetTableObj wraps each table name in an MNPGTable bound to this connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using Npgsql;

namespace RenmeTo
{
    // class MNPGDatabase
    sealed class MNPGDatabase : MDatabase
    {
        internal MNPGDatabase(MConnection conn) : base(conn) { }

        // -- Query ----------------------------------------
        public override DataTable Query(string db, string query)
        {
            MTimer timer = new MTimer().Start();
            string connstr = "";

            try
            {
                // Query
                connstr = _conn.GetConnString(Duration.Long, db);
                // The connection is left closed; Fill opens it for the read and closes it again.
                NpgsqlCommand cmd = new NpgsqlCommand(query, new NpgsqlConnection(connstr));
                cmd.CommandTimeout = MConnection.GetTimeout(Duration.Long);

                NpgsqlDataAdapter adapt = new NpgsqlDataAdapter(cmd);
                DataSet dset = new DataSet();
                int filled = adapt.Fill(dset);

                // Only the first result set is returned; a query with no rows gives an empty
                // table.
                return dset.Tables[0];
            }
            catch (System.Exception ex)
            {
                string message = string.Format(
                    "Error while executing query.{0}{0}Query:{0} {1}{0}{0}Time elapsed: {2}.{0}{0}Connection: {3}",
                    System.Environment.NewLine, query, MTimer.TimeString(timer.Stop()), connstr);
                WinMessage error = new WinMessage(message, ex);
                error.ShowDialog();

                // null tells the caller the query failed; the dialog has already shown the error.
                return null;
            }
        }

        // -- Get Databases -----------------------------------
        public override string[] GetDatabases()
        {
            // Query
            string query = "select datname from pg_database";
            // pg_database is a shared catalog, so any database can serve as the connection target.
            // The first configured database is used, or null when none is configured.
            DataTable dset = Query((_conn.Databases != null && _conn.Databases.Length > 0) ? _conn.Databases[0] : null, query);

            // Get Values
            List<string> dbs = base.GetColumn(dset, 0);
            return dbs.ToArray();
        }

        // -- Get Tables --------------------------------------
        public override string[] GetTables(string db)
        {
            // Query
            string query = "SELECT table_name from information_schema.tables WHERE table_schema = 'public' and table_type = 'BASE TABLE';";
            // Only ordinary tables in the public schema are listed, so tables in other schemas are
            // never offered.
            DataTable dset = Query(db, query);
            return base.GetColumn(dset, 0).ToArray();
        }

        // -- Get Structure ------------------------------------------
        public override MTable[] GetTableObj(string db)
        {
            List<MNPGTable> tables = new List<MNPGTable>();

            string[] alltables = GetTables(db);
            for (int i = 0; i < alltables.Length; i += 1)
            {
                string tableName = alltables[i];

                // Each node gets this connection and the database it was listed from.
                MNPGTable node = new MNPGTable(db, tableName);
                node.Connection = _conn;
                node.Database = db;
                tables.Add(node);
            }

            return tables.ToArray();
        }
    }
}
