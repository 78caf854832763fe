/*
 * Reads SQL Server catalog data through the MDatabase interface. Query fills a DataTable, or shows
 * the error and returns null. GetDatabases lists databases from master. GetTables returns table
 * names as schema.table text, and GetTableObj wraps each of them in an MSqlServerTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace RenmeTo
{
    // class MSqlServerDatabase
    sealed class MSqlServerDatabase : MDatabase
    {
        internal MSqlServerDatabase(MConnection conn) : base(conn) { }

        // -- Query ----------------------------------------
        public override DataTable Query(string db, string query)
        {
            MTimer timer = new MTimer().Start();
            string connstr = "";

            try
            {
                // Query
                connstr = _conn.GetConnString(Duration.Long, db);
                // The connection is not opened here; SqlDataAdapter.Fill opens and closes it
                // around the read.
                SqlCommand cmd = new SqlCommand(query, new SqlConnection(connstr));
                cmd.CommandTimeout = MConnection.GetTimeout(Duration.Long);

                SqlDataAdapter adapt = new SqlDataAdapter(cmd);
                DataSet dset = new DataSet();
                int filled = adapt.Fill(dset);

                // Only the first result set is returned; a query with no rows gives an empty
                // table.
                return dset.Tables[0];
            }
            catch (System.Exception ex)
            {
                string message = String.Format(
                    "Error while executing query.{0}{0}Query:{0} {1}{0}{0}Time elapsed: {2}.{0}{0}Connection: {3}",
                    System.Environment.NewLine, query, MTimer.TimeString(timer.Stop()), connstr);
                WinMessage error = new WinMessage(message, ex);
                error.ShowDialog();

                // null is returned after the dialog, so callers must handle a missing table.
                return null;
            }
        }

        // -- Get Databases -----------------------------------
        public override string[] GetDatabases()
        {
            // Query
            string query = "SELECT name FROM sys.databases";
            // sys.databases is read from master and lists every database, system databases
            // included; nothing is filtered out here.
            DataTable dset = Query("master", query);

            List<string> dbs = base.GetColumn(dset, 0);
            return dbs.ToArray();
        }

        // -- Get Tables --------------------------------------
        public override string[] GetTables(string db)
        {
            // Query
            string query = "SELECT TABLE_SCHEMA + '.' + TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_TYPE = 'BASE TABLE'";
            // Each name comes back as schema.table across all schemas, for example dbo.Orders.
            // MSqlServerTable later splits that text at its first dot.
            DataTable dset = Query(db, query);
            return base.GetColumn(dset, 0).ToArray();
        }

        // -- Get Structure ------------------------------------------
        public override MTable[] GetTableObj(string db)
        {
            List<MSqlServerTable> tables = new List<MSqlServerTable>();

            string[] alltables = GetTables(db);
            for (int i = 0; i < alltables.Length; i += 1)
            {
                string tableName = alltables[i];

                // Each node gets this connection and the database it was listed from.
                MSqlServerTable node = new MSqlServerTable(db, tableName);
                node.Connection = _conn;
                node.Database = db;
                tables.Add(node);
            }

            return tables.ToArray();
        }

    }
}
