/*
 * Declares the query settings (skip, limit, fields, sort and query) that are applied to a
 * collection passed by reference to produce a cursor, plus events raised for find and count
 * requests.
 */
using System;
using MongoDB.Driver;
using MongoDB.Bson;

namespace RenmeTo
{
    public interface IMLimited
    {
        event EventHandler FindRequested;
        event EventHandler CountRequested;

        int Skip { get; set; }
        bool UseLimits { get; set; }
        int Limit { get; set; }
        BsonDocument Fields { get; set; }
        BsonDocument Sort { get; set; }
        BsonDocument Query { get; set; }
        BsonDocument QueryPlusWhere { get; }
        MongoCursor<BsonDocument> Apply(ref MongoCollection<BsonDocument> collection);
    }
}
