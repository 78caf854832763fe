// In-memory MongoDB stand-in: update operators and replacement documents.
using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson;

namespace MongoDB.Driver
{
	internal static class Updater
	{
		internal static bool IsOperators(BsonDocument u)
		{
			bool ops = u.ElementCount > 0 && u.GetElement(0).Name.StartsWith("$");
			if (u.Any(e => e.Name.StartsWith("$") != ops)) throw new CmdError("Invalid modifier specified: " + u.First(e => !e.Name.StartsWith("$")).Name, 9);
			return ops;
		}

		// Returns the changed copy of doc (doc itself is left as it is).
		internal static BsonDocument Apply(BsonDocument doc, BsonDocument u, bool inserting)
		{
			if (!IsOperators(u))
			{
				var r = (BsonDocument)u.DeepClone();
				if (doc.Contains("_id"))
				{
					if (r.Contains("_id") && !Bson.Eq(r["_id"], doc["_id"]) ) throw new CmdError("The _id field cannot be changed from {_id: " + doc["_id"] + "} to {_id: " + r["_id"] + "}.", 16837);
					r.Remove("_id"); r.InsertAt(0, new BsonElement("_id", doc["_id"]));
				}
				return r;
			}
			var d = (BsonDocument)doc.DeepClone();
			foreach (var op in u)
			{
				if (!op.Value.IsBsonDocument) throw new CmdError("Modifier " + op.Name + " allowed for objects only", 9);
				foreach (var f in op.Value.AsBsonDocument)
				{
					if (f.Name == "_id" && !inserting) throw new CmdError("Mod on _id not allowed", 10148);
					One(d, op.Name, f.Name, f.Value);
				}
			}
			return d;
		}

		// Finds the container of the last path part; creates documents on the way when asked.
		static BsonValue Parent(BsonDocument d, string path, bool create, out string last)
		{
			var parts = path.Split('.'); last = parts[parts.Length - 1];
			BsonValue cur = d;
			for (int i = 0; i < parts.Length - 1; i++)
			{
				BsonValue next = null;
				if (cur is BsonDocument cd) { if (!cd.TryGetValue(parts[i], out next) && create) cd[parts[i]] = next = new BsonDocument(); }
				else if (cur is BsonArray ca && int.TryParse(parts[i], out int n))
				{
					if (n < ca.Count) next = ca[n];
					else if (create) { while (ca.Count < n) ca.Add(BsonNull.Value); ca.Add(next = new BsonDocument()); }
				}
				else if (create) throw new CmdError("cannot use the part (" + parts[i] + " of " + path + ") to traverse the element", 16837);
				if (next == null) return null;
				cur = next;
			}
			return cur;
		}
		static BsonValue GetAt(BsonValue c, string k)
		{
			if (c is BsonDocument d) return d.GetValue(k, null);
			if (c is BsonArray a && int.TryParse(k, out int n) && n < a.Count) return a[n];
			return null;
		}
		static void SetAt(BsonValue c, string k, BsonValue v, string path)
		{
			if (c is BsonDocument d) d[k] = v;
			else if (c is BsonArray a && int.TryParse(k, out int n)) { while (a.Count <= n) a.Add(BsonNull.Value); a[n] = v; }
			else throw new CmdError("cannot use the part (" + k + " of " + path + ") to traverse the element", 16837);
		}
		static BsonArray ArrayAt(BsonValue c, string k, string path, string op, bool create)
		{
			var v = GetAt(c, k);
			if (v == null) { if (!create) return null; var a = new BsonArray(); SetAt(c, k, a, path); return a; }
			return v as BsonArray ?? throw new CmdError("Cannot apply " + op + " modifier to non-array", 10141);
		}

		static BsonValue Add(BsonValue a, BsonValue b)
		{
			if (a.IsDouble || b.IsDouble) return a.ToDouble() + b.ToDouble();
			long x = a.ToInt64(), y = b.ToInt64(), r;
			try { r = checked(x + y); } catch (OverflowException) { return a.ToDouble() + b.ToDouble(); }
			return a.IsInt64 || b.IsInt64 || r > int.MaxValue || r < int.MinValue ? (BsonValue)r : (int)r;
		}

