/*
 * Does collection-level work on a MongoServer, looking the database and collection up by name on
 * every call. Inserts, saves, removes, stats, creates and drops pass the driver's result to
 * ThrowOnError. Update and UpdateIt return their result to the caller instead. Listings filter
 * collection names by a kind worked out from the name, then sort them. The static Count and Remove
 * open and dispose their own MMongo for an IMCollection. Import reads a .bson dump file.
 */
using System;
using System.IO;
using System.Linq;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Driver;

namespace RenmeTo
{
    // The collections of a database and their documents.
    public class MCollections : MUsesMongo
    {
        public MCollections(MongoServer mongo10) : base(mongo10) { }

        /// <summary>
        /// Most of the instance methods below start from this handle.
        /// </summary>
        public MongoCollection<BsonDocument> Fetch(string db, string coll)
        {
            return _mongo10.GetDatabase(db).GetCollection(coll);
        }

        public BsonDocument[] Fetch(string db, string coll, QueryDocument query)
        {
            // A null query becomes an empty one, which matches every document.
            return Fetch(db, coll).Find(query ?? new QueryDocument()).ToArray();
        }

        public BsonDocument[] Fetch(string db, string coll, QueryDocument query, int skip, int limit)
        {
            var c = Fetch(db, coll).Find(query ?? new QueryDocument());
            // Skip and limit are set on the cursor before ToArray runs it.
            c.Skip = skip;
            c.Limit = limit;
            return c.ToArray();
        }

        // Names of the given kinds, sorted; a failed listing gives { null }.
        private string[] Get(string db, CollectionType kinds)
        {
            try
            {
                var names = _mongo10.GetDatabase(db).GetCollectionNames();
                // A name is kept when its kind shares a flag with the requested kinds. Ordinal
                // order puts uppercase first, so "Zeta" comes before "alpha".
                return names.Where(n => (Kind(n) & kinds) != 0).OrderBy(n => n, StringComparer.Ordinal).ToArray();
            }
            catch (Exception) { return new string[] { null }; }
        }

        private static CollectionType Kind(string name)
        {
            // The suffix test runs before the system-name checks. Any name ending in .files or
            // .chunks counts as GridFS.
            if (name.EndsWith(".files") || name.EndsWith(".chunks")) return CollectionType.GridFS;
            switch (name)
            {
                case "system.users": return CollectionType.SysUsers;
                case "system.js": return CollectionType.SysJavaScript;
                case "system.profile": return CollectionType.SysProfile;
                case "system.indexes": return CollectionType.SysIndex;
            }
            // Any other system.* name is System, and every remaining name is User.
            return name.StartsWith("system.") ? CollectionType.System : CollectionType.User;
        }

        /// <summary>
        /// Get lists only user collections and GetII adds GridFS. GetIV and GetAll both list every
        /// kind.
        /// </summary>
        public string[] Get(string db) { return Get(db, CollectionType.User); }
        public string[] GetII(string db) { return Get(db, CollectionType.User | CollectionType.GridFS); }
        public string[] GetIV(string db) { return Get(db, CollectionType.All); }
        public string[] GetAll(string db) { return Get(db, CollectionType.All); }

        public long Count(string db, string coll)
        {
            // An empty query counts every document.
            return Fetch(db, coll).Count(new QueryDocument());
        }

        public static long Count(IMCollection coll, QueryDocument query)
        {
            // Uses a connection of its own, disposed once the count returns.
            using (var m = new MMongo(coll.Connection).Open())
                return m.Collections.Fetch(coll.Database, coll.Collection).Count(query);
        }

        public static void Remove(IMCollection coll, BsonDocument query, bool safe)
        {
            using (var m = new MMongo(coll.Connection).Open())
                m.Collections.Remove(coll.Database, coll.Collection, query, safe);
        }

        public void Remove(string db, string coll, BsonDocument query, bool safe)
        {
            // A null query becomes empty, which removes every document. With safe false, the
            // driver does not wait for an acknowledgement.
            var r = Fetch(db, coll).Remove(new QueryDocument(query ?? new BsonDocument()), safe ? SafeMode.True : SafeMode.False);
            ThrowOnError(r);
        }

        public void Insert(string db, string coll, BsonDocument doc)
        {
            ThrowOnError(Fetch(db, coll).Insert(doc, SafeMode.True));
        }

        public void Save(string db, string coll, BsonDocument doc)
        {
            ThrowOnError(Fetch(db, coll).Save(doc, SafeMode.True));
        }

        public SafeModeResult Update(string db, string coll, BsonDocument query, BsonDocument update)
        {
            // The result goes back to the caller unchecked.
            return Fetch(db, coll).Update(new QueryDocument(query), new UpdateDocument(update), SafeMode.True);
        }

        public WriteConcernResult UpdateIt(string db, string coll, BsonDocument query, BsonDocument update, bool multi, bool upsert, bool safe)
        {
            // For example, multi and upsert together give Multi|Upsert. Neither gives None, which
            // updates only the first match.
            var flags = (multi ? UpdateFlags.Multi : UpdateFlags.None) | (upsert ? UpdateFlags.Upsert : UpdateFlags.None);
            return Fetch(db, coll).Update(new QueryDocument(query), new UpdateDocument(update), flags, safe ? SafeMode.True : SafeMode.False);
        }

        public BsonDocument Stats(string db, string coll)
        {
            // The response is returned only once ThrowOnError has passed it.
            var r = _mongo10.GetDatabase(db).RunCommand(new CommandDocument("collstats", coll));
            ThrowOnError(r);
            return r.Response;
        }

        public void Create(string db, string coll)
        {
            ThrowOnError(_mongo10.GetDatabase(db).CreateCollection(coll, new CollectionOptionsDocument()));
        }

        public void Drop(string db, string coll)
        {
            ThrowOnError(_mongo10.GetDatabase(db).DropCollection(coll));
        }

        // Reads a mongodump .bson file (length-prefixed documents). Without insert it returns how many
        // documents the file holds; with insert, how many were stored (a bad one stops or is skipped).
        public int Import(string db, string coll, string path, bool insert, bool safe, bool stopOnError)
        {
            int n = 0;
            using (var f = File.OpenRead(path))
            {
                // A BSON document's length prefix counts its own four bytes. Those bytes are
                // copied to the front of the buffer and the rest is read after them, so a length
                // of 22 reads 18 more bytes.
                var len = new byte[4];
                // The loop ends at end of file, or when fewer than four bytes remain.
                while (f.Read(len, 0, 4) == 4)
                {
                    var buf = new byte[BitConverter.ToInt32(len, 0)];
                    Array.Copy(len, buf, 4);
                    f.Read(buf, 4, buf.Length - 4);
                    // Counting mode never parses a document.
                    if (!insert) { n++; continue; }
                    try
                    {
                        var doc = BsonSerializer.Deserialize<BsonDocument>(buf);
                        Fetch(db, coll).Insert(doc, safe ? SafeMode.True : SafeMode.False);
                        n++;
                    }
                    catch (Exception) { if (stopOnError) throw; }
                }
            }
            return n;
        }
    }
}
