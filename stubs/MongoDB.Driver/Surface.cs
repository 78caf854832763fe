// Replacement for the legacy MongoDB C# driver 1.x surface the program calls; answered by the in-memory server (MemServer).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson;

namespace MongoDB.Driver
{
	public interface IMongoQuery { }
	public interface IMongoCommand { }
	public interface IMongoUpdate { }
	public interface IMongoFields { }
	public interface IMongoSortBy { }
	public interface IMongoGroupBy { }
	public interface IMongoIndexKeys { }
	public interface IMongoIndexOptions { }
	public interface IMongoCollectionOptions { }
	public interface IMongoMapReduceOptions { }

	public class QueryDocument : BsonDocument, IMongoQuery
	{
		static QueryDocument() => Wrap.Init();
		public QueryDocument() { }
		public QueryDocument(string name, BsonValue value) : base(name, value) { }
		public QueryDocument(BsonDocument d) : base(d ?? new BsonDocument()) { }
	}
	public class CommandDocument : BsonDocument, IMongoCommand
	{
		static CommandDocument() => Wrap.Init();
		public CommandDocument() { }
		public CommandDocument(string name, BsonValue value) : base(name, value) { }
		public CommandDocument(BsonDocument d) : base(d ?? new BsonDocument()) { }
	}
	public class UpdateDocument : BsonDocument, IMongoUpdate
	{
		static UpdateDocument() => Wrap.Init();
		public UpdateDocument() { }
		public UpdateDocument(string name, BsonValue value) : base(name, value) { }
		public UpdateDocument(BsonDocument d) : base(d ?? new BsonDocument()) { }
	}
	public class FieldsDocument : BsonDocument, IMongoFields
	{
		static FieldsDocument() => Wrap.Init();
		public FieldsDocument() { }
		public FieldsDocument(string name, BsonValue value) : base(name, value) { }
		public FieldsDocument(BsonDocument d) : base(d ?? new BsonDocument()) { }
	}
	public class SortByDocument : BsonDocument, IMongoSortBy
	{
		static SortByDocument() => Wrap.Init();
		public SortByDocument() { }
		public SortByDocument(string name, BsonValue value) : base(name, value) { }
		public SortByDocument(BsonDocument d) : base(d ?? new BsonDocument()) { }
	}
	public class GroupByDocument : BsonDocument, IMongoGroupBy
	{
		static GroupByDocument() => Wrap.Init();
		public GroupByDocument() { }
		public GroupByDocument(string name, BsonValue value) : base(name, value) { }
		public GroupByDocument(BsonDocument d) : base(d ?? new BsonDocument()) { }
	}
	public class IndexKeysDocument : BsonDocument, IMongoIndexKeys
	{
		static IndexKeysDocument() => Wrap.Init();
		public IndexKeysDocument() { }
		public IndexKeysDocument(string name, BsonValue value) : base(name, value) { }
		public IndexKeysDocument(BsonDocument d) : base(d ?? new BsonDocument()) { }
	}
	public class IndexOptionsDocument : BsonDocument, IMongoIndexOptions
	{
		static IndexOptionsDocument() => Wrap.Init();
		public IndexOptionsDocument() { }
		public IndexOptionsDocument(string name, BsonValue value) : base(name, value) { }
		public IndexOptionsDocument(BsonDocument d) : base(d ?? new BsonDocument()) { }
	}
	public class CollectionOptionsDocument : BsonDocument, IMongoCollectionOptions
	{
		static CollectionOptionsDocument() => Wrap.Init();
		public CollectionOptionsDocument() { }
		public CollectionOptionsDocument(string name, BsonValue value) : base(name, value) { }
		public CollectionOptionsDocument(BsonDocument d) : base(d ?? new BsonDocument()) { }
	}

