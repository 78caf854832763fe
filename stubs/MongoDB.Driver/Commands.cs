// In-memory MongoDB stand-in: database commands, each answered from the stored data.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using MongoDB.Bson;

namespace MongoDB.Driver
{
	internal sealed partial class MemServer
	{
		internal BsonDocument Command(MongoServer c, string db, BsonDocument cmd)
		{
			var op = Begin(c, "command", db + ".$cmd", cmd);
			BsonDocument r;
			try
			{
				if (cmd.ElementCount == 0) throw new CmdError("no such cmd: ", 59);
				r = Run(c, op, db, cmd.GetElement(0).Name, cmd.GetElement(0).Value, cmd);
				r.Remove("ok"); r.Add("ok", 1.0);
			}
			catch (Exception e) when (!(e is MongoException))
			{
				Add(ref _userAsserts);
				r = new BsonDocument { { "errmsg", e is CmdError ? e.Message : Js.Error(e) }, { "code", e is CmdError ce ? ce.Code : 16722 }, { "ok", 0.0 } };
			}
			End(op, Bson.Size(r));
			return r;
		}

		static string Str(BsonValue v, string what) => v != null && v.IsString ? v.AsString : throw new CmdError(what + " must be a string", 2);
		static BsonDocument DocOf(BsonDocument cmd, string name) => cmd.GetValue(name, BsonNull.Value) is BsonDocument d ? d : new BsonDocument();
		static int Pow2(int n) { int p = 32; while (p < n) p <<= 1; return p; }
		static long RoundUp(long n, long unit) => (n + unit - 1) / unit * unit;

		BsonDocument CollStats(string db, string name, Coll c)
		{
			var sizes = c.Docs.Select(Bson.Size).ToList();
			long size = sizes.Sum(x => (long)x), storage = Math.Max(8192, RoundUp(sizes.Sum(x => (long)Pow2(x + 16)), 4096));
			var idx = new BsonDocument();
			foreach (var i in c.Idx) idx[i["name"].AsString] = IndexSize(c, i);
			return new BsonDocument { { "ns", db + "." + name }, { "count", c.Docs.Count }, { "size", size }, { "avgObjSize", c.Docs.Count == 0 ? 0.0 : (double)size / c.Docs.Count },
				{ "storageSize", storage }, { "numExtents", (int)(1 + storage / (1 << 20)) }, { "nindexes", c.Idx.Count }, { "lastExtentSize", storage }, { "paddingFactor", 1.0 },
				{ "systemFlags", 1 }, { "userFlags", 1 }, { "totalIndexSize", idx.Sum(e => e.Value.ToInt64()) }, { "indexSizes", idx } };
		}
		static long IndexSize(Coll c, BsonDocument i)
		{
			long bytes = c.Docs.Sum(d => (long)Bson.Size(new BsonDocument("", IndexKey(d, i["key"].AsBsonDocument))) + 18);
			return 8176 * (1 + bytes / 8176);
		}
		BsonDocument DbStats(string db)
		{
			_dbs.TryGetValue(db, out var d);
			var colls = d?.Colls ?? new Dictionary<string, Coll>();
			var st = colls.Select(x => CollStats(db, x.Key, x.Value)).ToList();
			long data = st.Sum(x => x["size"].ToInt64()), storage = st.Sum(x => x["storageSize"].ToInt64()), objs = st.Sum(x => x["count"].ToInt64());
			int nIdx = colls.Sum(x => x.Value.Idx.Count);
			return new BsonDocument { { "db", db }, { "ns", db }, { "collections", colls.Count == 0 ? 0 : colls.Count + 1 }, { "objects", objs + nIdx },
				{ "avgObjSize", objs == 0 ? 0.0 : (double)data / objs }, { "dataSize", data }, { "storageSize", storage }, { "numExtents", st.Sum(x => x["numExtents"].ToInt32()) },
				{ "indexes", nIdx }, { "indexSize", st.Sum(x => x["totalIndexSize"].ToInt64()) }, { "fileSize", d == null ? 0L : 67108864L * (1 + storage / 67108864L) }, { "nsSizeMB", d == null ? 0 : 16 } };
		}

