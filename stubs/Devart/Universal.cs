// Replacement for the universal data provider the program uses for PostgreSQL: thin wrappers handing on to Npgsql.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Devart.Data.Universal
{
	public class UniConnection
	{
		internal readonly NpgsqlConnection Inner;
		/// <summary>
		/// This stub always opens an Npgsql connection, where Devart's UniConnection picks its
		/// provider from a Provider key; Map drops that key unless Npgsql accepts it.
		/// </summary>
		public UniConnection(string connectionString) { Inner = new NpgsqlConnection(Map(connectionString)); }
		public ConnectionState State => Inner.State;
		public void Open() => Inner.Open();
		public void Close() => Inner.Close();

		// Server becomes Host; empty segments and keys Npgsql doesn't know are dropped.
		static string Map(string s)
		{
			var b = new NpgsqlConnectionStringBuilder();
			foreach (var seg in s.Split(';'))
			{
				int i = seg.IndexOf('=');
				if (i < 1) continue;
				string k = seg.Substring(0, i).Trim();
				if (k.Equals("Server", StringComparison.OrdinalIgnoreCase)) k = "Host";
				try { b[k] = seg.Substring(i + 1).Trim(); } catch (ArgumentException) { }
			}
			return b.ConnectionString;
		}
	}

	public class UniCommand
	{
		internal readonly NpgsqlCommand Inner;
		public UniCommand(string sql, UniConnection connection) { Inner = new NpgsqlCommand(sql, connection.Inner); }
		public int CommandTimeout { get => Inner.CommandTimeout; set => Inner.CommandTimeout = value; }
		public UniDataReader ExecuteReader() => new UniDataReader(Inner.ExecuteReader());
	}

	public class UniDataAdapter
	{
		readonly UniCommand cmd;
		public UniDataAdapter(UniCommand command) { cmd = command; }
		public int Fill(DataSet dataSet) => new NpgsqlDataAdapter(cmd.Inner).Fill(dataSet);
	}

	public class UniDataReader : DbDataReader
	{
		readonly DbDataReader r;
		internal UniDataReader(DbDataReader reader) { r = reader; }
		public override object this[int i] => r[i];
		public override object this[string name] => r[name];
		public override int Depth => r.Depth;
		public override int FieldCount => r.FieldCount;
		public override bool HasRows => r.HasRows;
		public override bool IsClosed => r.IsClosed;
		public override int RecordsAffected => r.RecordsAffected;
		public override void Close() => r.Close();
		public override DataTable GetSchemaTable() => r.GetSchemaTable();
		public override bool GetBoolean(int i) => r.GetBoolean(i);
		public override byte GetByte(int i) => r.GetByte(i);
		public override long GetBytes(int i, long o, byte[] buf, int bo, int len) => r.GetBytes(i, o, buf, bo, len);
		public override char GetChar(int i) => r.GetChar(i);
		public override long GetChars(int i, long o, char[] buf, int bo, int len) => r.GetChars(i, o, buf, bo, len);
		public override string GetDataTypeName(int i) => r.GetDataTypeName(i);
		public override DateTime GetDateTime(int i) => r.GetDateTime(i);
		public override decimal GetDecimal(int i) => r.GetDecimal(i);
		public override double GetDouble(int i) => r.GetDouble(i);
		public override IEnumerator GetEnumerator() => r.GetEnumerator();
		public override Type GetFieldType(int i) => r.GetFieldType(i);
		public override float GetFloat(int i) => r.GetFloat(i);
		public override Guid GetGuid(int i) => r.GetGuid(i);
		public override short GetInt16(int i) => r.GetInt16(i);
		public override int GetInt32(int i) => r.GetInt32(i);
		public override long GetInt64(int i) => r.GetInt64(i);
		public override string GetName(int i) => r.GetName(i);
		public override int GetOrdinal(string name) => r.GetOrdinal(name);
		public override string GetString(int i) => r.GetString(i);
		public override object GetValue(int i) => r.GetValue(i);
		public override int GetValues(object[] values) => r.GetValues(values);
		public override bool IsDBNull(int i) => r.IsDBNull(i);
		public override bool NextResult() => r.NextResult();
		public override bool Read() => r.Read();
	}
}