	// Lets ToJson / ToBson of the wrapper documents write them as plain documents.
	internal sealed class Wrap : MongoDB.Bson.Serialization.IBsonSerializationProvider
	{
		static bool _done;
		sealed class Ser<T> : MongoDB.Bson.Serialization.Serializers.SerializerBase<T> where T : BsonDocument, new()
		{
			public override void Serialize(MongoDB.Bson.Serialization.BsonSerializationContext c, MongoDB.Bson.Serialization.BsonSerializationArgs a, T v)
				=> MongoDB.Bson.Serialization.Serializers.BsonDocumentSerializer.Instance.Serialize(c, a, new BsonDocument(v));
			public override T Deserialize(MongoDB.Bson.Serialization.BsonDeserializationContext c, MongoDB.Bson.Serialization.BsonDeserializationArgs a)
			{ var t = new T(); t.AddRange(MongoDB.Bson.Serialization.Serializers.BsonDocumentSerializer.Instance.Deserialize(c, a)); return t; }
		}
		public MongoDB.Bson.Serialization.IBsonSerializer GetSerializer(Type t)
			=> t.Namespace == "MongoDB.Driver" && t.IsSubclassOf(typeof(BsonDocument)) ? (MongoDB.Bson.Serialization.IBsonSerializer)Activator.CreateInstance(typeof(Ser<>).MakeGenericType(t)) : null;
		internal static void Init()
		{
			lock (typeof(Wrap)) { if (!_done) MongoDB.Bson.Serialization.BsonSerializer.RegisterSerializationProvider(new Wrap()); _done = true; }
		}
	}

	[Flags] public enum UpdateFlags { None = 0, Upsert = 1, Multi = 2 }
	[Flags] public enum RemoveFlags { None = 0, Single = 1 }
	public enum ReadPreferenceMode { Primary, PrimaryPreferred, Secondary, SecondaryPreferred, Nearest }
	public enum MongoServerState { Disconnected, Connecting, Connected, Disconnecting }

	public class SafeMode
	{
		public SafeMode(bool enabled) { Enabled = enabled; }
		public bool Enabled { get; }
		public static readonly SafeMode True = new SafeMode(true), False = new SafeMode(false);
	}
	public class WriteConcern
	{
		public WriteConcern(bool enabled) { Enabled = enabled; }
		public bool Enabled { get; }
		public static readonly WriteConcern Acknowledged = new WriteConcern(true), Unacknowledged = new WriteConcern(false);
	}
	public class ReadPreference
	{
		public ReadPreference(ReadPreferenceMode mode) { ReadPreferenceMode = mode; }
		public ReadPreferenceMode ReadPreferenceMode { get; }
		public static readonly ReadPreference Primary = new ReadPreference(ReadPreferenceMode.Primary);
	}

	public class MongoServerAddress
	{
		public MongoServerAddress(string host) : this(host, 27017) { }
		public MongoServerAddress(string host, int port) { Host = host; Port = port; }
		public string Host { get; }
		public int Port { get; }
		public override string ToString() => Host + ":" + Port;
	}
	public class MongoCredential
	{
		MongoCredential(string source, string user, string pwd) { Source = source; Username = user; Password = pwd; }
		public string Source { get; }
		public string Username { get; }
		public string Password { get; }
		public static MongoCredential CreateCredential(string db, string user, string pwd) => new MongoCredential(db, user, pwd);
		public static MongoCredential CreateMongoCRCredential(string db, string user, string pwd) => new MongoCredential(db, user, pwd);
	}
	public class MongoServerSettings
	{
		public MongoServerAddress Server { get { return Servers.FirstOrDefault(); } set { Servers = new[] { value }; } }
		public IEnumerable<MongoServerAddress> Servers { get; set; } = new[] { new MongoServerAddress("localhost") };
		public IEnumerable<MongoCredential> Credentials { get; set; } = new MongoCredential[0];
		public TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(30);
		public TimeSpan SocketTimeout { get; set; }
		public TimeSpan MaxConnectionIdleTime { get; set; }
		public TimeSpan MaxConnectionLifeTime { get; set; }
		public string ReplicaSetName { get; set; }
		public ReadPreference ReadPreference { get; set; } = ReadPreference.Primary;
	}
	public class MongoClientSettings : MongoServerSettings { }

