// In-memory MongoDB stand-in: BSON ordering, dotted paths, query matching, projection and sort.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using MongoDB.Bson;

namespace MongoDB.Driver
{
	internal sealed class CmdError : Exception
	{
		public readonly int Code;
		public CmdError(string message, int code = 2) : base(message) { Code = code; }
	}

	internal static class Bson
	{
		static int Rank(BsonValue v)
		{
			switch (v.BsonType)
			{
				case BsonType.MinKey: return 0;
				case BsonType.Undefined: case BsonType.Null: return 1;
				case BsonType.Int32: case BsonType.Int64: case BsonType.Double: case BsonType.Decimal128: return 2;
				case BsonType.String: case BsonType.Symbol: return 3;
				case BsonType.Document: return 4;
				case BsonType.Array: return 5;
				case BsonType.Binary: return 6;
				case BsonType.ObjectId: return 7;
				case BsonType.Boolean: return 8;
				case BsonType.DateTime: return 9;
				case BsonType.Timestamp: return 10;
				case BsonType.RegularExpression: return 11;
				case BsonType.MaxKey: return 13;
				default: return 12;
			}
		}
		internal static bool SameBracket(BsonValue a, BsonValue b) => Rank(a) == Rank(b);
		static string Str(BsonValue v) => v.IsString ? v.AsString : v.ToString();

		internal static int Compare(BsonValue a, BsonValue b)
		{
			a = a ?? BsonNull.Value; b = b ?? BsonNull.Value;
			int ra = Rank(a), rb = Rank(b);
			if (ra != rb) return ra.CompareTo(rb);
			switch (ra)
			{
				case 2:
					if ((a.IsInt32 || a.IsInt64) && (b.IsInt32 || b.IsInt64)) return a.ToInt64().CompareTo(b.ToInt64());
					if (a.IsDecimal128 || b.IsDecimal128) return a.ToDecimal().CompareTo(b.ToDecimal());
					return a.ToDouble().CompareTo(b.ToDouble());
				case 3: return string.CompareOrdinal(Str(a), Str(b));
				case 4:
					{
						var x = a.AsBsonDocument; var y = b.AsBsonDocument;
						for (int i = 0; i < Math.Min(x.ElementCount, y.ElementCount); i++)
						{
							var ex = x.GetElement(i); var ey = y.GetElement(i);
							int c = Rank(ex.Value).CompareTo(Rank(ey.Value));
							if (c == 0) c = string.CompareOrdinal(ex.Name, ey.Name);
							if (c == 0) c = Compare(ex.Value, ey.Value);
							if (c != 0) return c;
						}
						return x.ElementCount.CompareTo(y.ElementCount);
					}
				case 5:
					{
						var x = a.AsBsonArray; var y = b.AsBsonArray;
						for (int i = 0; i < Math.Min(x.Count, y.Count); i++) { int c = Compare(x[i], y[i]); if (c != 0) return c; }
						return x.Count.CompareTo(y.Count);
					}
				case 6:
					{
						var x = a.AsBsonBinaryData; var y = b.AsBsonBinaryData;
						int c = x.Bytes.Length.CompareTo(y.Bytes.Length); if (c != 0) return c;
						c = ((int)x.SubType).CompareTo((int)y.SubType); if (c != 0) return c;
						for (int i = 0; i < x.Bytes.Length; i++) if (x.Bytes[i] != y.Bytes[i]) return x.Bytes[i].CompareTo(y.Bytes[i]);
						return 0;
					}
				case 7: return a.AsObjectId.CompareTo(b.AsObjectId);
				case 8: return a.AsBoolean.CompareTo(b.AsBoolean);
				case 9: return a.AsBsonDateTime.MillisecondsSinceEpoch.CompareTo(b.AsBsonDateTime.MillisecondsSinceEpoch);
				case 10: return a.AsBsonTimestamp.Value.CompareTo(b.AsBsonTimestamp.Value);
				case 11:
					{
						int c = string.CompareOrdinal(a.AsBsonRegularExpression.Pattern, b.AsBsonRegularExpression.Pattern);
						return c != 0 ? c : string.CompareOrdinal(a.AsBsonRegularExpression.Options, b.AsBsonRegularExpression.Options);
					}
				case 12: return string.CompareOrdinal(a.ToString(), b.ToString());
				default: return 0;
			}
		}
		internal static bool Eq(BsonValue a, BsonValue b) => Compare(a, b) == 0;

