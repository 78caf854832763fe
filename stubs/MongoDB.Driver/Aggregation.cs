// In-memory MongoDB stand-in: the aggregation pipeline ($match $project $group $sort $skip $limit $unwind).
using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson;

namespace MongoDB.Driver
{
	internal static class Aggregation
	{
		/// <summary>
		/// All stages run in memory on the given documents, each replacing the whole list, whereas
		/// a real aggregation is run by the MongoDB server.
		/// </summary>
		internal static List<BsonDocument> Run(IEnumerable<BsonDocument> input, BsonArray pipeline)
		{
			var docs = input.ToList();
			foreach (var sv in pipeline)
			{
				if (!(sv is BsonDocument st) || st.ElementCount != 1) throw new CmdError("exception: A pipeline stage specification object must contain exactly one field.", 16435);
				var s = st.GetElement(0); var a = s.Value;
				switch (s.Name)
				{
					case "$match": docs = docs.Where(d => Bson.Match(d, a.AsBsonDocument)).ToList(); break;
					case "$project": docs = docs.Select(d => Project(d, a.AsBsonDocument)).ToList(); break;
					case "$group": docs = Group(docs, a.AsBsonDocument); break;
					case "$sort": docs = Bson.Sort(docs, a.AsBsonDocument); break;
					case "$skip": docs = docs.Skip(a.ToInt32()).ToList(); break;
					case "$limit":
						if (a.ToInt32() <= 0) throw new CmdError("exception: the limit must be positive", 15958);
						docs = docs.Take(a.ToInt32()).ToList(); break;
					case "$unwind":
						{
							var path = a.ToString();
							if (!path.StartsWith("$")) throw new CmdError("exception: $unwind: field path references must be prefixed with a '$' ('" + path + "'", 15982);
							path = path.Substring(1);
							var r = new List<BsonDocument>();
							foreach (var d in docs)
							{
								var v = Bson.Get(d, path);
								if (v == null || v.IsBsonNull) continue;
								if (!(v is BsonArray arr)) throw new CmdError("exception: $unwind:  value at end of field path must be an array", 15978);
								foreach (var e in arr) { var c = (BsonDocument)d.DeepClone(); SetPath(c, path, e.DeepClone()); r.Add(c); }
							}
							docs = r; break;
						}
					// Only the seven stages above are run here; the MongoDB server accepts more,
					// such as $out and $lookup, which end up in this error here.
					default: throw new CmdError("exception: Unrecognized pipeline stage name: '" + s.Name + "'", 16436);
				}
			}
			return docs;
		}

		static void SetPath(BsonDocument d, string path, BsonValue v)
		{
			var parts = path.Split('.');
			for (int i = 0; i < parts.Length - 1; i++)
			{
				if (!(d.GetValue(parts[i], null) is BsonDocument n)) d[parts[i]] = n = new BsonDocument();
				d = n;
			}
			d[parts[parts.Length - 1]] = v;
		}

		static BsonDocument Project(BsonDocument d, BsonDocument spec)
		{
			var keep = new BsonDocument(); var r = new BsonDocument(); bool id = true;
			foreach (var f in spec)
				if (f.Name == "_id" && (f.Value.IsNumeric || f.Value.IsBoolean)) id = f.Value.ToBoolean();
				else if ((f.Value.IsNumeric || f.Value.IsBoolean))
				{
					if (!f.Value.ToBoolean()) throw new CmdError("exception: The top-level _id field is the only field currently supported for exclusion", 16406);
					keep[f.Name] = 1;
				}
			if (id && d.Contains("_id")) r["_id"] = d["_id"].DeepClone();
			if (keep.ElementCount > 0) r.Merge(Bson.Project(d, keep.Add("_id", 0)), true);
			foreach (var f in spec)
				if (!(f.Value.IsNumeric || f.Value.IsBoolean)) { var v = Eval(f.Value, d); if (v != null) SetPath(r, f.Name, v); }
			return r;
		}

		static BsonValue Num(BsonValue v) => v.IsNumeric ? v : throw new CmdError("exception: can't convert a " + v.BsonType + " to a number", 16554);