	public class MongoClient
	{
		readonly MongoServerSettings _s;
		public MongoClient(MongoClientSettings settings) { _s = settings; }
		public MongoClient(string connectionString) { _s = MongoServer.Parse(connectionString); }
		public MongoServer GetServer() => new MongoServer(_s);
	}

	public class MongoServer
	{
		internal readonly MemServer Mem;
		internal BsonDocument LastError = new BsonDocument { { "n", 0 }, { "err", BsonNull.Value }, { "ok", 1.0 } };
		internal string Client;
		internal int ConnId;
		public MongoServer(MongoServerSettings settings)
		{
			Settings = settings;
			Mem = MemServer.Get(settings.Servers.First().ToString());
		}
		public static MongoServer Create(MongoServerSettings settings) => new MongoServer(settings);
		public static MongoServer Create(string connectionString) => new MongoServer(Parse(connectionString));
		internal static MongoServerSettings Parse(string cs)
		{
			var s = new MongoServerSettings();
			if (cs.StartsWith("mongodb://")) cs = cs.Substring(10);
			int q = cs.IndexOf('?'); if (q >= 0) cs = cs.Substring(0, q);
			int sl = cs.IndexOf('/'); string db = "admin";
			if (sl >= 0) { if (sl + 1 < cs.Length) db = cs.Substring(sl + 1); cs = cs.Substring(0, sl); }
			int at = cs.LastIndexOf('@');
			if (at >= 0)
			{
				var up = cs.Substring(0, at).Split(new[] { ':' }, 2);
				s.Credentials = new[] { MongoCredential.CreateCredential(db, Uri.UnescapeDataString(up[0]), up.Length > 1 ? Uri.UnescapeDataString(up[1]) : "") };
				cs = cs.Substring(at + 1);
			}
			s.Servers = cs.Split(',').Select(h => { var p = h.Split(':'); return p.Length > 1 ? new MongoServerAddress(p[0], int.Parse(p[1])) : new MongoServerAddress(p[0]); }).ToArray();
			return s;
		}
		public MongoServerSettings Settings { get; }
		public MongoServerState State { get; private set; }
		public void Connect() => Connect(Settings.ConnectTimeout);
		public void Connect(TimeSpan timeout)
		{
			if (State == MongoServerState.Connected) return;
			State = MongoServerState.Connecting;
			Mem.Connect(this);
			State = MongoServerState.Connected;
		}
		public void Disconnect()
		{
			if (State != MongoServerState.Connected) return;
			Mem.Disconnect(this);
			State = MongoServerState.Disconnected;
		}
		internal void Use() { if (State != MongoServerState.Connected) Connect(); }
		public MongoDatabase GetDatabase(string name) => new MongoDatabase(this, name);
		public MongoDatabase this[string name] => GetDatabase(name);
		public IEnumerable<string> GetDatabaseNames() => GetDatabase("admin").RunCommand("listDatabases").Response["databases"].AsBsonArray.Select(d => d["name"].AsString).OrderBy(n => n, StringComparer.Ordinal).ToList();
		public bool DatabaseExists(string name) => GetDatabaseNames().Contains(name);
		public CommandResult DropDatabase(string name) => GetDatabase(name).RunCommand("dropDatabase");
		public void Ping() => GetDatabase("admin").RunCommand("ping");
		public string Version => GetDatabase("admin").RunCommand("serverStatus").Response["version"].AsString;
	}