		internal sealed class Comparer : IComparer<BsonValue>, IEqualityComparer<BsonValue>
		{
			public static readonly Comparer I = new Comparer();
			public int Compare(BsonValue a, BsonValue b) => Bson.Compare(a, b);
			public bool Equals(BsonValue a, BsonValue b) => Bson.Compare(a, b) == 0;
			public int GetHashCode(BsonValue v) => v == null || v.IsBsonNull ? 0 : v.IsNumeric ? v.ToDouble().GetHashCode() : v.IsBsonDocument || v.IsBsonArray ? v.BsonType.GetHashCode() : v.GetHashCode();
		}

		// Values at a dotted path; arrays on the way are searched element-wise and by numeric index.
		internal static List<BsonValue> Resolve(BsonValue cur, string path)
		{
			var list = new List<BsonValue>();
			Resolve(cur, path.Split('.'), 0, list);
			return list;
		}
		static void Resolve(BsonValue cur, string[] parts, int i, List<BsonValue> list)
		{
			if (i == parts.Length) { list.Add(cur); return; }
			if (cur is BsonDocument d) { if (d.TryGetValue(parts[i], out var v)) Resolve(v, parts, i + 1, list); }
			else if (cur is BsonArray a)
			{
				if (int.TryParse(parts[i], out int n) && n >= 0) { if (n < a.Count) Resolve(a[n], parts, i + 1, list); }
				else foreach (var e in a) if (e is BsonDocument) Resolve(e, parts, i, list);
			}
		}
		// One value at a dotted path (no array fan-out except numeric index), or null.
		internal static BsonValue Get(BsonValue cur, string path)
		{
			foreach (var p in path.Split('.'))
			{
				if (cur is BsonDocument d) { if (!d.TryGetValue(p, out cur)) return null; }
				else if (cur is BsonArray a && int.TryParse(p, out int n) && n >= 0 && n < a.Count) cur = a[n];
				else if (cur is BsonArray arr) { var vals = new BsonArray(arr.OfType<BsonDocument>().Select(x => Get(x, p)).Where(x => x != null)); cur = vals; }
				else return null;
			}
			return cur;
		}
		static IEnumerable<BsonValue> Expand(IEnumerable<BsonValue> vals)
		{
			foreach (var v in vals) { yield return v; if (v is BsonArray a) foreach (var e in a) yield return e; }
		}

		internal static bool IsOps(BsonValue v) => v is BsonDocument d && d.ElementCount > 0 && d.GetElement(0).Name.StartsWith("$");

		internal static bool Match(BsonDocument doc, BsonDocument q, Func<BsonDocument, string, bool> where = null)
		{
			if (q == null) return true;
			foreach (var e in q)
			{
				switch (e.Name)
				{
					case "$and": if (!Clauses(e).All(c => Match(doc, c, where))) return false; continue;
					case "$or": if (!Clauses(e).Any(c => Match(doc, c, where))) return false; continue;
					case "$nor": if (Clauses(e).Any(c => Match(doc, c, where))) return false; continue;
					case "$where":
						if (where == null) throw new CmdError("$where is not allowed in this context", 16395);
						if (!where(doc, e.Value.IsBsonJavaScript ? e.Value.AsBsonJavaScript.Code : e.Value.ToString())) return false; continue;
					case "$comment": case "$isolated": case "$atomic": continue;
				}
				if (e.Name.StartsWith("$")) throw new CmdError("BadValue unknown top level operator: " + e.Name, 2);
				if (!MatchValues(Resolve(doc, e.Name), e.Value, where)) return false;
			}
			return true;
		}
		static IEnumerable<BsonDocument> Clauses(BsonElement e)
		{
			if (!e.Value.IsBsonArray || e.Value.AsBsonArray.Count == 0) throw new CmdError("BadValue " + e.Name + " needs a nonempty array", 2);
			return e.Value.AsBsonArray.Select(v => v as BsonDocument ?? throw new CmdError("BadValue " + e.Name + " entries need to be full objects", 2));
		}

		static bool Regex(BsonValue v, BsonRegularExpression r)
		{
			if (!v.IsString && !v.IsBsonSymbol) return v.IsBsonRegularExpression && Eq(v, r);
			var o = RegexOptions.None;
			foreach (var c in r.Options) o |= c == 'i' ? RegexOptions.IgnoreCase : c == 'm' ? RegexOptions.Multiline : c == 's' ? RegexOptions.Singleline : c == 'x' ? RegexOptions.IgnorePatternWhitespace : 0;
			return new Regex(r.Pattern, o).IsMatch(Str(v));
		}
		static bool EqOne(BsonValue v, BsonValue c) => c.IsBsonRegularExpression ? Regex(v, c.AsBsonRegularExpression) : Eq(v, c);
		static bool Equal(List<BsonValue> vals, BsonValue c)
		{
			if (vals.Count == 0) return c.IsBsonNull;
			return Expand(vals).Any(v => EqOne(v, c));
		}