		static void One(BsonDocument d, string op, string path, BsonValue v)
		{
			string k;
			switch (op)
			{
				case "$set": SetAt(Parent(d, path, true, out k), k, v.DeepClone(), path); return;
				case "$unset":
					{
						var c = Parent(d, path, false, out k);
						if (c is BsonDocument cd) cd.Remove(k); else if (c is BsonArray ca && int.TryParse(k, out int n) && n < ca.Count) ca[n] = BsonNull.Value;
						return;
					}
				case "$inc":
					{
						if (!v.IsNumeric) throw new CmdError("Cannot increment with non-numeric argument", 14);
						var c = Parent(d, path, true, out k); var old = GetAt(c, k);
						if (old == null) { SetAt(c, k, v, path); return; }
						if (!old.IsNumeric) throw new CmdError("Cannot apply " + op + " modifier to non-number", 16837);
						SetAt(c, k, Add(old, v), path); return;
					}
				case "$push": case "$pushAll": case "$addToSet":
					{
						var c = Parent(d, path, true, out k);
						var a = ArrayAt(c, k, path, op, true);
						// A value holding $each contributes only its $each array here, and any
						// $slice, $sort or $position beside it is ignored, while a MongoDB server
						// applies them to the pushed array.
						IEnumerable<BsonValue> items;
						if (op == "$pushAll") items = v as BsonArray ?? throw new CmdError("$pushAll requires an array of values", 10153);
						else if (v is BsonDocument vd && vd.Contains("$each")) items = vd["$each"] as BsonArray ?? throw new CmdError("$each requires an array", 2);
						else items = new[] { v };
						foreach (var x in items) if (op != "$addToSet" || !a.Any(y => Bson.Eq(x, y))) a.Add(x.DeepClone());
						return;
					}
				case "$pop":
					{
						var a = ArrayAt(Parent(d, path, false, out k), k, path, op, false);
						// Any number is accepted: a negative one removes the first element and
						// zero or a positive one removes the last, whereas a MongoDB server
						// rejects any value other than 1 and -1.
						if (a != null && a.Count > 0) a.RemoveAt(v.ToDouble() < 0 ? 0 : a.Count - 1);
						return;
					}
				case "$pull": case "$pullAll":
					{
						var a = ArrayAt(Parent(d, path, false, out k), k, path, op, false);
						if (a == null) return;
						Func<BsonValue, bool> hit;
						if (op == "$pullAll") { var all = v as BsonArray ?? throw new CmdError("$pullAll requires an array argument", 2); hit = x => all.Any(y => Bson.Eq(x, y)); }
						else if (Bson.IsOps(v)) hit = x => Bson.MatchValues(new List<BsonValue> { x }, v, null);
						else if (v is BsonDocument q) hit = x => x is BsonDocument xd && Bson.Match(xd, q);
						else hit = x => v.IsBsonRegularExpression ? Bson.MatchValues(new List<BsonValue> { x }, new BsonDocument("$regex", v), null) : Bson.Eq(x, v);
						var keep = a.Where(x => !hit(x)).ToList();
						a.Clear(); a.AddRange(keep);
						return;
					}
				case "$rename":
					{
						if (!v.IsString) throw new CmdError("$rename target must be a string", 2);
						var c = Parent(d, path, false, out k);
						if (!(c is BsonDocument cd) || !cd.Contains(k)) return;
						var val = cd[k]; cd.Remove(k);
						SetAt(Parent(d, v.AsString, true, out var k2), k2, val, v.AsString);
						return;
					}
				case "$bit":
					{
						var c = Parent(d, path, true, out k);
						var old = GetAt(c, k) ?? 0;
						if (!(old.IsInt32 || old.IsInt64) || !v.IsBsonDocument) throw new CmdError("$bit needs an integer field and {and|or|xor: n}", 10138);
						long x = old.ToInt64();
						foreach (var b in v.AsBsonDocument)
						{
							long n = b.Value.ToInt64();
							if (b.Name == "and") x &= n; else if (b.Name == "or") x |= n; else if (b.Name == "xor") x ^= n;
							else throw new CmdError("$bit: unknown operation " + b.Name, 2);
						}
						SetAt(c, k, old.IsInt32 ? (BsonValue)(int)x : x, path);
						return;
					}
				// Update operators not listed above, such as $min, $max, $mul, $setOnInsert and
				// $currentDate, end here with error 9, although a MongoDB server supports them.
				default: throw new CmdError("Invalid modifier specified: " + op, 9);
			}
		}

		// The document an upsert starts from: the query's equality parts.
		internal static BsonDocument Seed(BsonDocument q)
		{
			var d = new BsonDocument();
			foreach (var e in q)
			{
				if (e.Name == "$and") { foreach (var c in e.Value.AsBsonArray.OfType<BsonDocument>()) foreach (var x in Seed(c)) SetAt(Parent(d, x.Name, true, out var k0), k0, x.Value, x.Name); continue; }
				if (e.Name.StartsWith("$")) continue;
				BsonValue v = e.Value;
				if (Bson.IsOps(v)) { if (v.AsBsonDocument.Contains("$eq")) v = v["$eq"]; else continue; }
				SetAt(Parent(d, e.Name, true, out var k), k, v.DeepClone(), e.Name);
			}
			return d;
		}
	}
}
