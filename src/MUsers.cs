using System;
using System.Linq;
using MongoDB.Bson;
using MongoDB.Driver;

namespace RenmeTo
{
    // The users of a database (its system.users collection).
    public class MUsers : MUsesMongo
    {
        public MUsers(MongoServer mongo10) : base(mongo10) { }

        public BsonDocument[] GetUsers(string db)
        {
            return _mongo10.GetDatabase(db).GetCollection("system.users").FindAll().ToArray();
        }

        public string[] Get(string db)
        {
            return _mongo10.GetDatabase(db).FindAllUsers().Select(u => u.Username).OrderBy(s => s, StringComparer.Ordinal).ToArray();
        }

        // Adds the user, or sets the password and rights of an existing one.
        public void Create(string db, string user, string pwd, bool readOnly)
        {
            _mongo10.GetDatabase(db).AddUser(new MongoUser(user, pwd, readOnly));
        }

        public void Remove(string db, string user)
        {
            _mongo10.GetDatabase(db).RemoveUser(user);
        }
    }
}
