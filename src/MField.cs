/*
 * Copies one column of a relational row into a field of a BSON document during an import. MField
 * holds the column's catalog metadata. Its BuildDocument reads the value by the source column
 * name, writes it under the new name when one is set, and converts the CLR type the reader
 * returned into a BSON value, throwing for a type it does not know. MMySqlField first handles the
 * MySQL connector's own date type and passes every other value to the shared conversion. The SQL
 * Server and PostgreSQL fields use the shared conversion unchanged.
 */
using System;
using System.Data.Common;
using MongoDB.Bson;

namespace RenmeTo
{
    // class MField
    // --------------------------------------------------
    abstract class MField : MStored
    {
        /// <summary>
        /// The table loaders pass def as null when the catalog reports no default. They pass
        /// nullable as true only when is_nullable is exactly "YES".
        /// </summary>
        public MField(string db, string table, string name, string datatype, bool nullable, object def)
        {
            Database = db;
            Table = table;
            Name = name;
            DataType = datatype;
            Nullable = nullable;
            Default = def;
            DBType = DatabaseItem.Field;
        }

        #region Properties

        public string Table {get; private set;}
        public string DataType { get; private set; }
        public bool Nullable { get; private set; }
        public object Default {get; private set;}

        #endregion

        protected override object[] TreeData()
        {
            // The three slots have fixed positions: source name, declared data type, then rename
            // target. Anything that reads this array depends on that order.
            object[] props = new object[3];
            props[0] = Name;                // Name
            props[1] = DataType;            // DataType
            props[2] = NewName;             // RenameTo
            return props;
        }

        // -- Load Document
        // -- -- General Types
        public override void BuildDocument(ref BsonDocument doc, DbDataReader read)
        {
            // Get Value
            string dbname = (String.IsNullOrEmpty(NewName) ? Name : NewName);
            // The value is read by the source column name even when a rename is set; only the
            // output key changes. For example, column "cust_id" renamed to "customerId" is read
            // from read["cust_id"] and written to doc["customerId"].
            object val = read[Name];

            // NULL Handling
            if (System.DBNull.Value.Equals(val) == true)
            {
                // A database NULL becomes an explicit BSON null rather than a missing key, so the
                // column still appears in the document.
                doc[dbname] = BsonNull.Value;
                return;
            }

            // Put BSON
            if (val is string || val is int || val is long || val is float || val is Double)
            {
                // These common types go straight to BsonValue.Create, which applies its default
                // mapping.
                doc[dbname] = BsonValue.Create(val);
            }
            // decimal
            else if (val is decimal)
            {
                doc[dbname] = BsonDouble.Create(Convert.ToDouble(val));
            }
            // sbyte, short
            else if (val is short || val is sbyte)
            {
                // Narrow signed integers are widened to Int32, the smallest BSON integer type.
                doc[dbname] = BsonValue.Create(Convert.ToInt32(val));
            }
            // uint, ulong, ushort
            else if (val is ushort)
            {
                int _int;
                // Every ushort (0 to 65535) fits an int, so the parse returns the value itself;
                // for example, 65535 stays 65535.
                doc[dbname] = BsonValue.Create(int.TryParse(val.ToString(), out _int) ? _int : 0);
            }
            else if (val is uint)
            {
                int _int;
                // Values above int.MaxValue are stored as a 64-bit long, e.g. 3000000000 exactly.
                doc[dbname] = int.TryParse(val.ToString(), out _int) ? BsonValue.Create(_int) : BsonValue.Create(Convert.ToInt64(val));
            }
            else if (val is ulong)
            {
                long _long;
                // Values above long.MaxValue have no exact BSON integer form and stop the row.
                if (!long.TryParse(val.ToString(), out _long))
                    throw new Exception(String.Format("Value out of range {0}: {1}.{2}", val, Table, Name));
                doc[dbname] = BsonValue.Create(_long);
            }
            // DateTime
            else if (val is System.DateTime)
            {
                // A BSON date holds milliseconds, so any finer fraction of the DateTime is not
                // kept.
                doc[dbname] = BsonDateTime.Create(((DateTime)val));
            }
            // Byte
            else if (val is byte)
            {
                // BSON has no single-byte integer, so a byte is stored as Int32.
                doc[dbname] = BsonValue.Create(Convert.ToInt32(val));
            }
            // Bool
            else if (val is bool)
            {
                doc[dbname] = BsonBoolean.Create(val);
            }
            // Guid
            else if (val is Guid)
            {
                // The Guid is stored as BSON binary data, not as text.
                doc[dbname] = BsonBinaryData.Create((Guid)val);
            }
            // byte[]
            else if (val is byte[])
            {
                // A raw byte array becomes BSON binary data as it stands.
                doc[dbname] = BsonBinaryData.Create(val);
            }
            // Error
            else
            {
                // Any other CLR type stops the row. The message names the type and Table.Name so
                // the column can be located.
                throw new Exception(String.Format("DataType not known {0}: {1}.{2}", val.GetType().FullName, Table, Name));
            }
        }
    }

    // class MMySqlField
    // --------------------------------------------------
    sealed class MMySqlField : MField
    {
        public MMySqlField(string db, string table, string name, string datatype, bool nullable, object def)
            : base(db, table, name, datatype, nullable, def)
        { }

        public override void BuildDocument(ref BsonDocument doc, DbDataReader read)
        {
            // Get Value
            string dbname = (String.IsNullOrEmpty(NewName) ? Name : NewName);
            object val = read[Name];
            MySql.Data.Types.MySqlDateTime _date;

            // DateTime Handling
            if (val is MySql.Data.Types.MySqlDateTime)
            {
                // The MySQL connector can return its own MySqlDateTime type, which the shared
                // conversion does not recognise, so it is handled here before falling back.
                _date = (MySql.Data.Types.MySqlDateTime)val;

                // A date with no valid DateTime form, such as an all-zero MySQL date, becomes BSON
                // null instead of throwing.
                if (_date.IsValidDateTime == true)
                    doc[dbname] = BsonDateTime.Create(_date.Value);
                else
                    doc[dbname] = BsonNull.Value;
            }
            //Base Handling
            else
            {
                // Every other value goes through the shared mapping, which reads the column from
                // the reader again by name.
                base.BuildDocument(ref doc, read);
            }
        }

    }

    // class MSqlServerField
    // --------------------------------------------------
    sealed class MSqlServerField : MField
    {
        public MSqlServerField(string db, string table, string name, string datatype, bool nullable, object def)
            : base(db, table, name, datatype, nullable, def)
        { }
    }

    // class MPostgreField
    // --------------------------------------------------
    sealed class MPostgreField : MField
    {
        public MPostgreField(string db, string table, string name, string datatype, bool nullable, object def)
            : base(db, table, name, datatype, nullable, def)
        { }
    }

}