		// Expression value; null means "missing".
		internal static BsonValue Eval(BsonValue e, BsonDocument d)
		{
			if (e.IsString && e.AsString.StartsWith("$")) return e.AsString.Length > 1 ? Bson.Get(d, e.AsString.Substring(1)) : null;
			if (e is BsonArray ea) return new BsonArray(ea.Select(x => Eval(x, d) ?? BsonNull.Value));
			if (!(e is BsonDocument ed)) return e;
			if (!Bson.IsOps(ed)) { var r = new BsonDocument(); foreach (var f in ed) { var v = Eval(f.Value, d); if (v != null) r[f.Name] = v; } return r; }
			var op = ed.GetElement(0);
			if (op.Name == "$literal") return op.Value;
			var args = (op.Value is BsonArray oa ? oa.Select(x => Eval(x, d) ?? BsonNull.Value) : new[] { Eval(op.Value, d) ?? BsonNull.Value }).ToList();
			BsonValue A(int i) => i < args.Count ? args[i] : BsonNull.Value;
			switch (op.Name)
			{
				case "$add":
					{
						if (args.Any(x => x.IsBsonNull)) return BsonNull.Value;
						var date = args.FirstOrDefault(x => x.IsValidDateTime);
						double sum = args.Where(x => !x.IsValidDateTime).Sum(x => Num(x).ToDouble());
						if (date != null) return new BsonDateTime(date.AsBsonDateTime.MillisecondsSinceEpoch + (long)sum);
						return args.All(x => x.IsInt32) && Math.Abs(sum) <= int.MaxValue ? (BsonValue)(int)sum : args.All(x => x.IsInt32 || x.IsInt64) ? (BsonValue)(long)sum : sum;
					}
				case "$multiply":
					{
						if (args.Any(x => x.IsBsonNull)) return BsonNull.Value;
						double p = args.Aggregate(1.0, (s, x) => s * Num(x).ToDouble());
						return args.All(x => x.IsInt32 || x.IsInt64) ? (BsonValue)(long)p : p;
					}
				case "$subtract":
					if (A(0).IsBsonNull || A(1).IsBsonNull) return BsonNull.Value;
					if (A(0).IsValidDateTime && A(1).IsValidDateTime) return A(0).AsBsonDateTime.MillisecondsSinceEpoch - A(1).AsBsonDateTime.MillisecondsSinceEpoch;
					if (A(0).IsValidDateTime) return new BsonDateTime(A(0).AsBsonDateTime.MillisecondsSinceEpoch - Num(A(1)).ToInt64());
					return (A(0).IsInt32 || A(0).IsInt64) && (A(1).IsInt32 || A(1).IsInt64) ? (BsonValue)(A(0).ToInt64() - A(1).ToInt64()) : Num(A(0)).ToDouble() - Num(A(1)).ToDouble();
				case "$divide":
					if (A(0).IsBsonNull || A(1).IsBsonNull) return BsonNull.Value;
					if (Num(A(1)).ToDouble() == 0) throw new CmdError("exception: can't $divide by zero", 16608);
					return Num(A(0)).ToDouble() / A(1).ToDouble();
				case "$mod":
					if (Num(A(1)).ToDouble() == 0) throw new CmdError("exception: can't $mod by 0", 16610);
					return A(0).IsDouble || A(1).IsDouble ? (BsonValue)(Num(A(0)).ToDouble() % A(1).ToDouble()) : Num(A(0)).ToInt64() % A(1).ToInt64();
				case "$concat": return args.Any(x => x.IsBsonNull) ? (BsonValue)BsonNull.Value : string.Concat(args.Select(x => x.IsString ? x.AsString : throw new CmdError("exception: $concat only supports strings, not " + x.BsonType, 16702)));
				case "$toLower": return A(0).IsBsonNull ? "" : A(0).ToString().ToLowerInvariant();
				case "$toUpper": return A(0).IsBsonNull ? "" : A(0).ToString().ToUpperInvariant();
				case "$substr":
					{
						var s = A(0).IsBsonNull ? "" : A(0).ToString(); int st = Math.Min(Math.Max(0, A(1).ToInt32()), s.Length), n = A(2).ToInt32();
						return n < 0 || st + n > s.Length ? s.Substring(st) : s.Substring(st, n);
					}
				case "$strcasecmp": return Math.Sign(string.Compare(A(0).ToString(), A(1).ToString(), StringComparison.OrdinalIgnoreCase));
				case "$cmp": return Math.Sign(Bson.Compare(A(0), A(1)));
				case "$eq": return Bson.Compare(A(0), A(1)) == 0;
				case "$ne": return Bson.Compare(A(0), A(1)) != 0;
				case "$gt": return Bson.Compare(A(0), A(1)) > 0;
				case "$gte": return Bson.Compare(A(0), A(1)) >= 0;
				case "$lt": return Bson.Compare(A(0), A(1)) < 0;
				case "$lte": return Bson.Compare(A(0), A(1)) <= 0;
				case "$and": return args.All(Truth);
				case "$or": return args.Any(Truth);
				case "$not": return !Truth(A(0));
				case "$ifNull": return A(0).IsBsonNull ? A(1) : A(0);
				case "$cond":
					if (op.Value is BsonDocument c) return Eval(Truth(Eval(c.GetValue("if", BsonNull.Value), d) ?? BsonNull.Value) ? c.GetValue("then", BsonNull.Value) : c.GetValue("else", BsonNull.Value), d) ?? BsonNull.Value;
					return Truth(A(0)) ? A(1) : A(2);
				case "$size": return A(0) is BsonArray sa ? sa.Count : throw new CmdError("exception: The argument to $size must be an Array", 17124);
				case "$year": return Date(A(0)).Year;
				case "$month": return Date(A(0)).Month;
				case "$dayOfMonth": return Date(A(0)).Day;
				case "$dayOfWeek": return (int)Date(A(0)).DayOfWeek + 1;
				case "$dayOfYear": return Date(A(0)).DayOfYear;
				case "$hour": return Date(A(0)).Hour;
				case "$minute": return Date(A(0)).Minute;
				case "$second": return Date(A(0)).Second;
				// Expression operators not listed above throw here, though the MongoDB server
				// offers many more.
				default: throw new CmdError("exception: invalid operator '" + op.Name + "'", 15999);
			}
		}
		static DateTime Date(BsonValue v) => v.IsValidDateTime ? v.ToUniversalTime() : throw new CmdError("exception: can't convert from BSON type " + v.BsonType + " to Date", 16006);
		static bool Truth(BsonValue v) => !(v == null || v.IsBsonNull || v.IsBsonUndefined || (v.IsBoolean && !v.AsBoolean) || (v.IsNumeric && v.ToDouble() == 0));

