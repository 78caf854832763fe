// In-memory stand-in for a MongoDB server behind the driver replacement: storage, reads, writes, operations.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using MongoDB.Bson;

namespace MongoDB.Driver
{
	internal sealed partial class MemServer
	{
		static readonly Dictionary<string, MemServer> Registry = new Dictionary<string, MemServer>(StringComparer.OrdinalIgnoreCase);
		internal static MemServer Get(string key) { lock (Registry) { if (!Registry.TryGetValue(key, out var s)) Registry[key] = s = new MemServer(key); return s; } }

		sealed class Db { public Dictionary<string, Coll> Colls = new Dictionary<string, Coll>(); public int Profile; }
		sealed class Coll
		{
			public List<BsonDocument> Docs = new List<BsonDocument>(); public List<BsonDocument> Idx = new List<BsonDocument>(); public BsonDocument Options = new BsonDocument();
			public Dictionary<BsonValue, BsonDocument> Ids = new Dictionary<BsonValue, BsonDocument>(Bson.Comparer.I);
			public void Put(BsonDocument d, BsonDocument old)
			{
				if (old == null) Docs.Add(d); else { Ids.Remove(old["_id"]); Docs[Docs.FindIndex(x => ReferenceEquals(x, old))] = d; }
				Ids[d["_id"]] = d;
			}
			public void SetAll(List<BsonDocument> l) { Docs = l; Ids = new Dictionary<BsonValue, BsonDocument>(Bson.Comparer.I); foreach (var d in l) Ids[d["_id"]] = d; }
			public void Remove(List<BsonDocument> gone)
			{
				var ids = new HashSet<BsonValue>(gone.Select(d => d["_id"]), Bson.Comparer.I);
				Docs.RemoveAll(d => ids.Contains(d["_id"])); foreach (var i in ids) Ids.Remove(i);
			}
		}
		internal sealed class Op { public int Id; public string Name, Ns, Client; public int Conn; public BsonDocument Query; public DateTime Start = DateTime.UtcNow; public volatile bool Killed; }

		readonly string _key;
		readonly object _lock = new object(), _opsLock = new object();
		readonly Dictionary<string, Db> _dbs = new Dictionary<string, Db>();
		readonly List<Op> _ops = new List<Op>();
		readonly DateTime _started = DateTime.UtcNow;
		int _opid, _slowms = 100, _conns, _connsTotal;
		long _insert, _query, _update, _delete, _command, _bytesIn, _bytesOut, _requests, _asserts, _userAsserts, _docsReturned, _docsInserted, _docsUpdated, _docsDeleted, _scanned;
		const string Version = "2.6.12";
		MemServer(string key) { _key = key; }

		static void Add(ref long f, long n = 1) => Interlocked.Add(ref f, n);
		static void Add(ref int f, int n) => Interlocked.Add(ref f, n);

		internal void Connect(MongoServer c)
		{
			Add(ref _conns, 1); c.ConnId = Interlocked.Increment(ref _connsTotal);
			c.Client = "127.0.0.1:" + (50000 + c.ConnId % 10000);
		}
		internal void Disconnect(MongoServer c)
		{
			Add(ref _conns, -1);
		}

