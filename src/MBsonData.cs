/*
 * Wraps one BSON value, either a whole document from a MongoDB collection or a value inside one,
 * and runs counts, finds, updates, saves and removals for it against the collection an
 * IMCollection names. Find, UnsetKey, SaveTo and Update each open an MMongo on the collection's
 * connection and dispose it when the call ends. Queries built from the value are narrowed to its
 * _id when it has one. AcceptsValue checks text typed for the value against its current BSON type
 * and builds the replacement, using the JavaScript evaluator in ParseJson for forms plain .NET
 * parsing does not read.
 */
using System;
using MongoDB.Bson;
using RenmeTo.Properties;
using MongoDB.Driver;
using MongoDB.Bson.IO;

namespace RenmeTo
{
	public class MBsonData
	{
		/// <summary>
		/// The wrapped value; subclasses replace it, and UnsetKey edits it in place to match the
		/// database.
		/// </summary>
		protected BsonValue _data;
		public MBsonData(BsonValue data)
		{
			_data = data;
		}

		public BsonValue Data
		{ get { return _data; } }

		/// <summary>
		/// Example: { _id: 5, name: "x" } gives the query { _id: 5 }; a document without _id is
		/// used whole, so each of its fields must still match the stored one.
		/// </summary>
		private QueryDocument SimplifyQuery(BsonDocument find)
		{
			// If the query has an _id field, ignore other fields since they might have been changed
			return find.Contains("_id") ? new QueryDocument("_id", find["_id"]) : new QueryDocument(find);
		}

		public long GetCount(IMCollection coll)
		{
			// Only a whole document can serve as a query; a number, string or array has no filter
			// to count with.
			if (_data.BsonType!=BsonType.Document)
				throw new Exception("Count of sub-document not supported");

			return MCollections.Count(coll, SimplifyQuery(_data.AsBsonDocument));
		}

		public BsonDocument[] Find(IMCollection coll)
		{
			using (MMongo mongo = new MMongo(coll.Connection).Open())
				return mongo.Collections.Fetch(coll.Database, coll.Collection, SimplifyQuery(_data.AsBsonDocument));
		}

		public void RemoveAll(IMCollection coll)
		{
			// The value itself is the filter, not narrowed to _id, and the as cast gives null for
			// any value that is not a document.
			MCollections.Remove(coll, _data as BsonDocument, false);
		}

		/// <summary>
		/// Remove the field specified by crumbs from the document(s) it belongs to
		/// </summary>
		/// <param name="crumbs">The keys used to find the field from root document</param>
		public void UnsetKey(IMCollection coll, object[] crumbs)
		{
			// Example: crumbs { "a", 2, "b" } give the key "a.2.b".
			string key = GetKeyCrumbs(crumbs, false);

			// The key is the dotted path built from all crumbs.
			BsonDocument rm = new BsonDocument("$unset", new BsonDocument(key, 1));
			// The filter is the full cached value rather than its _id, so the update only matches
			// stored documents whose fields still hold these values.
			using (MMongo mongo = new MMongo(coll.Connection).Open())
				mongo.Collections.Update(coll.Database, coll.Collection, _data as BsonDocument, rm);

			// Update the value we may already have cached
			BsonValue val = crumbs.Length == 0 ? _data : MUtil.Bson.GetValueByPath(_data.AsBsonDocument, GetKeyCrumbs(crumbs, true));
			if (val != null && val.IsBsonDocument) val.AsBsonDocument.Remove(crumbs[crumbs.Length - 1].ToString());
		}

		/// <summary>
		/// Save this sub-document back into the full document and update the MongoDB database
		/// </summary>
		public void SaveTo(IMCollection coll, BsonDocument full_doc)
		{
			BsonDocument save = null;
			using (MMongo mongo = new MMongo(coll.Connection).Open())
			{
				// The document to save is built from full_doc and this sub-document by
				// MUtil.Bson.Copy, and that result is written back as a whole document.
				save = MUtil.Bson.Copy(full_doc, _data.AsBsonDocument);
				mongo.Collections.Save(coll.Database, coll.Collection, save);
			}
		}

