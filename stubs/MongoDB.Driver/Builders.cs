// Replacement for the legacy MongoDB C# driver 1.x builders the program calls (Query.EQ, map/reduce options).
using MongoDB.Bson;

namespace MongoDB.Driver.Builders
{
	public static class Query
	{
		public static IMongoQuery EQ(string name, BsonValue value) => new QueryDocument(name, value);
	}

	public class MapReduceOutput
	{
		internal BsonValue Value;
		MapReduceOutput(BsonValue v) { Value = v; }
		static MapReduceOutput Make(string mode, string db, string coll, bool sharded)
		{
			var d = new BsonDocument(mode, coll);
			if (db != null) d["db"] = db;
			if (sharded) d["sharded"] = true;
			return new MapReduceOutput(d);
		}
		public static MapReduceOutput Inline => new MapReduceOutput(new BsonDocument("inline", 1));
		public static MapReduceOutput Replace(string coll) => Make("replace", null, coll, false);
		public static MapReduceOutput Replace(string coll, bool sharded) => Make("replace", null, coll, sharded);
		public static MapReduceOutput Replace(string db, string coll, bool sharded) => Make("replace", db, coll, sharded);
		public static MapReduceOutput Merge(string coll, bool sharded) => Make("merge", null, coll, sharded);
		public static MapReduceOutput Merge(string db, string coll, bool sharded) => Make("merge", db, coll, sharded);
		public static MapReduceOutput Reduce(string coll, bool sharded) => Make("reduce", null, coll, sharded);
		public static MapReduceOutput Reduce(string db, string coll, bool sharded) => Make("reduce", db, coll, sharded);
	}

	// Mutable: each Set* changes this builder and returns it.
	public class MapReduceOptionsBuilder : IMongoMapReduceOptions
	{
		readonly BsonDocument _d = new BsonDocument();
		MapReduceOptionsBuilder Set(string n, BsonValue v) { _d[n] = v; return this; }
		public MapReduceOptionsBuilder SetQuery(IMongoQuery query) => Set("query", (BsonDocument)query ?? new BsonDocument());
		public MapReduceOptionsBuilder SetSortOrder(IMongoSortBy sortBy) => Set("sort", (BsonDocument)sortBy);
		public MapReduceOptionsBuilder SetLimit(int limit) => Set("limit", limit);
		public MapReduceOptionsBuilder SetOutput(MapReduceOutput output) => Set("out", output.Value);
		public MapReduceOptionsBuilder SetKeepTemp(bool keepTemp) => Set("keeptemp", keepTemp);
		public MapReduceOptionsBuilder SetFinalize(BsonJavaScript finalize) => Set("finalize", finalize);
		public MapReduceOptionsBuilder SetJSMode(bool jsMode) => Set("jsMode", jsMode);
		internal BsonDocument ToBsonDocument() => (BsonDocument)_d.DeepClone();
	}
}
