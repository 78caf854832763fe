using System;
using MongoDB.Bson;
using MongoDB.Driver;

namespace RenmeTo
{
    // A parsed copy of a find form's criteria, applied to a collection as a cursor.
    public class MLimits : IMLimited
    {
        public event EventHandler FindRequested;
        public event EventHandler CountRequested;

        public int Skip { get; set; }
        public bool UseLimits { get; set; }
        public int Limit { get; set; }
        public BsonDocument Fields { get; set; }
        public BsonDocument Sort { get; set; }
        public BsonDocument Query { get; set; }
        public BsonDocument QueryPlusWhere { get { return Query; } }

        // Takes the source's query with its where clause.
        public void CopyFrom(IMLimited src)
        {
            Skip = src.Skip;
            UseLimits = src.UseLimits;
            Limit = src.Limit;
            Fields = src.Fields;
            Sort = src.Sort;
            Query = src.QueryPlusWhere;
        }

        // Skip always applies; limit only with UseLimits.
        public MongoCursor<BsonDocument> Apply(ref MongoCollection<BsonDocument> collection)
        {
            var c = collection.Find(new QueryDocument(Query ?? new BsonDocument()));
            if (Fields != null && Fields.ElementCount > 0)
                c.SetFields(new FieldsDocument(Fields));
            if (Sort != null && Sort.ElementCount > 0)
                c.SetSortOrder(new SortByDocument(Sort));
            c.SetSkip(Skip);
            if (UseLimits)
                c.SetLimit(Limit);
            return c;
        }
    }
}