		// Operations in progress: listed by currentOp, stopped by killOp, written to system.profile.
		Op Begin(MongoServer c, string name, string ns, BsonDocument q)
		{
			var op = new Op { Name = name, Ns = ns, Query = q, Client = c?.Client ?? "", Conn = c?.ConnId ?? 0 };
			lock (_opsLock) { op.Id = ++_opid; _ops.Add(op); }
			Add(ref _requests); Add(ref _bytesIn, (q == null ? 0 : Bson.Size(q)) + 16 + ns.Length);
			switch (name) { case "query": Add(ref _query); break; case "update": Add(ref _update); break; case "remove": Add(ref _delete); break; case "command": Add(ref _command); break; }
			return op;
		}
		void End(Op op, long bytesOut, BsonDocument info = null)
		{
			lock (_opsLock) _ops.Remove(op);
			Add(ref _bytesOut, bytesOut + 16);
			int dot = op.Ns.IndexOf('.');
			string db = op.Ns.Substring(0, dot), coll = op.Ns.Substring(dot + 1);
			if (coll == "system.profile") return;
			var ms = (int)(DateTime.UtcNow - op.Start).TotalMilliseconds;
			lock (_lock)
			{
				if (!_dbs.TryGetValue(db, out var d) || d.Profile == 0 || (d.Profile == 1 && ms < _slowms)) return;
				var p = new BsonDocument { { "op", op.Name }, { "ns", op.Ns }, { op.Name == "command" ? "command" : "query", op.Query ?? new BsonDocument() } };
				if (info != null) p.AddRange(info);
				p.AddRange(new BsonDocument { { "millis", ms }, { "ts", DateTime.UtcNow }, { "client", op.Client }, { "allUsers", new BsonArray() }, { "user", "" } });
				p.InsertAt(0, new BsonElement("_id", ObjectId.GenerateNewId()));
				GetColl(db, "system.profile", true).Put(p, null);
			}
		}
		void Check(Op op) { if (op.Killed) throw new CmdError("operation was interrupted", 11601); }

		internal BsonDocument CurrentOp(Op self)
		{
			var now = DateTime.UtcNow;
			lock (_opsLock)
				return new BsonDocument("inprog", new BsonArray(_ops.Where(o => o != self).Select(o => new BsonDocument {
					{ "opid", o.Id }, { "active", true }, { "secs_running", (int)(now - o.Start).TotalSeconds }, { "microsecs_running", (long)((now - o.Start).TotalMilliseconds * 1000) },
					{ "op", o.Name }, { "ns", o.Ns }, { "query", o.Query ?? new BsonDocument() }, { "client", o.Client }, { "desc", "conn" + o.Conn },
					{ "connectionId", o.Conn }, { "waitingForLock", false }, { "numYields", 0 }, { "killPending", o.Killed } })));
		}
		BsonDocument KillOp(int id)
		{
			lock (_opsLock) foreach (var o in _ops) if (o.Id == id) o.Killed = true;
			return new BsonDocument("info", "attempting to kill op");
		}

		static void CheckName(string db, string coll)
		{
			if (db.Length == 0 || db.IndexOfAny(new[] { '/', '\\', '.', ' ', '"', '$', '\0' }) >= 0) throw new CmdError("Invalid ns [" + db + "." + coll + "]", 73);
			if (coll.Length == 0 || coll.Contains('$') || coll.Contains('\0') || coll.StartsWith(".") || coll.EndsWith(".")) throw new CmdError("Invalid ns [" + db + "." + coll + "]", 73);
		}
		// Callers hold _lock.
		Coll GetColl(string db, string coll, bool create)
		{
			if (_dbs.TryGetValue(db, out var d) && d.Colls.TryGetValue(coll, out var c)) return c;
			if (!create) return null;
			CheckName(db, coll);
			if (coll == "system.indexes") throw new CmdError("cannot write to system.indexes directly", 2);
			if (d == null) _dbs[db] = d = new Db();
			d.Colls[coll] = c = new Coll();
			c.Idx.Add(new BsonDocument { { "v", 1 }, { "key", new BsonDocument("_id", 1) }, { "name", "_id_" }, { "ns", db + "." + coll } });
			return c;
		}
		List<BsonDocument> Snapshot(string db, string coll)
		{
			lock (_lock)
			{
				if (coll == "system.indexes") return _dbs.TryGetValue(db, out var d) ? d.Colls.SelectMany(c => c.Value.Idx).ToList() : new List<BsonDocument>();
				return GetColl(db, coll, false)?.Docs.ToList() ?? new List<BsonDocument>();
			}
		}
		internal List<string> CollectionNames(string db)
		{
			lock (_lock)
			{
				if (!_dbs.TryGetValue(db, out var d)) return new List<string>();
				var n = d.Colls.Keys.ToList(); if (n.Count > 0) n.Add("system.indexes");
				n.Sort(StringComparer.Ordinal); return n;
			}
		}
		internal List<BsonDocument> Indexes(string db, string coll)
		{
			lock (_lock) return GetColl(db, coll, false)?.Idx.Select(i => (BsonDocument)i.DeepClone()).ToList() ?? new List<BsonDocument>();
		}

