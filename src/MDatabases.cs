/*
 * Runs administrative MongoDB commands over a server connection inherited from MUsesMongo:
 * listing, creating and dropping databases, reading database and server statistics, inspecting and
 * killing running operations, profiling and evaluating script. Several methods send a command
 * document to the named database or to admin, then pass the CommandResult through ThrowOnError
 * before returning its Response. Get prefers the database list given at construction over asking
 * the server. IsValidNew checks a proposed name against existing names supplied by the caller.
 */
using System;
using System.Collections.Generic;

namespace RenmeTo
{
    public class MDatabases : MUsesMongo
    {
        /// <summary>
        /// Optional fixed database list; when it is non-empty, Get returns it instead of querying
        /// the server.
        /// </summary>
        private string[] _dbs;

        public MDatabases(MongoDB.Driver.MongoServer mongo10, string[] dbs)
            : base(mongo10)
        {
            _dbs = dbs;
        }

        public string[] Get()
        {
            // A configured non-empty list is returned as given and unsorted; null or empty falls
            // through to the server query.
            if (_dbs != null && _dbs.Length > 0)
                return _dbs;
            List<string> list = new List<string>();

            // listDatabases runs against admin, and its response holds a databases array whose
            // documents each carry a name.
            var cr = _mongo10.GetDatabase("admin").RunCommand(new MongoDB.Driver.CommandDocument("listDatabases", 1));
            this.ThrowOnError(cr);
            foreach (var v in cr.Response["databases"].AsBsonArray)
            {
                var dv = (MongoDB.Bson.BsonDocument)v;
                var n = dv["name"].AsString;
                list.Add(n);
            }
            list.Sort();
            return list.ToArray();
        }

        public override bool IsValidNew(string item_name, string[] peers, out string error)
        {
            error = null;
            if (string.IsNullOrEmpty(item_name))
            {
                error = "name not specified";
                return false;
            }

            // Peers are lowercased so the duplicate check ignores case: with a peer "Sales", the
            // new name "sales" is rejected.
            List<string> list_peers = new System.Collections.Generic.List<string>();
            foreach (string peer in peers)
            {
                list_peers.Add(peer.ToLower());
            }
            if (list_peers.Contains(item_name.ToLower()))
            {
                error = "database already exists";
                return false;
            }
            else
            {
                // A name needs at least two characters, starting and ending with a letter or
                // digit, with underscores or hyphens only inside; surrounding whitespace is
                // tolerated. "ab" and "a-b" pass, "a" and "-ab" fail.
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"^\s*[a-zA-Z0-9][a-zA-Z0-9_-]*[a-zA-Z0-9]\s*$");
                if (!r.IsMatch(item_name))
                {
                    error = "database name contains invalid characters";
                    return false;
                }
            }
            return true;
        }


        public void Create(string db)
        {
            // MongoDB has no create-database command; a database comes into being when a
            // collection is created in it, so a scratch collection is created and then dropped.
            string col = "#pvpvsptdhg223h_";
            var k = this._mongo10.GetDatabase(db).CreateCollection(col, new MongoDB.Driver.CollectionOptionsDocument());
            this._mongo10.GetDatabase(db).DropCollection(col);
        }
        public void Drop(string db)
        {
            var r = this._mongo10.DropDatabase(db);
            this.ThrowOnError(r);
        }

        public MongoDB.Bson.BsonDocument Stats(string db)
        {
            var cr = _mongo10.GetDatabase(db).RunCommand(new MongoDB.Driver.CommandDocument("dbstats", 1));
            this.ThrowOnError(cr);
            return cr.Response;
        }


        public MongoDB.Bson.BsonDocument ServerStatus()
        {
            var cr = _mongo10.GetDatabase("admin").RunCommand(new MongoDB.Driver.CommandDocument("serverStatus", 1));
            this.ThrowOnError(cr);
            return cr.Response;
        }

        public MongoDB.Bson.BsonDocument CurrentOperations()
        {
            return _mongo10.GetDatabase("admin").GetCurrentOp();
        }
        public MongoDB.Bson.BsonValue KillOperation(int opid)
        {
            // killOp is called through server-side script evaluation on admin, with the operation
            // id formatted into the script text.
            return _mongo10.GetDatabase("admin").Eval(string.Format("db.killOp({0});", opid));
        }

        public MongoDB.Bson.BsonDocument GetProfiling(string db)
        {
            // A profile value of -1 reads the current profiling settings without changing them.
            var cr = _mongo10.GetDatabase(db).RunCommand(new MongoDB.Driver.CommandDocument("profile", -1));
            if (!cr.Ok)
                throw new MException(cr);
            return cr.Response;
        }
        public MongoDB.Driver.CommandResult SetProfiling(string db, int level, int slowms)
        {
            // Only levels 0, 1 and 2 are accepted. slowms is passed on as given, and the caller
            // must check the returned result's Ok flag.
            if (!(level >= 0 && level <= 2))            
                throw new Exception("Invalid profiling level " + level.ToString());            
            
            var arg = new MongoDB.Driver.CommandDocument();
            arg["profile"] = level;
            arg["slowms"] = slowms;

            return _mongo10.GetDatabase(db).RunCommand(arg);
        }

        public MongoDB.Bson.BsonValue Eval(string db, string exec)
        {
            return _mongo10.GetDatabase(db).Eval(exec);
        }

    }
}