	public class MongoDatabase
	{
		internal MongoDatabase(MongoServer server, string name) { Server = server; Name = name; }
		public MongoServer Server { get; }
		public string Name { get; }
		public CommandResult RunCommand(string name) => RunCommand(new CommandDocument(name, 1));
		public CommandResult RunCommand(IMongoCommand command) => Run<CommandResult>((BsonDocument)command);
		internal T Run<T>(BsonDocument cmd) where T : CommandResult, new()
		{
			Server.Use();
			var r = new T { Command = cmd, Response = Server.Mem.Command(Server, Name, cmd) };
			if (!r.Ok) throw new MongoCommandException(r);
			return r;
		}
		public BsonDocument GetCurrentOp() { Server.Use(); return Server.Mem.CurrentOp(null); }
		public BsonValue Eval(string code, params object[] args) => Eval(new BsonJavaScript(code), args);
		public BsonValue Eval(BsonJavaScript code, params object[] args)
		{
			var a = new BsonArray(); foreach (var o in args) a.Add(BsonValue.Create(o));
			return Run<CommandResult>(new CommandDocument { { "$eval", code }, { "args", a } }).Response["retval"];
		}
		public GetLastErrorResult GetLastError() { Server.Use(); return new GetLastErrorResult { Response = (BsonDocument)Server.LastError.DeepClone() }; }
		public CommandResult CreateCollection(string name) => CreateCollection(name, null);
		public CommandResult CreateCollection(string name, IMongoCollectionOptions options)
		{
			var c = new CommandDocument("create", name); if (options != null) c.AddRange((BsonDocument)options);
			return RunCommand(c);
		}
		public CommandResult DropCollection(string name) => RunCommand(new CommandDocument("drop", name));
		public bool CollectionExists(string name) => GetCollectionNames().Contains(name);
		public IEnumerable<string> GetCollectionNames() { Server.Use(); return Server.Mem.CollectionNames(Name); }
		public MongoCollection<BsonDocument> GetCollection(string name) => new MongoCollection<BsonDocument>(this, name);
		public MongoCollection<BsonDocument> this[string name] => GetCollection(name);
		public MongoCollection<T> GetCollection<T>(string name) where T : BsonDocument => new MongoCollection<T>(this, name);
		public CommandResult GetStats() => RunCommand("dbstats");
		public CommandResult RenameCollection(string oldName, string newName) => RenameCollection(oldName, newName, false);
		public CommandResult RenameCollection(string oldName, string newName, bool dropTarget)
			=> Server.GetDatabase("admin").RunCommand(new CommandDocument { { "renameCollection", Name + "." + oldName }, { "to", Name + "." + newName }, { "dropTarget", dropTarget } });
		public void AddUser(MongoUser user)
		{
			var c = GetCollection("system.users");
			var d = c.FindOne(new QueryDocument("user", user.Username)) ?? new BsonDocument { { "_id", ObjectId.GenerateNewId() }, { "user", user.Username } };
			d["readOnly"] = user.IsReadOnly; d["pwd"] = user.PasswordHash;
			c.Save(d);
		}
		public MongoUser[] FindAllUsers() => GetCollection("system.users").FindAll().Select(MongoUser.From).ToArray();
		public MongoUser FindUser(string user) { var d = GetCollection("system.users").FindOne(new QueryDocument("user", user)); return d == null ? null : MongoUser.From(d); }
		public void RemoveUser(string user) => GetCollection("system.users").Remove(new QueryDocument("user", user));
		public override string ToString() => Name;
	}

