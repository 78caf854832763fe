using System.Collections.Generic;
using System.Data.Common;
using RenmeTo.Properties;
using MongoDB.Bson;
using Npgsql;
using NPOI.HSSF.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.SS.UserModel;

namespace RenmeTo
{
	/// <summary>
	/// Base for relational sources; Create returns null for connection types it does not handle, so
	/// callers must check the result.
	/// </summary>
	abstract class MDatabase
	{
		public static Duration ImportSpan;
		public static Duration QuerySpan;
		protected MConnection _conn;
		public abstract string[] GetDatabases();
		public abstract string[] GetTables(string db);
		public abstract MTable[] GetTableObj(string db);
		public abstract System.Data.DataTable Query(string db, string sql);

		protected MDatabase(MConnection c) { _conn = c; }

		public static MDatabase Create(MConnection conn)
		{
			if (conn.DBType == DBServer.MySql) return new MMySqlDatabase(conn);
			if (conn.DBType == DBServer.SqlServer) return new MSqlServerDatabase(conn);
			if (conn.DBType == DBServer.Postgre) return new MPostgreDatabase(conn);
			if (conn.DBType == DBServer.NPostgre) return new MNPGDatabase(conn);
			return null;
		}

		/// <summary>
		/// Returns one column of every row as strings, for example the name column of a table
		/// listing; none when Query has already shown its error and returned null.
		/// </summary>
		protected List<string> GetColumn(System.Data.DataTable table, int column)
		{
			List<string> tables = new List<string>();
			if (table == null) return (tables);
			foreach (System.Data.DataRow row in table.Rows)
				tables.Add(row[column].ToString());
			return (tables);
		}
	}
}
