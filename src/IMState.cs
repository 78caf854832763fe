/*
 * Declares a readable and writable BSON document that holds an object's state.
 */
using MongoDB.Bson;

namespace RenmeTo
{
    public interface IMState
    {
        BsonDocument State { get; set; }
    }
}
