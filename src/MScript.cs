/*
 * Reads and edits server-side JavaScript stored in a database's system.js collection, where each
 * document's _id names a script and its value holds the code. Get lists the names in sorted order,
 * GetCode pulls the code out of whichever value form is stored, SetCode rewrites an existing
 * entry, and Delete removes an entry by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using MongoDB.Bson;
namespace RenmeTo
{
    public class MScript:MUsesMongo
    {
        public MScript(MongoServer mongo10):base(mongo10){}
        public string[] Get(string db)
        {
            var results = MUtil.Bson.ReadFrom(_mongo10.GetDatabase(db).GetCollection("system.js").FindAll());
            List<string> sl = new List<string>();
            foreach (var doc in results)
                sl.Add(doc["_id"].AsString);
            sl.Sort();
            return sl.ToArray();
        }
        public string GetCode(string db, string jsId)
        {
            var doc = _mongo10.GetDatabase(db).GetCollection("system.js").FindOne(Query.EQ("_id", jsId));
            var v = doc["value"];
            if (v.IsString)
                return v.AsString;
            if (v.IsBsonJavaScript)
                return v.AsBsonJavaScript.Code;
            // Only the code is returned; the scope document is dropped.
            if (v.IsBsonJavaScriptWithScope)
                return ((BsonJavaScriptWithScope) v.AsBsonJavaScriptWithScope).Code;
            if (v == null)
                throw new Exception("Blank value for script");
            throw new Exception("Unknown script value type:" + v.GetType());
        }
        public void SetCode(string db, string jsId, string code)
        {
            // Only existing entries can be updated, since FindOne yields null for an unknown id.
            // The value is rewritten as BsonJavaScript whatever form it had before.
            var doc = _mongo10.GetDatabase(db).GetCollection("system.js").FindOne(Query.EQ("_id", jsId));
            doc = doc.Set("value", BsonJavaScript.Create(code));
            var r = _mongo10.GetDatabase(db).GetCollection("system.js").Save(doc, SafeMode.True);
        }
        public void Delete(string db, string jsId)
        {
            var r=_mongo10.GetDatabase(db).GetCollection("system.js").Remove(Query.EQ("_id", jsId), SafeMode.True);
            ThrowOnError(r);    
        }
    }
}