		/// <summary>
		/// Modifies sub-document
		/// </summary>
		/// <param name="upd">Sub-document or document containing modifier operations: $inc, $set, $unset, $push, $pushAll, $addToSet, $pop, $pull, $pullAll, $rename, $bit</param>
		public SafeModeResult Update(IMCollection coll, BsonDocument upd)
		{
			SafeModeResult res = null;
			// Matched by _id where the value has one, so fields edited since loading do not stop
			// the match.
			using (MMongo mongo = new MMongo(coll.Connection).Open())
				res = mongo.Collections.Update(coll.Database, coll.Collection, SimplifyQuery(_data.AsBsonDocument), upd);

			return res;
		}

		/// <summary>
		/// Joins each crumb's text with dots, dropping the last when skipLast is set; no crumbs, or
		/// one crumb with skipLast, gives an empty string. Int crumbs become array positions, as in
		/// "tags.0".
		/// </summary>
		private string GetKeyCrumbs(object[] crmbs, bool skipLast)
		{
			System.Collections.Generic.List<string> crumbs = new System.Collections.Generic.List<string>();
			foreach (object c in crmbs)
				crumbs.Add(c.ToString());
			if (skipLast && crumbs.Count > 0) crumbs.RemoveAt(crumbs.Count-1);
			return string.Join(".", crumbs.ToArray());
		}

