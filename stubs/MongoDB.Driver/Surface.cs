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
	public enum ReadPreferenceMode { Primary, PrimaryPreferred, Secondary, SecondaryPreferred, Nearest }

	public class SafeMode
	{
		SafeMode(bool enabled) { Enabled = enabled; }
		internal bool Enabled { get; }
		public static readonly SafeMode True = new SafeMode(true), False = new SafeMode(false);
	}
	public class ReadPreference
	{
		public ReadPreference(ReadPreferenceMode mode) { ReadPreferenceMode = mode; }
		public ReadPreferenceMode ReadPreferenceMode { get; }
	}
	public class MongoServerAddress
	{
		public MongoServerAddress(string host, int port) { Host = host; Port = port; }
		public string Host { get; }
		public int Port { get; }
		public override string ToString() => Host + ":" + Port;
	}
	// The stand-in server runs without access control, so credentials are taken and not checked.
	public class MongoCredential
	{
		/// <summary>
		/// All three arguments are dropped and every call gives an empty credential, whereas the
		/// driver's credential carries the database, user name and password it was made from.
		/// </summary>
		public static MongoCredential CreateCredential(string db, string user, string pwd) => new MongoCredential();
	}
	public class MongoServerSettings
	{
		public MongoServerAddress Server { get { return Servers.FirstOrDefault(); } set { Servers = new[] { value }; } }
		public IEnumerable<MongoServerAddress> Servers { get; set; } = new[] { new MongoServerAddress("localhost", 27017) };
		public IEnumerable<MongoCredential> Credentials { get; set; }
		public TimeSpan SocketTimeout { get; set; }
		public TimeSpan MaxConnectionLifeTime { get; set; }
		public ReadPreference ReadPreference { get; set; }
	}

	// One connection to the in-memory server keyed by the first address (host:port); connects on first use.
	public class MongoServer
	{
		internal readonly MemServer Mem;
		internal BsonDocument LastError = new BsonDocument { { "n", 0 }, { "err", BsonNull.Value }, { "ok", 1.0 } };
		internal string Client;
		internal int ConnId;
		bool _connected;
		/// <summary>
		/// This constructor reads only the first address, which becomes the key of the shared
		/// in-memory server; credentials, socket timeout, connection lifetime and read preference
		/// are not read here, unlike the driver, which applies them to its connections.
		/// </summary>
		public MongoServer(MongoServerSettings settings) { Mem = MemServer.Get(settings.Servers.First().ToString()); }
		public void Connect() { if (!_connected) { Mem.Connect(this); _connected = true; } }
		public void Disconnect() { if (_connected) { Mem.Disconnect(this); _connected = false; } }
		internal MemServer Use() { Connect(); return Mem; }
		public MongoDatabase GetDatabase(string name) => new MongoDatabase(this, name);
		public CommandResult DropDatabase(string name) => GetDatabase(name).RunCommand("dropDatabase");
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
			var r = new T { Response = Server.Use().Command(Server, Name, cmd) };
			if (!r.Ok) throw new MongoCommandException(r);
			return r;
		}
		public BsonDocument GetCurrentOp() => Server.Use().CurrentOp(null);
		public BsonValue Eval(string code) => RunCommand(new CommandDocument("$eval", new BsonJavaScript(code))).Response["retval"];
		public GetLastErrorResult GetLastError() { Server.Use(); return new GetLastErrorResult { Response = (BsonDocument)Server.LastError.DeepClone() }; }
		public CommandResult CreateCollection(string name, IMongoCollectionOptions options)
		{
			var c = new CommandDocument("create", name); c.AddRange(MongoCollection.Doc(options));
			return RunCommand(c);
		}
		public CommandResult DropCollection(string name) => RunCommand(new CommandDocument("drop", name));
		public IEnumerable<string> GetCollectionNames() => Server.Use().CollectionNames(Name);
		public MongoCollection<BsonDocument> GetCollection(string name) => new MongoCollection<BsonDocument>(this, name);
		// Users are documents {_id, user, readOnly, pwd} in <db>.system.users.
		public void AddUser(MongoUser user)
		{
			var c = GetCollection("system.users");
			var d = c.FindOne(new QueryDocument("user", user.Username)) ?? new BsonDocument { { "_id", ObjectId.GenerateNewId() }, { "user", user.Username } };
			d["readOnly"] = user.ReadOnly; d["pwd"] = user.Hash;
			c.Save(d, SafeMode.True);
		}
		/// <summary>
		/// Each user keeps only its name: the stored pwd and readOnly fields are not copied, and
		/// the hash is built from a null password, so it is the hash of "name:mongo:". The driver
		/// instead fills the user from the stored document.
		/// </summary>
		public MongoUser[] FindAllUsers() => GetCollection("system.users").FindAll().Select(d => new MongoUser(d.GetValue("user", "").ToString(), null, false)).ToArray();
		public void RemoveUser(string user) => GetCollection("system.users").Remove(new QueryDocument("user", user), SafeMode.True);
	}

	public class MongoUser
	{
		internal readonly string Hash;
		internal readonly bool ReadOnly;
		public MongoUser(string username, string password, bool readOnly)
		{
			Username = username; ReadOnly = readOnly;
			using (var md5 = System.Security.Cryptography.MD5.Create())
				Hash = BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(username + ":mongo:" + password))).Replace("-", "").ToLowerInvariant();
		}
		public string Username { get; }
	}

	public abstract class MongoCollection
	{
		internal MongoCollection(MongoDatabase db, string name) { Database = db; Name = name; }
		public MongoDatabase Database { get; }
		public string Name { get; }
		internal MemServer Mem => Database.Server.Use();
		internal static BsonDocument Doc(object o) => o == null ? new BsonDocument() : (BsonDocument)o;

		public long Count(IMongoQuery query) => Database.RunCommand(new CommandDocument { { "count", Name }, { "query", Doc(query) } }).Response["n"].ToInt64();
		public CommandResult CreateIndex(params string[] keyNames) => CreateIndex(new IndexKeysDocument(new BsonDocument(keyNames.Select(k => new BsonElement(k, 1)))), null);
		public CommandResult CreateIndex(IMongoIndexKeys keys, IMongoIndexOptions options)
			=> Database.RunCommand(new CommandDocument { { "createIndexes", Name }, { "indexes", new BsonArray { new BsonDocument("key", Doc(keys)).AddRange(Doc(options)) } } });
		public CommandResult DropIndexByName(string name) => Database.RunCommand(new CommandDocument { { "dropIndexes", Name }, { "index", name } });
		public List<IndexInfo> GetIndexes() => Mem.Indexes(Database.Name, Name).Select(d => new IndexInfo { Name = d["name"].AsString }).ToList();

		public bool Exists() => Database.GetCollectionNames().Contains(Name);
		public WriteConcernResult Insert(BsonDocument doc) => Insert(doc, SafeMode.False);
		public WriteConcernResult Insert(BsonDocument doc, SafeMode safeMode) => InsertBatch(new[] { doc }, safeMode);
		public WriteConcernResult InsertBatch(IEnumerable<BsonDocument> docs, SafeMode safeMode)
		{
			var list = docs.ToList();
			foreach (var d in list) if (!d.Contains("_id")) d.InsertAt(0, new BsonElement("_id", ObjectId.GenerateNewId()));
			return Write(safeMode, Mem.Insert(Database.Server, Database.Name, Name, list));
		}
		public WriteConcernResult Save(BsonDocument doc, SafeMode safeMode)
			=> doc.Contains("_id") ? Update(new QueryDocument("_id", doc["_id"]), new UpdateDocument(doc), UpdateFlags.Upsert, safeMode) : Insert(doc, safeMode);
		public WriteConcernResult Update(IMongoQuery query, IMongoUpdate update, SafeMode safeMode) => Update(query, update, UpdateFlags.None, safeMode);
		public WriteConcernResult Update(IMongoQuery query, IMongoUpdate update, UpdateFlags flags, SafeMode safeMode)
			=> Write(safeMode, Mem.Update(Database.Server, Database.Name, Name, Doc(query), Doc(update), (flags & UpdateFlags.Upsert) != 0, (flags & UpdateFlags.Multi) != 0));
		public WriteConcernResult Remove(IMongoQuery query, SafeMode safeMode) => Write(safeMode, Mem.Remove(Database.Server, Database.Name, Name, Doc(query), false));
		// The result comes back also when not safe; safe writes throw on a server error.
		static WriteConcernResult Write(SafeMode safeMode, BsonDocument gle)
		{
			// The driver gives null for an unacknowledged write, whereas this stub returns the
			// getLastError result for every write.
			var r = new WriteConcernResult { Response = gle };
			if (safeMode.Enabled && r.LastErrorMessage != null) throw new WriteConcernException(r);
			return r;
		}

		public MapReduceResult MapReduce(BsonJavaScript map, BsonJavaScript reduce, IMongoMapReduceOptions options)
		{
			var c = new CommandDocument { { "mapreduce", Name }, { "map", map }, { "reduce", reduce } };
			c.AddRange(((Builders.MapReduceOptionsBuilder)options).ToBsonDocument());
			return Database.Run<MapReduceResult>(c);
		}
		public IEnumerable<BsonDocument> Group(IMongoQuery query, IMongoGroupBy keys, BsonDocument initial, BsonJavaScript reduce, BsonJavaScript finalize)
			=> Group(new BsonDocument("key", Doc(keys)), query, initial, reduce, finalize);
		public IEnumerable<BsonDocument> Group(IMongoQuery query, BsonJavaScript keyFunction, BsonDocument initial, BsonJavaScript reduce, BsonJavaScript finalize)
			=> Group(new BsonDocument("$keyf", keyFunction), query, initial, reduce, finalize);
		IEnumerable<BsonDocument> Group(BsonDocument key, IMongoQuery query, BsonDocument initial, BsonJavaScript reduce, BsonJavaScript finalize)
		{
			var g = new BsonDocument { { "ns", Name }, { "cond", Doc(query) }, { "initial", initial ?? new BsonDocument() }, { "$reduce", reduce } }.AddRange(key);
			if (finalize != null && finalize.Code.Trim().Length > 0) g["finalize"] = finalize;
			return Database.RunCommand(new CommandDocument("group", g)).Response["retval"].AsBsonArray.Select(v => v.AsBsonDocument).ToList();
		}
		public AggregateResult Aggregate(IEnumerable<BsonDocument> pipeline)
			=> Database.Run<AggregateResult>(new CommandDocument { { "aggregate", Name }, { "pipeline", new BsonArray(pipeline) } });
	}

	public class MongoCollection<T> : MongoCollection where T : BsonDocument
	{
		internal MongoCollection(MongoDatabase db, string name) : base(db, name) { }
		public MongoCursor<T> FindAll() => Find(null);
		public MongoCursor<T> Find(IMongoQuery query) => new MongoCursor<T>(this, query);
		public T FindOne(IMongoQuery query) => Find(query).SetLimit(1).FirstOrDefault();
	}

	// Runs its query each time it is enumerated.
	public class MongoCursor<T> : IEnumerable<T> where T : BsonDocument
	{
		readonly MongoCollection _c;
		readonly IMongoQuery _q;
		IMongoFields _fields;
		IMongoSortBy _sort;
		internal MongoCursor(MongoCollection c, IMongoQuery q) { _c = c; _q = q; }
		public int Skip { get; set; }
		public int Limit { get; set; }
		/// <summary>
		/// Skip, limit, fields and sort can still be changed after the cursor has been enumerated,
		/// whereas the driver's cursor freezes once enumerated and then throws on such changes.
		/// </summary>
		public MongoCursor<T> SetSkip(int skip) { Skip = skip; return this; }
		public MongoCursor<T> SetLimit(int limit) { Limit = limit; return this; }
		public MongoCursor<T> SetFields(IMongoFields fields) { _fields = fields; return this; }
		public MongoCursor<T> SetSortOrder(IMongoSortBy sortBy) { _sort = sortBy; return this; }
		public long Count() => _c.Count(_q);
		public BsonDocument Explain() => _c.Mem.Explain(_c.Database.Server, _c.Database.Name, _c.Name, MongoCollection.Doc(_q), MongoCollection.Doc(_sort), Skip, Limit);
		public IEnumerator<T> GetEnumerator()
			=> _c.Mem.Find(_c.Database.Server, _c.Database.Name, _c.Name, MongoCollection.Doc(_q), MongoCollection.Doc(_fields), MongoCollection.Doc(_sort), Skip, Limit).Cast<T>().GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class IndexInfo
	{
		public string Name { get; internal set; }
	}

	public class CommandResult
	{
		public BsonDocument Response { get; internal set; }
		public bool Ok { get { var v = Response.GetValue("ok", false); return v.IsBoolean ? v.AsBoolean : v.IsNumeric && v.ToDouble() != 0; } }
		public virtual string ErrorMessage => Ok ? null : Response.GetValue("errmsg", "Unknown error").ToString();
	}
	public class GetLastErrorResult : CommandResult
	{
		public long DocumentsAffected => Response.GetValue("n", 0).ToInt64();
		public bool UpdatedExisting => Response.GetValue("updatedExisting", false).ToBoolean();
		public bool HasLastErrorMessage => !Response.GetValue("err", BsonNull.Value).IsBsonNull;
		public string LastErrorMessage => HasLastErrorMessage ? Response["err"].ToString() : null;
		public override string ErrorMessage => LastErrorMessage ?? base.ErrorMessage;
	}
	public class SafeModeResult : GetLastErrorResult { }
	public class WriteConcernResult : SafeModeResult { }
	public class MapReduceResult : CommandResult
	{
		public IEnumerable<BsonDocument> InlineResults => Response.Contains("results") ? Response["results"].AsBsonArray.Select(v => v.AsBsonDocument) : Enumerable.Empty<BsonDocument>();
		public string CollectionName { get { var r = Response.GetValue("result", BsonNull.Value); return r.IsBsonDocument ? r["collection"].AsString : r.IsString ? r.AsString : null; } }
	}
	public class AggregateResult : CommandResult
	{
		public IEnumerable<BsonDocument> ResultDocuments => Response["result"].AsBsonArray.Select(v => v.AsBsonDocument);
	}

	public class MongoException : Exception { public MongoException(string message) : base(message) { } }
	public class MongoQueryException : MongoException { public MongoQueryException(string message) : base(message) { } }
	public class MongoCommandException : MongoException
	{
		public MongoCommandException(CommandResult result) : base(result.ErrorMessage) { CommandResult = result; }
		public CommandResult CommandResult { get; }
	}
	public class WriteConcernException : MongoCommandException { public WriteConcernException(WriteConcernResult result) : base(result) { } }
}