		internal static bool MatchValues(List<BsonValue> vals, BsonValue cond, Func<BsonDocument, string, bool> where)
		{
			if (!IsOps(cond)) return Equal(vals, cond);
			var ops = cond.AsBsonDocument;
			foreach (var op in ops)
			{
				var c = op.Value;
				bool ok;
				switch (op.Name)
				{
					case "$eq": ok = Equal(vals, c); break;
					case "$ne": ok = !Equal(vals, c); break;
					case "$gt": ok = Cmp(vals, c, x => x > 0); break;
					case "$gte": ok = Cmp(vals, c, x => x >= 0); break;
					case "$lt": ok = Cmp(vals, c, x => x < 0); break;
					case "$lte": ok = Cmp(vals, c, x => x <= 0); break;
					case "$in": ok = Arr(op).Any(x => Equal(vals, x)); break;
					case "$nin": ok = !Arr(op).Any(x => Equal(vals, x)); break;
					case "$exists": ok = (vals.Count > 0) == c.ToBoolean(); break;
					case "$type":
						{
							int t = c.IsNumeric ? c.ToInt32() : -1;
							ok = Expand(vals).Any(v => (int)v.BsonType == t);
							break;
						}
					case "$regex":
						{
							var r = c.IsBsonRegularExpression ? c.AsBsonRegularExpression : new BsonRegularExpression(c.ToString(), ops.GetValue("$options", "").ToString());
							ok = Expand(vals).Any(v => Regex(v, r)); break;
						}
					case "$options": ok = true; break;
					case "$all":
						{
							var a = Arr(op);
							ok = a.Count > 0 && a.All(x => IsOps(x) && x.AsBsonDocument.GetElement(0).Name == "$elemMatch" ? MatchValues(vals, x, where) : Equal(vals, x));
							break;
						}
					case "$size": ok = vals.Any(v => v is BsonArray a && c.IsNumeric && a.Count == c.ToDouble()); break;
					case "$elemMatch":
						{
							if (!c.IsBsonDocument) throw new CmdError("BadValue $elemMatch needs an Object", 2);
							var sub = c.AsBsonDocument;
							bool valueOps = IsOps(sub) && !new[] { "$and", "$or", "$nor", "$where" }.Contains(sub.GetElement(0).Name);
							ok = vals.Any(v => v is BsonArray a && a.Any(x => valueOps ? MatchValues(new List<BsonValue> { x }, sub, where) : x is BsonDocument xd && Match(xd, sub, where)));
							break;
						}
					case "$not":
						if (c.IsBsonRegularExpression) ok = !Expand(vals).Any(v => Regex(v, c.AsBsonRegularExpression));
						else if (IsOps(c)) ok = !MatchValues(vals, c, where);
						else throw new CmdError("BadValue $not needs a regex or a document", 2);
						break;
					case "$mod":
						{
							var a = Arr(op);
							if (a.Count != 2 || !a[0].IsNumeric || a[0].ToInt64() == 0) throw new CmdError("BadValue malformed mod, needs to be an array of [divisor, remainder]", 2);
							ok = Expand(vals).Any(v => v.IsNumeric && (long)v.ToDouble() % a[0].ToInt64() == a[1].ToInt64());
							break;
						}
					// Field operators with no case above, such as $near or $geoWithin, throw as
					// unknown in this stub, whereas MongoDB evaluates them.
					default: throw new CmdError("BadValue unknown operator: " + op.Name, 2);
				}
				if (!ok) return false;
			}
			return true;
		}
		static BsonArray Arr(BsonElement op) => op.Value as BsonArray ?? throw new CmdError("BadValue " + op.Name + " needs an array", 2);
		static bool Cmp(List<BsonValue> vals, BsonValue c, Func<int, bool> test)
		{
			if (c.IsBsonNull && vals.Count == 0) return test(0);
			return Expand(vals).Any(v => SameBracket(v, c) && test(Compare(v, c)));
		}