		// $where runs the document through JavaScript with this = the document.
		static Func<BsonDocument, string, bool> Where(Op op)
		{
			Js js = null; string last = null;
			return (d, code) =>
			{
				if (js == null) js = new Js(op);
				if (code != last)
				{
					var t = code.Trim().TrimEnd(';');
					js.Run("var __w=" + (t.StartsWith("function") ? "(" + t + ")" : Regex.IsMatch(t, @"\breturn\b") ? "function(){" + t + "}" : "function(){return (" + t + ");}") + ";");
					last = code;
				}
				return Js.Truthy(js.Run("var obj=" + Js.Lit(d) + ";__w.call(obj)"));
			};
		}
		List<BsonDocument> Filter(Op op, IEnumerable<BsonDocument> docs, BsonDocument q, int stopAfter = 0)
		{
			var w = Where(op); var r = new List<BsonDocument>(); long n = 0;
			foreach (var d in docs)
			{
				Check(op); n++;
				if (Bson.Match(d, q, w)) { r.Add(d); if (stopAfter > 0 && r.Count >= stopAfter) break; }
			}
			Add(ref _scanned, n);
			return r;
		}
		List<BsonDocument> Select(Op op, string db, string coll, BsonDocument q, BsonDocument sort, int skip, int limit)
		{
			limit = Math.Abs(limit);
			bool sorted = sort != null && sort.ElementCount > 0;
			var m = Filter(op, Snapshot(db, coll), q, sorted || limit == 0 ? 0 : skip + limit);
			if (sorted) m = Bson.Sort(m, sort);
			IEnumerable<BsonDocument> r = m.Skip(Math.Max(0, skip));
			return (limit > 0 ? r.Take(limit) : r).ToList();
		}
		static Exception QueryError(Exception e) => e is System.Reflection.TargetInvocationException t && t.InnerException != null ? QueryError(t.InnerException) : new MongoQueryException(e is CmdError ? e.Message : Js.Error(e));

		internal List<BsonDocument> Find(MongoServer c, string db, string coll, BsonDocument q, BsonDocument fields, BsonDocument sort, int skip, int limit)
		{
			var op = Begin(c, "query", db + "." + coll, q);
			List<BsonDocument> r = null;
			try
			{
				r = Select(op, db, coll, q, sort, skip, limit).Select(d => { var p = Bson.Project(d, fields); return ReferenceEquals(p, d) ? (BsonDocument)d.DeepClone() : p; }).ToList();
				Add(ref _docsReturned, r.Count);
				return r;
			}
			catch (Exception e) when (!(e is MongoException)) { Add(ref _userAsserts); throw QueryError(e); }
			finally { End(op, r?.Sum(d => (long)Bson.Size(d)) ?? 0, new BsonDocument { { "ntoskip", skip }, { "ntoreturn", limit }, { "nreturned", r?.Count ?? 0 } }); }
		}