	public class MongoUser
	{
		public MongoUser(string username, string password, bool readOnly) : this(username, Hash(username, password), readOnly, 0) { }
		MongoUser(string username, string hash, bool readOnly, int _) { Username = username; PasswordHash = hash; IsReadOnly = readOnly; }
		public string Username { get; }
		public string PasswordHash { get; }
		public bool IsReadOnly { get; }
		internal static string Hash(string user, string pwd)
		{
			using (var md5 = System.Security.Cryptography.MD5.Create())
				return BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(user + ":mongo:" + pwd))).Replace("-", "").ToLowerInvariant();
		}
		internal static MongoUser From(BsonDocument d) => new MongoUser(d.GetValue("user", "").ToString(), d.GetValue("pwd", "").ToString(), d.GetValue("readOnly", false).ToBoolean(), 0);
	}

	public abstract class MongoCollection
	{
		internal MongoCollection(MongoDatabase db, string name) { Database = db; Name = name; }
		public MongoDatabase Database { get; }
		public string Name { get; }
		public string FullName => Database.Name + "." + Name;
		internal MemServer Mem { get { Database.Server.Use(); return Database.Server.Mem; } }
		internal static BsonDocument Doc(object o) => o == null ? new BsonDocument() : (BsonDocument)o;
		CommandResult Cmd(BsonDocument c) => Database.RunCommand(new CommandDocument(c));

		public bool Exists() => Database.CollectionExists(Name);
		public long Count() => Count(null);
		public long Count(IMongoQuery query) => Cmd(new BsonDocument { { "count", Name }, { "query", Doc(query) } }).Response["n"].ToInt64();
		public CommandResult Drop() => Database.DropCollection(Name);
		public CommandResult GetStats() => Cmd(new BsonDocument("collstats", Name));
		public CommandResult Validate() => Cmd(new BsonDocument("validate", Name));
		public CommandResult CreateIndex(params string[] keyNames) => CreateIndex(new IndexKeysDocument(new BsonDocument(keyNames.Select(k => new BsonElement(k, 1)))), null);
		public CommandResult CreateIndex(IMongoIndexKeys keys) => CreateIndex(keys, null);
		public CommandResult CreateIndex(IMongoIndexKeys keys, IMongoIndexOptions options)
			=> Cmd(new BsonDocument { { "createIndexes", Name }, { "indexes", new BsonArray { new BsonDocument("key", Doc(keys)).AddRange(Doc(options)) } } });
		public CommandResult DropIndexByName(string name) => Cmd(new BsonDocument { { "dropIndexes", Name }, { "index", name } });
		public CommandResult DropAllIndexes() => DropIndexByName("*");
		public bool IndexExistsByName(string name) => GetIndexes().Any(i => i.Name == name);
		public List<IndexInfo> GetIndexes() => Mem.Indexes(Database.Name, Name).Select(d => new IndexInfo(d)).ToList();

		public WriteConcernResult Insert(BsonDocument doc) => InsertBatch(new[] { doc }, WriteConcern.Acknowledged);
		public WriteConcernResult Insert(BsonDocument doc, SafeMode safeMode) => InsertBatch(new[] { doc }, new WriteConcern(safeMode.Enabled));
		public WriteConcernResult Insert(BsonDocument doc, WriteConcern wc) => InsertBatch(new[] { doc }, wc);
		public WriteConcernResult InsertBatch(IEnumerable<BsonDocument> docs) => InsertBatch(docs, WriteConcern.Acknowledged);
		public WriteConcernResult InsertBatch(IEnumerable<BsonDocument> docs, SafeMode safeMode) => InsertBatch(docs, new WriteConcern(safeMode.Enabled));
		public WriteConcernResult InsertBatch(IEnumerable<BsonDocument> docs, WriteConcern wc)
		{
			var list = docs.ToList();
			foreach (var d in list) if (!d.Contains("_id")) d.InsertAt(0, new BsonElement("_id", ObjectId.GenerateNewId()));
			return Write(wc, Mem.Insert(Database.Server, Database.Name, Name, list));
		}
		public WriteConcernResult Save(BsonDocument doc) => Save(doc, WriteConcern.Acknowledged);
		public WriteConcernResult Save(BsonDocument doc, SafeMode safeMode) => Save(doc, new WriteConcern(safeMode.Enabled));
		public WriteConcernResult Save(BsonDocument doc, WriteConcern wc)
		{
			if (!doc.Contains("_id")) return Insert(doc, wc);
			return Update(new QueryDocument("_id", doc["_id"]), new UpdateDocument(doc), UpdateFlags.Upsert, wc);
		}
		public WriteConcernResult Update(IMongoQuery query, IMongoUpdate update) => Update(query, update, UpdateFlags.None, WriteConcern.Acknowledged);
		public WriteConcernResult Update(IMongoQuery query, IMongoUpdate update, UpdateFlags flags) => Update(query, update, flags, WriteConcern.Acknowledged);
		public WriteConcernResult Update(IMongoQuery query, IMongoUpdate update, SafeMode safeMode) => Update(query, update, UpdateFlags.None, safeMode);
		public WriteConcernResult Update(IMongoQuery query, IMongoUpdate update, WriteConcern wc) => Update(query, update, UpdateFlags.None, wc);
		public WriteConcernResult Update(IMongoQuery query, IMongoUpdate update, UpdateFlags flags, SafeMode safeMode) => Update(query, update, flags, new WriteConcern(safeMode.Enabled));
		public WriteConcernResult Update(IMongoQuery query, IMongoUpdate update, UpdateFlags flags, WriteConcern wc)
			=> Write(wc, Mem.Update(Database.Server, Database.Name, Name, Doc(query), Doc(update), (flags & UpdateFlags.Upsert) != 0, (flags & UpdateFlags.Multi) != 0));
		public WriteConcernResult Remove(IMongoQuery query) => Remove(query, RemoveFlags.None, WriteConcern.Acknowledged);
		public WriteConcernResult Remove(IMongoQuery query, SafeMode safeMode) => Remove(query, RemoveFlags.None, safeMode);
		public WriteConcernResult Remove(IMongoQuery query, WriteConcern wc) => Remove(query, RemoveFlags.None, wc);
		public WriteConcernResult Remove(IMongoQuery query, RemoveFlags flags) => Remove(query, flags, WriteConcern.Acknowledged);
		public WriteConcernResult Remove(IMongoQuery query, RemoveFlags flags, SafeMode safeMode) => Remove(query, flags, new WriteConcern(safeMode.Enabled));
		public WriteConcernResult Remove(IMongoQuery query, RemoveFlags flags, WriteConcern wc)
			=> Write(wc, Mem.Remove(Database.Server, Database.Name, Name, Doc(query), (flags & RemoveFlags.Single) != 0));
		public WriteConcernResult RemoveAll() => Remove(null);
		WriteConcernResult Write(WriteConcern wc, BsonDocument gle)
		{
			var r = new WriteConcernResult { Response = (BsonDocument)gle.DeepClone() };
			if (wc.Enabled && r.HasLastErrorMessage) throw new WriteConcernException(r.LastErrorMessage, r);
			return r;
		}

		public MapReduceResult MapReduce(BsonJavaScript map, BsonJavaScript reduce) => MapReduce(map, reduce, null);
		public MapReduceResult MapReduce(BsonJavaScript map, BsonJavaScript reduce, IMongoMapReduceOptions options)
		{
			var c = new BsonDocument { { "mapreduce", Name }, { "map", map }, { "reduce", reduce } };
			var o = options == null ? new BsonDocument("out", new BsonDocument("inline", 1)) : ((Builders.MapReduceOptionsBuilder)options).ToBsonDocument();
			c.AddRange(o);
			var r = Database.Run<MapReduceResult>(new CommandDocument(c)); r.Db = Database; return r;
		}
		public IEnumerable<BsonDocument> Group(IMongoQuery query, IMongoGroupBy keys, BsonDocument initial, BsonJavaScript reduce, BsonJavaScript finalize)
			=> Group(new BsonDocument("key", Doc(keys)), query, initial, reduce, finalize);
		public IEnumerable<BsonDocument> Group(IMongoQuery query, BsonJavaScript keyFunction, BsonDocument initial, BsonJavaScript reduce, BsonJavaScript finalize)
			=> Group(new BsonDocument("$keyf", keyFunction), query, initial, reduce, finalize);
		public IEnumerable<BsonDocument> Group(IMongoQuery query, string key, BsonDocument initial, BsonJavaScript reduce, BsonJavaScript finalize)
			=> Group(query, new GroupByDocument(key, 1), initial, reduce, finalize);
		IEnumerable<BsonDocument> Group(BsonDocument key, IMongoQuery query, BsonDocument initial, BsonJavaScript reduce, BsonJavaScript finalize)
		{
			var g = new BsonDocument { { "ns", Name }, { "cond", Doc(query) }, { "initial", initial ?? new BsonDocument() }, { "$reduce", reduce } }.AddRange(key);
			if (finalize != null && finalize.Code.Trim().Length > 0) g["finalize"] = finalize;
			return Database.RunCommand(new CommandDocument("group", g)).Response["retval"].AsBsonArray.Select(v => v.AsBsonDocument).ToList();
		}
		public AggregateResult Aggregate(params BsonDocument[] pipeline) => Aggregate((IEnumerable<BsonDocument>)pipeline);
		public AggregateResult Aggregate(IEnumerable<BsonDocument> pipeline)
			=> Database.Run<AggregateResult>(new CommandDocument { { "aggregate", Name }, { "pipeline", new BsonArray(pipeline) } });
		public override string ToString() => FullName;
	}

	public class MongoCollection<T> : MongoCollection where T : BsonDocument
	{
		internal MongoCollection(MongoDatabase db, string name) : base(db, name) { }
		public MongoCursor<T> FindAll() => Find(null);
		public MongoCursor<T> Find(IMongoQuery query) => new MongoCursor<T>(this, query);
		public T FindOne() => FindOne(null);
		public T FindOne(IMongoQuery query) => Find(query).SetLimit(1).FirstOrDefault();
		public T FindOneById(BsonValue id) => FindOne(new QueryDocument("_id", id));
	}

	public abstract class MongoCursor
	{
		internal MongoCursor(MongoCollection c, IMongoQuery q) { Collection = c; Query = q; }
		public MongoCollection Collection { get; }
		public IMongoQuery Query { get; }
		public IMongoFields Fields { get; set; }
		public IMongoSortBy SortBy { get; set; }
		public int Skip { get; set; }
		public int Limit { get; set; }
		public int BatchSize { get; set; }
		internal MemServer Mem => Collection.Mem;
		public long Count() => Collection.Count(Query);
		public long Size() => Collection.Database.RunCommand(new CommandDocument { { "count", Collection.Name }, { "query", MongoCollection.Doc(Query) }, { "skip", Skip }, { "limit", Limit } }).Response["n"].ToInt64();
		public BsonDocument Explain() => Explain(false);
		public BsonDocument Explain(bool verbose)
			=> Mem.Explain(Collection.Database.Server, Collection.Database.Name, Collection.Name, MongoCollection.Doc(Query), MongoCollection.Doc(SortBy), Skip, Limit, verbose);
		internal List<BsonDocument> Fetch()
			=> Mem.Find(Collection.Database.Server, Collection.Database.Name, Collection.Name, MongoCollection.Doc(Query), MongoCollection.Doc(Fields), MongoCollection.Doc(SortBy), Skip, Limit);
	}

	public class MongoCursor<T> : MongoCursor, IEnumerable<T> where T : BsonDocument
	{
		internal MongoCursor(MongoCollection c, IMongoQuery q) : base(c, q) { }
		public MongoCursor<T> SetSkip(int skip) { Skip = skip; return this; }
		public MongoCursor<T> SetLimit(int limit) { Limit = limit; return this; }
		public MongoCursor<T> SetBatchSize(int size) { BatchSize = size; return this; }
		public MongoCursor<T> SetFields(IMongoFields fields) { Fields = fields; return this; }
		public MongoCursor<T> SetFields(params string[] fields) => SetFields(new FieldsDocument(new BsonDocument(fields.Select(f => new BsonElement(f, 1)))));
		public MongoCursor<T> SetSortOrder(IMongoSortBy sortBy) { SortBy = sortBy; return this; }
		public MongoCursor<T> SetSortOrder(params string[] keys) => SetSortOrder(new SortByDocument(new BsonDocument(keys.Select(f => new BsonElement(f, 1)))));
		public IEnumerator<T> GetEnumerator()
		{
			foreach (var d in Fetch())
				yield return typeof(T) == typeof(BsonDocument) ? (T)d : (T)Activator.CreateInstance(typeof(T), d);
		}
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class IndexInfo
	{
		internal IndexInfo(BsonDocument d) { RawDocument = d; }
		public BsonDocument RawDocument { get; }
		public string Name => RawDocument["name"].AsString;
		public string Namespace => RawDocument["ns"].AsString;
		public BsonDocument Key => RawDocument["key"].AsBsonDocument;
		public bool IsUnique => RawDocument.GetValue("unique", false).ToBoolean();
		public bool IsSparse => RawDocument.GetValue("sparse", false).ToBoolean();
	}

	public class CommandResult
	{
		public BsonDocument Command { get; internal set; }
		public BsonDocument Response { get; internal set; }
		public bool Ok { get { var v = Response?.GetValue("ok", false); return v != null && (v.IsBoolean ? v.AsBoolean : v.IsNumeric && v.ToDouble() != 0); } }
		public virtual string ErrorMessage => Ok ? null : Response?.GetValue("errmsg", "Unknown error").ToString();
		public int? Code => Response != null && Response.Contains("code") ? Response["code"].ToInt32() : (int?)null;
		public override string ToString() => Response?.ToJson();
	}
	public class GetLastErrorResult : CommandResult
	{
		public long DocumentsAffected => Response.GetValue("n", 0).ToInt64();
		public bool UpdatedExisting => Response.GetValue("updatedExisting", false).ToBoolean();
		public BsonValue Upserted => Response.GetValue("upserted", null);
		public bool HasLastErrorMessage => !Response.GetValue("err", BsonNull.Value).IsBsonNull;
		public string LastErrorMessage => HasLastErrorMessage ? Response["err"].ToString() : null;
		public override string ErrorMessage => LastErrorMessage ?? base.ErrorMessage;
	}
	public class SafeModeResult : GetLastErrorResult { }
	public class WriteConcernResult : SafeModeResult { }
	public class MapReduceResult : CommandResult
	{
		internal MongoDatabase Db;
		public IEnumerable<BsonDocument> InlineResults => Response.Contains("results") ? Response["results"].AsBsonArray.Select(v => v.AsBsonDocument) : Enumerable.Empty<BsonDocument>();
		public bool HasInlineResults => Response.Contains("results");
		public string CollectionName { get { var r = Response.GetValue("result", BsonNull.Value); return r.IsBsonDocument ? r["collection"].AsString : r.IsString ? r.AsString : null; } }
		public string DatabaseName { get { var r = Response.GetValue("result", BsonNull.Value); return r.IsBsonDocument ? r["db"].AsString : Db?.Name; } }
		public long InputCount => Response["counts"]["input"].ToInt64();
		public long EmitCount => Response["counts"]["emit"].ToInt64();
		public long OutputCount => Response["counts"]["output"].ToInt64();
		public TimeSpan Duration => TimeSpan.FromMilliseconds(Response["timeMillis"].ToInt64());
		public IEnumerable<BsonDocument> GetResults()
			=> HasInlineResults ? InlineResults : Db.Server.GetDatabase(DatabaseName).GetCollection(CollectionName).FindAll();
	}
	public class AggregateResult : CommandResult
	{
		public IEnumerable<BsonDocument> ResultDocuments => Response["result"].AsBsonArray.Select(v => v.AsBsonDocument);
	}

	public class MongoException : Exception
	{
		public MongoException(string message) : base(message) { }
		public MongoException(string message, Exception inner) : base(message, inner) { }
	}
	public class MongoConnectionException : MongoException { public MongoConnectionException(string message) : base(message) { } }
	public class MongoQueryException : MongoException { public MongoQueryException(string message) : base(message) { } }
	public class MongoCommandException : MongoException
	{
		public MongoCommandException(CommandResult result) : this(result.ErrorMessage, result) { }
		public MongoCommandException(string message, CommandResult result) : base(message) { CommandResult = result; }
		public CommandResult CommandResult { get; }
	}
	public class WriteConcernException : MongoCommandException
	{
		public WriteConcernException(string message, WriteConcernResult result) : base(message, result) { }
		public WriteConcernResult WriteConcernResult => (WriteConcernResult)CommandResult;
	}
}