		BsonDocument ServerStatus()
		{
			var now = DateTime.UtcNow; var up = now - _started;
			var p = Process.GetCurrentProcess();
			return new BsonDocument {
				{ "host", _key }, { "version", Version }, { "process", "mongod" }, { "pid", (long)p.Id }, { "uptime", Math.Floor(up.TotalSeconds) }, { "uptimeMillis", (long)up.TotalMilliseconds },
				{ "uptimeEstimate", (long)up.TotalSeconds }, { "localTime", now },
				{ "asserts", new BsonDocument { { "regular", 0 }, { "warning", 0 }, { "msg", 0 }, { "user", (int)Interlocked.Read(ref _userAsserts) }, { "rollovers", 0 } } },
				{ "connections", new BsonDocument { { "current", _conns }, { "available", 51200 - _conns }, { "totalCreated", (long)_connsTotal } } },
				{ "mem", new BsonDocument { { "bits", IntPtr.Size * 8 }, { "resident", (int)(p.WorkingSet64 >> 20) }, { "virtual", (int)(p.VirtualMemorySize64 >> 20) }, { "supported", true }, { "mapped", (int)(GC.GetTotalMemory(false) >> 20) } } },
				{ "network", new BsonDocument { { "bytesIn", Interlocked.Read(ref _bytesIn) }, { "bytesOut", Interlocked.Read(ref _bytesOut) }, { "numRequests", Interlocked.Read(ref _requests) } } },
				{ "opcounters", new BsonDocument { { "insert", Interlocked.Read(ref _insert) }, { "query", Interlocked.Read(ref _query) }, { "update", Interlocked.Read(ref _update) },
					{ "delete", Interlocked.Read(ref _delete) }, { "getmore", 0L }, { "command", Interlocked.Read(ref _command) } } },
				{ "metrics", new BsonDocument {
					{ "document", new BsonDocument { { "deleted", Interlocked.Read(ref _docsDeleted) }, { "inserted", Interlocked.Read(ref _docsInserted) }, { "returned", Interlocked.Read(ref _docsReturned) }, { "updated", Interlocked.Read(ref _docsUpdated) } } },
					{ "queryExecutor", new BsonDocument("scanned", Interlocked.Read(ref _scanned)) } } } };
		}