		internal BsonDocument Explain(MongoServer c, string db, string coll, BsonDocument q, BsonDocument sort, int skip, int limit)
		{
			var op = Begin(c, "query", db + "." + coll, new BsonDocument { { "query", q }, { "$explain", true } });
			var sw = Stopwatch.StartNew();
			try
			{
				var all = Snapshot(db, coll);
				BsonDocument idx;
				lock (_lock) idx = GetColl(db, coll, false)?.Idx.FirstOrDefault(i => q.Contains(i["key"].AsBsonDocument.GetElement(0).Name));
				var scanned = all; string cursor = "BasicCursor"; var bounds = new BsonDocument();
				if (idx != null)
				{
					var f = idx["key"].AsBsonDocument.GetElement(0).Name;
					cursor = "BtreeCursor " + idx["name"].AsString;
					scanned = Filter(op, all, new BsonDocument(f, q[f]));
					var cv = q[f]; BsonValue lo = BsonMinKey.Value, hi = BsonMaxKey.Value;
					if (Bson.IsOps(cv)) foreach (var e in cv.AsBsonDocument) { if (e.Name == "$gt" || e.Name == "$gte") lo = e.Value; else if (e.Name == "$lt" || e.Name == "$lte") hi = e.Value; else if (e.Name == "$eq") lo = hi = e.Value; }
					else lo = hi = cv;
					bounds[f] = new BsonArray { new BsonArray { lo, hi } };
				}
				var res = Select(op, db, coll, q, sort, skip, limit);
				bool sorted = sort != null && sort.ElementCount > 0;
				bool scanAndOrder = sorted && !(idx != null && sort.GetElement(0).Name == idx["key"].AsBsonDocument.GetElement(0).Name);
				var r = new BsonDocument { { "cursor", cursor }, { "isMultiKey", false }, { "n", res.Count }, { "nscannedObjects", scanned.Count }, { "nscanned", scanned.Count },
					{ "nscannedObjectsAllPlans", scanned.Count }, { "nscannedAllPlans", scanned.Count }, { "scanAndOrder", scanAndOrder }, { "indexOnly", false }, { "nYields", 0 }, { "nChunkSkips", 0 },
					{ "millis", (int)sw.ElapsedMilliseconds }, { "indexBounds", bounds } };
				r.AddRange(new BsonDocument { { "server", _key }, { "filterSet", false } });
				return r;
			}
			catch (Exception e) when (!(e is MongoException)) { Add(ref _userAsserts); throw QueryError(e); }
			finally { End(op, 200); }
		}

		// Writes: each answers a getLastError document and leaves it on the connection.
		BsonDocument Write(MongoServer c, string name, string db, string coll, BsonDocument q, Func<Op, BsonDocument> body)
		{
			var op = Begin(c, name, db + "." + coll, q);
			BsonDocument r;
			try { r = body(op); r.Add("err", BsonNull.Value); }
			catch (Exception e) when (!(e is MongoException))
			{
				Add(ref _userAsserts);
				r = new BsonDocument { { "n", 0 }, { "err", e is CmdError ? e.Message : Js.Error(e) }, { "code", e is CmdError ce ? ce.Code : 16722 } };
			}
			r.Add("connectionId", c.ConnId); r.Add("ok", 1.0);
			c.LastError = r;
			End(op, 100, new BsonDocument("nMatched", r.GetValue("n", 0)));
			return (BsonDocument)r.DeepClone();
		}
		static void CheckKeys(BsonDocument d, bool top)
		{
			foreach (var e in d)
			{
				if (e.Name.StartsWith("$") || e.Name.Contains('.')) throw new CmdError("Document can't have $ or . in field names: " + e.Name, 2);
				if (e.Value is BsonDocument sd) CheckKeys(sd, false);
				else if (e.Value is BsonArray a) foreach (var x in a.OfType<BsonDocument>()) CheckKeys(x, false);
			}
			if (top && d.GetValue("_id", null) is BsonArray) throw new CmdError("can't use an array for _id", 2);
		}
		static BsonValue IndexKey(BsonDocument d, BsonDocument key) => new BsonArray(key.Names.Select(n => Bson.Get(d, n) ?? BsonNull.Value));
		static void CheckUnique(string ns, Coll c, BsonDocument d, BsonDocument except)
		{
			foreach (var i in c.Idx)
			{
				if (i["name"].AsString == "_id_")
				{
					if (c.Ids.TryGetValue(d["_id"], out var o) && !ReferenceEquals(o, except)) throw new CmdError("E11000 duplicate key error index: " + ns + ".$_id_  dup key: { : " + d["_id"].ToJson() + " }", 11000);
					continue;
				}
				if (!i.GetValue("unique", false).ToBoolean()) continue;
				var key = i["key"].AsBsonDocument; var k = IndexKey(d, key);
				if (i.GetValue("sparse", false).ToBoolean() && k.AsBsonArray.All(v => v.IsBsonNull)) continue;
				if (c.Docs.Any(o => !ReferenceEquals(o, except) && Bson.Eq(IndexKey(o, key), k)))
					throw new CmdError("E11000 duplicate key error index: " + ns + ".$" + i["name"] + "  dup key: { : " + string.Join(", : ", k.AsBsonArray.Select(v => v.ToJson())) + " }", 11000);
			}
		}
		void Store(string db, string coll, Coll c, BsonDocument d, BsonDocument replacing)
		{
			CheckKeys(d, true); CheckUnique(db + "." + coll, c, d, replacing);
			c.Put(d, replacing);
		}