		static List<BsonDocument> Group(List<BsonDocument> docs, BsonDocument spec)
		{
			if (!spec.Contains("_id")) throw new CmdError("exception: a group specification must include an _id", 15955);
			var groups = new Dictionary<BsonValue, List<BsonDocument>>(Bson.Comparer.I); var order = new List<BsonValue>();
			foreach (var d in docs)
			{
				var k = Eval(spec["_id"], d) ?? BsonNull.Value;
				if (!groups.TryGetValue(k, out var l)) { groups[k] = l = new List<BsonDocument>(); order.Add(k); }
				l.Add(d);
			}
			var r = new List<BsonDocument>();
			foreach (var k in order)
			{
				var g = new BsonDocument("_id", k);
				foreach (var f in spec)
				{
					if (f.Name == "_id") continue;
					if (!Bson.IsOps(f.Value)) throw new CmdError("exception: the group aggregate field '" + f.Name + "' must be defined as an expression inside an object", 15951);
					var acc = f.Value.AsBsonDocument.GetElement(0);
					var vals = groups[k].Select(d => Eval(acc.Value, d)).ToList();
					var present = vals.Where(v => v != null && !v.IsBsonNull && !v.IsBsonUndefined).ToList();
					switch (acc.Name)
					{
						case "$sum":
							{
								var nums = present.Where(v => v.IsNumeric).ToList();
								double s = nums.Sum(v => v.ToDouble());
								g[f.Name] = nums.All(v => v.IsInt32) && Math.Abs(s) <= int.MaxValue ? (BsonValue)(int)s : nums.All(v => v.IsInt32 || v.IsInt64) ? (BsonValue)(long)s : s;
								break;
							}
						case "$avg": { var nums = present.Where(v => v.IsNumeric).ToList(); g[f.Name] = nums.Count == 0 ? (BsonValue)BsonNull.Value : nums.Average(v => v.ToDouble()); break; }
						case "$min": g[f.Name] = present.Count == 0 ? BsonNull.Value : Bson.Min(present); break;
						case "$max": g[f.Name] = present.Count == 0 ? BsonNull.Value : Bson.Max(present); break;
						case "$first": g[f.Name] = vals.FirstOrDefault() ?? BsonNull.Value; break;
						case "$last": g[f.Name] = vals.LastOrDefault() ?? BsonNull.Value; break;
						case "$push": g[f.Name] = new BsonArray(vals.Where(v => v != null)); break;
						case "$addToSet": g[f.Name] = new BsonArray(vals.Where(v => v != null).Distinct(Bson.Comparer.I)); break;
						default: throw new CmdError("exception: unknown group operator '" + acc.Name + "'", 15952);
					}
				}
				r.Add(g);
			}
			return r;
		}
	}
}