		BsonDocument Run(MongoServer c, Op op, string db, string name, BsonValue arg, BsonDocument cmd)
		{
			switch (name.ToLowerInvariant())
			{
				case "ismaster":
					return new BsonDocument { { "ismaster", true }, { "maxBsonObjectSize", 16777216 }, { "maxMessageSizeBytes", 48000000 }, { "maxWriteBatchSize", 1000 },
						{ "localTime", DateTime.UtcNow }, { "maxWireVersion", 2 }, { "minWireVersion", 0 } };
				case "serverstatus": return ServerStatus();
				case "currentop": return CurrentOp(op);
				case "killop": return KillOp(cmd.GetValue("op", -1).ToInt32());
				case "getlasterror": return (BsonDocument)c.LastError.DeepClone();
				case "listdatabases":
					lock (_lock)
					{
						var list = _dbs.Keys.OrderBy(n => n, StringComparer.Ordinal).Select(n => { var s = DbStats(n); return new BsonDocument { { "name", n }, { "sizeOnDisk", s["fileSize"].ToDouble() + (s["collections"].ToInt32() > 0 ? 16777216.0 : 1.0) }, { "empty", s["objects"].ToInt64() == 0 } }; }).ToList();
						return new BsonDocument { { "databases", new BsonArray(list) }, { "totalSize", list.Sum(x => x["sizeOnDisk"].ToDouble()) } };
					}
				case "dbstats": lock (_lock) return DbStats(db);
				case "collstats":
					lock (_lock)
					{
						var n = Str(arg, "collstats");
						var cl = n == "system.indexes" && _dbs.ContainsKey(db) ? new Coll { Docs = Snapshot(db, n) } : GetColl(db, n, false) ?? throw new CmdError("ns not found", 26);
						return CollStats(db, arg.AsString, cl);
					}
				case "profile":
					{
						int level = arg.ToInt32();
						if (level < -1 || level > 2) throw new CmdError("profile level must be -1, 0, 1 or 2", 2);
						lock (_lock)
						{
							_dbs.TryGetValue(db, out var d);
							var r = new BsonDocument { { "was", d?.Profile ?? 0 }, { "slowms", _slowms } };
							if (cmd.Contains("slowms")) _slowms = cmd["slowms"].ToInt32();
							if (level >= 0)
							{
								if (level > 0) GetColl(db, "system.profile", true).Options = new BsonDocument { { "capped", true }, { "size", 1048576 } };
								if (_dbs.TryGetValue(db, out d)) d.Profile = level;
							}
							return r;
						}
					}
				case "count":
					{
						var q = DocOf(cmd, "query");
						int skip = cmd.GetValue("skip", 0).ToInt32(), limit = cmd.GetValue("limit", 0).ToInt32();
						return new BsonDocument("n", (double)Select(op, db, Str(arg, "count"), q, null, skip, limit).Count);
					}
				case "create":
					lock (_lock)
					{
						if (GetColl(db, Str(arg, "create"), false) != null) throw new CmdError("collection already exists", 48);
						var o = (BsonDocument)cmd.DeepClone(); o.Remove(name);
						GetColl(db, arg.AsString, true).Options = o;
						return new BsonDocument();
					}
				case "drop":
					lock (_lock)
					{
						var cl = GetColl(db, Str(arg, "drop"), false) ?? throw new CmdError("ns not found", 26);
						_dbs[db].Colls.Remove(arg.AsString);
						return new BsonDocument { { "ns", db + "." + arg.AsString }, { "nIndexesWas", cl.Idx.Count } };
					}
				case "dropdatabase":
					lock (_lock) { _dbs.Remove(db); return new BsonDocument("dropped", db); }
				case "createindexes":
					lock (_lock)
					{
						bool created = GetColl(db, Str(arg, "createIndexes"), false) == null;
						var cl = GetColl(db, arg.AsString, true); int before = cl.Idx.Count;
						foreach (var spec in cmd.GetValue("indexes", new BsonArray()).AsBsonArray.Select(v => v.AsBsonDocument))
						{
							var key = spec.GetValue("key", null) as BsonDocument;
							if (key == null || key.ElementCount == 0) throw new CmdError("index key must be a non-empty document", 67);
							var i = new BsonDocument { { "v", 1 }, { "key", key }, { "name", spec.GetValue("name", "").ToString() is var nm && nm.Length > 0 ? nm : string.Join("_", key.Select(e => e.Name + "_" + e.Value)) }, { "ns", db + "." + arg.AsString } };
							foreach (var o in spec) if (!i.Contains(o.Name)) i[o.Name] = o.Value;
							var same = cl.Idx.FirstOrDefault(x => x["name"] == i["name"]);
							if (same != null) { if (!Bson.Eq(same["key"], key)) throw new CmdError("Index with name: " + i["name"] + " already exists with different options", 85); continue; }
							if (i.GetValue("unique", false).ToBoolean() && !i.GetValue("dropDups", false).ToBoolean())
							{
								var seen = new HashSet<BsonValue>(Bson.Comparer.I);
								foreach (var d in cl.Docs) { var k = IndexKey(d, key); if (!seen.Add(k) && !(i.GetValue("sparse", false).ToBoolean() && k.AsBsonArray.All(x => x.IsBsonNull))) throw new CmdError("E11000 duplicate key error index: " + db + "." + arg.AsString + ".$" + i["name"] + "  dup key: { : " + k[0].ToJson() + " }", 11000); }
							}
							cl.Idx.Add(i);
						}
						return new BsonDocument { { "createdCollectionAutomatically", created }, { "numIndexesBefore", before }, { "numIndexesAfter", cl.Idx.Count } };
					}
				case "dropindexes": case "deleteindexes":
					lock (_lock)
					{
						var cl = GetColl(db, Str(arg, name), false) ?? throw new CmdError("ns not found", 26);
						var which = cmd.GetValue("index", BsonNull.Value); int was = cl.Idx.Count;
						if (which == "*") { cl.Idx.RemoveAll(i => i["name"] != "_id_"); return new BsonDocument { { "nIndexesWas", was }, { "msg", "non-_id indexes dropped for collection" } }; }
						var hit = cl.Idx.FirstOrDefault(i => which.IsString ? i["name"] == which : Bson.Eq(i["key"], which)) ?? throw new CmdError("index not found with name [" + which + "]", 27);
						if (hit["name"] == "_id_") throw new CmdError("cannot drop _id index", 72);
						cl.Idx.Remove(hit);
						return new BsonDocument("nIndexesWas", was);
					}
				case "compact":
					lock (_lock) return GetColl(db, Str(arg, name), false) != null ? new BsonDocument() : throw new CmdError("ns does not exist", 26);
				case "aggregate":
					{
						var pipe = cmd.GetValue("pipeline", null) as BsonArray ?? throw new CmdError("exception: pipeline must be an array", 15978);
						var res = Aggregation.Run(Snapshot(db, Str(arg, name)), pipe);
						return new BsonDocument("result", new BsonArray(res.Select(d => d.DeepClone())));
					}
				case "mapreduce": return MapReduce(op, db, Str(arg, name), cmd);
				case "group": return Group(op, db, arg as BsonDocument ?? throw new CmdError("group must be a document", 2));
				case "$eval": case "eval": return Eval(c, op, db, arg, cmd.GetValue("args", new BsonArray()) as BsonArray ?? new BsonArray());
				default: throw new CmdError("no such cmd: " + name, 59);
			}
		}
	}
}
