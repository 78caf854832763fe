/*
 * Reads a PostgreSQL table's columns and copies its rows into a MongoDB collection. LoadFields
 * rebuilds Fields from information_schema in ordinal order. ImportTo streams rows through a
 * reader, converts each with BuildDocument, inserts the non-empty ones and raises DocumentImported
 * once for each row read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using System.IO;

using Npgsql;
using MongoDB.Bson;


namespace RenmeTo
{
    internal sealed class MNPGTable : MTable
    {

        event EventHandler _import;
        public MNPGTable(string db, string table)
            : base(db, table)
        {
        }

        /// <summary>
        /// Each add or remove builds a new delegate from the value last read and stores it only if
        /// the field still holds that value; otherwise it retries with the newer value, so
        /// concurrent subscriptions are not lost.
        /// </summary>
        public override event EventHandler DocumentImported
        {
            add
            {
                EventHandler handler = _import;
                EventHandler invokee;
                do
                {
                    invokee = handler;
                    EventHandler newimport = (EventHandler)Delegate.Combine(invokee, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _import, newimport, invokee);
                } while (handler != invokee);
            }
            remove
            {
                EventHandler handler = _import;
                EventHandler invokee;
                do
                {
                    invokee = handler;
                    EventHandler newimport = (EventHandler)Delegate.Remove(invokee, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _import, newimport, invokee);
                } while (handler != invokee);
            }
        }
        

        public override void LoadFields()
        {
            // Doubling single quotes keeps the name inside the quoted literal, so a'b becomes
            // a''b; a null name stays null.
            string name = this.Name == null ? null : this.Name.Replace("'", "''");
            // The ~* operator is a case-insensitive regular-expression match, and the ^ and $
            // anchors make it match the whole name, so Orders also finds orders.
            string query = string.Format("select column_name,data_type,is_nullable,column_default from information_schema.columns where table_name ~* '^{0}$' and table_schema~*'^{1}$' order by ordinal_position", name, "public"); // the schema GetTables lists
            MDatabase mdb = MDatabase.Create(this.Connection);
            DataTable dt = mdb.Query(this.Database, query);
            // Fields is emptied before the null check, so a null query result leaves an empty list
            // rather than the previous columns.
            if (this.Fields == null)
                this.Fields = new List<MField>();
            else
                this.Fields.Clear();
            if (dt == null) return;


            foreach (DataRow r in dt.Rows)
            {
                // is_nullable holds YES or NO, and a database null default becomes a plain null.
                MNPGField field = new MNPGField(this.Database, this.Name, r["column_name"].ToString(), r["data_type"].ToString(), r["is_nullable"].ToString().Equals("YES"), r["column_default"] == DBNull.Value ? null : r["column_default"]);
                field.Connection = this.Connection;
                field.Database = this.Database;
                Fields.Add(field);
            }
        }


        public override long ImportTo(MConnection mongoConn, string dbname)
        {
            MNPGDatabase mdb = new MNPGDatabase(this.Connection);
            NpgsqlConnection npgconn = new NpgsqlConnection(this.Connection.GetConnString(Duration.Small, this.Database));
            // The table name is quoted, so PostgreSQL keeps its case and any spaces.
            NpgsqlCommand cmd = new NpgsqlCommand(string.Format("select * from {0}", MPostgreTable.QuoteName(this.Name)), npgconn);
            NpgsqlDataReader reader = null;

            long retval = 0;
            long pos = 0;
            MMongo mongo = new MMongo(mongoConn, Duration.Long);
            // The target collection takes NewName when it is set, otherwise the source table name.
            string colname = string.IsNullOrEmpty(this.NewName) ? this.Name : this.NewName;
            
            try
            {
                npgconn.Open();
                mongo.Open();

                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // pos counts every row read, for the error message, while retval counts only
                    // the inserted documents and is the value returned.
                    ++pos;

                    BsonDocument bson = new BsonDocument();
                    BuildDocument(ref bson, reader);

                    if (!MUtil.Bson.IsNullOrEmpty(bson))
                    {
                        mongo.Collections.Insert(dbname, colname, bson);
                        ++retval;
                    }

                    // Raised for each row read, even when nothing was inserted, with the table
                    // name as sender and null arguments.
                    if (_import != null)
                        _import(this.Name, null);
                }
                
            }
            catch (Exception ex)
            {
                throw new Exception("Error trying to import row #" + pos + ". The process was terminated before finishing, there might be some missing documents in the destination mongo collection.",ex);
            }
            finally
            {
                if (reader != null) reader.Close();
                if (npgconn.State == ConnectionState.Open) npgconn.Close();
                if (mongo != null)
                {
                    mongo.Close();
                    mongo = null;
                }
            }

            return retval;
        }
    }
}
