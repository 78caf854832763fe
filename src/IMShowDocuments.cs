/*
 * Declares a write-only property through which an array of BSON documents is handed to an
 * implementer; the array cannot be read back.
 */
using MongoDB.Bson;
using MongoDB.Driver;

namespace RenmeTo
{
    public interface IMShowDocuments
    {
        BsonDocument[] BsonDocuments { set; }
    }
}
