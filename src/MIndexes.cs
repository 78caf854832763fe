/*
 * Lists a collection's indexes by name and drops one by name, reaching the collection through the
 * server again on each call.
 */
using System;
using System.Linq;
using MongoDB.Driver;

namespace RenmeTo
{
    // The indexes of one collection.
    public class MIndexes : MUsesMongo
    {
        public MIndexes(MongoServer mongo10) : base(mongo10) { }

        public string[] Get(string db, string coll)
        {
            return _mongo10.GetDatabase(db).GetCollection(coll).GetIndexes().Select(i => i.Name).ToArray();
        }

        public CommandResult Drop(string db, string coll, string name)
        {
            // The command result is returned to the caller unchecked.
            return _mongo10.GetDatabase(db).GetCollection(coll).DropIndexByName(name);
        }
    }
}
