/*
 * Builds an MField from a column's database, table, name, data type, nullability and default
 * value.
 */
using MongoDB.Bson;

using Npgsql;

namespace RenmeTo
{
    internal sealed class MNPGField : MField
    {

        public MNPGField(string db, string table, string name, string datatype, bool nullable, object def)
            : base(db, table, name, datatype, nullable, def)
        {
        }

    }
}