		/// <summary>
		/// Returns whether strVal is valid for the value's current BSON type and sets newVal to the
		/// replacement. A true result with newVal null means nothing to change: blank numeric
		/// input, or a document or array. Binary, Undefined, Null, Symbol and every type without a
		/// case here are refused.
		/// </summary>
		public bool AcceptsValue(string strVal, out BsonValue newVal)
		{
			bool accepts = false;
			BsonValue parsedVal = null;
			// Numbers are parsed from the trimmed text, while strings and JavaScript keep strVal
			// exactly as typed, spaces included.
			string sVal = strVal == null ? null : strVal.Trim();

			newVal = null;
			switch (_data.BsonType)
			{
				case BsonType.Double:
					if (string.IsNullOrEmpty(sVal)) return true; // No change
					double d;
					// double.TryParse follows the current culture's number rules; text it refuses
					// goes to the evaluator and is accepted only if the result is a double.
					accepts = double.TryParse(sVal, out d);
					if (accepts)
					{
						newVal = BsonDouble.Create(d);
					}
					else
					{
						parsedVal = ParseJson(sVal);
						accepts = parsedVal != null && parsedVal.BsonType == BsonType.Double;
						if (accepts)
						{
							newVal = parsedVal;
						}
					}
					break;

				case BsonType.String:
					accepts = strVal != null;
					if (accepts)
					{
						newVal = BsonString.Create(strVal);
					}
					break;
				// Documents and arrays aren't edited directly, always accept them
				case BsonType.Document:
				case BsonType.Array:
					accepts = true;
					break;
				case BsonType.Binary:
				case BsonType.Undefined:
					break;

				case BsonType.ObjectId:
					parsedVal = ParseJson(strVal);
					accepts = parsedVal != null && parsedVal.BsonType == BsonType.ObjectId;
					if (accepts)
					{
						newVal = parsedVal;
					}
					else
					{
						string jVal = string.Format("{{b:'{0}'}}", strVal);
						parsedVal = ParseJson(jVal);
						accepts = parsedVal != null && parsedVal.BsonType == BsonType.ObjectId;
						if (accepts)
						{
							newVal = parsedVal;
						}
					}
					break;
				case BsonType.Boolean:
					// Lowercasing lets "True" or "FALSE" evaluate as the JavaScript literals true
					// and false.
					parsedVal = ParseJson(strVal.ToLower());
					accepts = parsedVal != null && parsedVal.BsonType == BsonType.Boolean;
					if (accepts)
					{
						newVal = parsedVal;
					}
					break;

				case BsonType.DateTime:
					// Unless times are shown in local time, shift the entered value by the local UTC offset
					parsedVal = ParseJson(strVal);
					accepts = parsedVal != null && parsedVal.BsonType == BsonType.DateTime;
					if (accepts)
					{
						newVal = parsedVal;
					}
					else
					{
						DateTime dVal;
						accepts = DateTime.TryParse(strVal, out dVal);
						if (accepts)
						{
							if (!Settings.Default.Views_UseLocalTimeZone)
							{
								// Example: where the offset is +02:00, an entered 10:00 is stored
								// as 12:00; the offset is taken for the entered moment, so it
								// follows daylight saving.
								TimeSpan strip = TimeZone.CurrentTimeZone.GetUtcOffset(dVal);
								dVal = dVal.Add(strip);
							}
							newVal = BsonDateTime.Create(dVal);
						}
					}
					break;
				case BsonType.Null:
				case BsonType.Symbol:
					break;
				case BsonType.RegularExpression:
					parsedVal = ParseJson(strVal);
					accepts = parsedVal != null && parsedVal.BsonType == BsonType.RegularExpression;
					if (accepts)
					{
						newVal = parsedVal;
					}
					else
					{
						string jVal = string.Format("{{b:{0}}}", strVal.Trim());
						parsedVal = ParseJson(jVal);
						accepts = parsedVal != null && parsedVal.BsonType == BsonType.RegularExpression;
						if (accepts)
						{
							newVal = parsedVal;
						}
					}
					break;
				case BsonType.JavaScript:
					accepts = strVal != null;
					if (accepts)
					{
						newVal = BsonJavaScript.Create(strVal);
					}
					break;
				case BsonType.JavaScriptWithScope:
					accepts = strVal != null;
					if (accepts)
					{
						// The text is the code, as the tree shows it; the scope stays as it was.
						newVal = new BsonJavaScriptWithScope(strVal, _data.AsBsonJavaScriptWithScope.Scope);
					}
					break;

				case BsonType.Int32:
					if (string.IsNullOrEmpty(sVal)) return true; // No change
					int i;
					// Unlike Double and Int64 there is no evaluator fallback, so text outside the
					// Int32 range, such as "2147483648", is refused.
					accepts = int.TryParse(sVal, out i);
					if (accepts)
					{
						newVal = BsonInt32.Create(i);
					}
					break;

				case BsonType.Timestamp:
					if (string.IsNullOrEmpty(sVal)) return true; // No change
					long lo;
					accepts = long.TryParse(sVal, out lo);
					if (accepts)
					{
						// A plain number is taken as the whole 64-bit timestamp value.
						newVal = BsonTimestamp.Create(lo);
					}
					else
					{
						const string parseAsTst = "new Timestamp(";
						// Otherwise the text becomes constructor arguments: "5, 1" is evaluated as
						// new Timestamp(5, 1) and accepted only if that yields a document with
						// Int32 fields t and i, here 5 and 1, which form the timestamp.
						string jVal = parseAsTst + sVal + ")";
						parsedVal = ParseJson(jVal);
						accepts = parsedVal != null && parsedVal.BsonType == BsonType.Document && parsedVal.AsBsonDocument.Contains("t") && parsedVal.AsBsonDocument.Contains("i") && parsedVal.AsBsonDocument["t"].BsonType == BsonType.Int32 && parsedVal.AsBsonDocument["i"].BsonType == BsonType.Int32;
						if (accepts)
						{
							int t = parsedVal.AsBsonDocument["t"].AsInt32;
							BsonValue i2 = parsedVal.AsBsonDocument["i"];
							BsonTimestamp bVal = new BsonTimestamp(t, i2.AsInt32);
							newVal = bVal;
						}
					}
					break;

				case BsonType.Int64:
					if (string.IsNullOrEmpty(sVal)) return true; // No change
					long l;
					accepts = long.TryParse(sVal, out l);
					if (accepts)
					{
						newVal = BsonInt64.Create(l);
					}
					else
					{
						// Text long.TryParse refuses is accepted only if the evaluator turns it
						// into an Int64.
						parsedVal = ParseJson(sVal);
						accepts = parsedVal != null && parsedVal.BsonType == BsonType.Int64;
						if (accepts)
						{
							newVal = parsedVal;
						}
					}
					break;
			}
			return accepts;
		}

		/// <summary>
		/// Evaluates jValue as a JavaScript expression placed as the _ field of an object passed to
		/// _eval, and returns that field. Any error, including invalid text or a result without _,
		/// gives null, and every caller treats null as refusal.
		/// </summary>
		private BsonValue ParseJson(string jValue)
		{
			BsonValue val = null;

			try
			{
				BsonDocument parse = MJavaScript.SimpleEval(string.Format("_eval({{_:{0}}})", jValue));
				val = parse["_"];
			}
			catch (Exception) { }

			return (val);
		}
	}
}