		internal BsonDocument Insert(MongoServer c, string db, string coll, List<BsonDocument> docs)
			=> Write(c, "insert", db, coll, new BsonDocument("documents", docs.Count), op =>
			{
				lock (_lock)
				{
					var cl = GetColl(db, coll, true);
					foreach (var d in docs)
					{
						var s = (BsonDocument)d.DeepClone();
						if (!s.Contains("_id")) s.InsertAt(0, new BsonElement("_id", ObjectId.GenerateNewId()));
						Store(db, coll, cl, s, null);
						Add(ref _insert); Add(ref _docsInserted);
					}
				}
				return new BsonDocument("n", 0);
			});

		internal BsonDocument Update(MongoServer c, string db, string coll, BsonDocument q, BsonDocument u, bool upsert, bool multi)
			=> Write(c, "update", db, coll, new BsonDocument { { "q", q }, { "u", u }, { "upsert", upsert }, { "multi", multi } }, op =>
			{
				lock (_lock)
				{
					var cl = GetColl(db, coll, false);
					var hits = cl == null ? new List<BsonDocument>() : Filter(op, cl.Docs.ToList(), q, multi ? 0 : 1);
					if (!multi && hits.Count > 1) hits.RemoveRange(1, hits.Count - 1);
					if (multi && !Updater.IsOperators(u)) throw new CmdError("multi update only works with $ operators", 10158);
					foreach (var h in hits) { Store(db, coll, cl, Updater.Apply(h, u, false), h); Add(ref _docsUpdated); }
					if (hits.Count > 0 || !upsert) return new BsonDocument { { "updatedExisting", hits.Count > 0 }, { "n", hits.Count } };
					var seed = Updater.Seed(q);
					var nd = Updater.IsOperators(u) ? Updater.Apply(seed, u, true) : Updater.Apply(new BsonDocument(), u, true);
					if (!nd.Contains("_id")) nd.InsertAt(0, new BsonElement("_id", seed.GetValue("_id", null) ?? ObjectId.GenerateNewId()));
					else if (nd.IndexOfName("_id") != 0) { var id = nd["_id"]; nd.Remove("_id"); nd.InsertAt(0, new BsonElement("_id", id)); }
					Store(db, coll, GetColl(db, coll, true), nd, null);
					Add(ref _docsInserted);
					return new BsonDocument { { "updatedExisting", false }, { "upserted", nd["_id"] }, { "n", 1 } };
				}
			});

		internal BsonDocument Remove(MongoServer c, string db, string coll, BsonDocument q, bool justOne)
			=> Write(c, "remove", db, coll, q, op =>
			{
				lock (_lock)
				{
					var cl = GetColl(db, coll, false);
					if (cl == null) return new BsonDocument("n", 0);
					var hits = Filter(op, cl.Docs.ToList(), q, justOne ? 1 : 0);
					cl.Remove(hits);
					Add(ref _docsDeleted, hits.Count);
					return new BsonDocument("n", hits.Count);
				}
			});
	}
}