		// Field projection: inclusion or exclusion of dotted paths, plus $slice and $elemMatch.
		internal static BsonDocument Project(BsonDocument doc, BsonDocument fields)
		{
			if (fields == null || fields.ElementCount == 0) return doc;
			bool? include = null; bool id = true;
			var tree = new BsonDocument();
			foreach (var f in fields)
			{
				// A projection value that is itself a document, such as a $slice or $elemMatch
				// projection, throws in this stub, unlike MongoDB, which applies it to the field;
				// only values read through ToBoolean as on or off are handled.
				if (f.Value.IsBsonDocument) throw new CmdError("BadValue Unsupported projection option: " + f.Name, 2);
				bool on = f.Value.ToBoolean();
				if (f.Name == "_id") { id = on; continue; }
				if (include.HasValue && include != on) throw new CmdError("BadValue Projection cannot have a mix of inclusion and exclusion.", 2);
				include = on; Put(tree, f.Name);
			}
			BsonDocument r;
			if (include == null && id) include = true;
			if (include == true) { if (id) Put(tree, "_id"); r = Keep(doc, tree); }
			else { r = (BsonDocument)doc.DeepClone(); if (!id) r.Remove("_id"); if (include == false) Drop(r, tree); }
			return r;
		}
		static void Put(BsonDocument tree, string path)
		{
			var parts = path.Split('.');
			for (int i = 0; i < parts.Length - 1; i++)
			{
				if (!(tree.GetValue(parts[i], null) is BsonDocument t)) tree[parts[i]] = t = new BsonDocument();
				tree = t;
			}
			tree[parts[parts.Length - 1]] = true;
		}
		static BsonDocument Keep(BsonDocument doc, BsonDocument tree)
		{
			var r = new BsonDocument();
			foreach (var e in doc)
			{
				if (!tree.TryGetValue(e.Name, out var t)) continue;
				if (!t.IsBsonDocument) r[e.Name] = e.Value.DeepClone();
				else if (e.Value is BsonDocument d) r[e.Name] = Keep(d, t.AsBsonDocument);
				else if (e.Value is BsonArray a) r[e.Name] = new BsonArray(a.OfType<BsonDocument>().Select(x => Keep(x, t.AsBsonDocument)));
			}
			return r;
		}
		static void Drop(BsonDocument doc, BsonDocument tree)
		{
			foreach (var t in tree)
			{
				if (!doc.TryGetValue(t.Name, out var v)) continue;
				if (!t.Value.IsBsonDocument) doc.Remove(t.Name);
				else if (v is BsonDocument d) Drop(d, t.Value.AsBsonDocument);
				else if (v is BsonArray a) foreach (var x in a.OfType<BsonDocument>()) Drop(x, t.Value.AsBsonDocument);
			}
		}

		// Sort key: the smallest (ascending) or largest (descending) value at the path; missing is null.
		static BsonValue SortKey(BsonDocument d, string path, bool asc)
		{
			var vals = Resolve(d, path).SelectMany(v => v is BsonArray a && a.Count > 0 ? a : Enumerable.Repeat(v, 1)).ToList();
			if (vals.Count == 0) return BsonNull.Value;
			return asc ? Min(vals) : Max(vals);
		}
		internal static BsonValue Min(IEnumerable<BsonValue> v) => v.Aggregate((a, b) => Compare(b, a) < 0 ? b : a);
		internal static BsonValue Max(IEnumerable<BsonValue> v) => v.Aggregate((a, b) => Compare(b, a) > 0 ? b : a);
		internal static List<BsonDocument> Sort(IEnumerable<BsonDocument> docs, BsonDocument sort)
		{
			var list = docs.ToList();
			if (sort == null || sort.ElementCount == 0) return list;
			IOrderedEnumerable<BsonDocument> o = null;
			foreach (var s in sort)
			{
				if (s.Name == "$natural") { if (s.Value.ToDouble() < 0) list.Reverse(); continue; }
				bool asc = !s.Value.IsNumeric || s.Value.ToDouble() >= 0; string p = s.Name;
				Func<BsonDocument, BsonValue> k = d => SortKey(d, p, asc);
				o = o == null ? (asc ? list.OrderBy(k, Comparer.I) : list.OrderByDescending(k, Comparer.I)) : (asc ? o.ThenBy(k, Comparer.I) : o.ThenByDescending(k, Comparer.I));
			}
			return o?.ToList() ?? list;
		}
		internal static int Size(BsonDocument d) => d.ToBson<BsonDocument>().Length;
	}
}
