// In-memory MongoDB stand-in: server-side JavaScript (mapReduce, group, $where, eval) on Jint.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Globalization;
using System.Linq;
using System.Text;
using Jint;
using Jint.Native;
using MongoDB.Bson;

namespace MongoDB.Driver
{
	internal sealed class Js
	{
		/// <summary>
		/// Shell helpers are imitated only in part here: ObjectId() with no argument gets no new
		/// id, NumberLong and NumberInt give plain numbers rather than distinct types, tojson gives
		/// strict JSON.stringify output, and print discards its arguments, whereas mongod's print
		/// writes them to the server log.
		/// </summary>
		const string Prelude = @"
function ObjectId(s){ if(!(this instanceof ObjectId)) return new ObjectId(s); this.$oid=s; this.str=s; }
ObjectId.prototype.toString=function(){ return 'ObjectId(""'+this.str+'"")'; };
ObjectId.prototype.equals=function(o){ return o!=null && o.str==this.str; };
function NumberLong(n){ return Number(n); } function NumberInt(n){ return Number(n)|0; }
function ISODate(s){ return s===undefined ? new Date() : new Date(s); }
function tojson(o){ return JSON.stringify(o); } function print(){}
Array.sum=function(a){ var s=0; for(var i=0;i<a.length;i++) s+=a[i]; return s; };
Array.avg=function(a){ return a.length ? Array.sum(a)/a.length : undefined; };
";
		readonly Engine _e;
		readonly MemServer.Op _op;
		internal Js(MemServer.Op op, bool debug = false)
		{
			_op = op;
			_e = new Engine(o => { o.Culture(CultureInfo.InvariantCulture).LimitRecursion(200); if (debug) o.DebugMode(); });
			if (debug) _e.Step += (s, i) => { Check(); return Jint.Runtime.Debugger.StepMode.Into; };
			_e.SetValue("sleep", new Action<double>(ms => { var end = DateTime.UtcNow.AddMilliseconds(ms); while (DateTime.UtcNow < end) { Check(); System.Threading.Thread.Sleep(10); } }));
			_e.Execute(Prelude);
		}
		void Check() { if (_op != null && _op.Killed) throw new CmdError("operation was interrupted", 11601); }
		internal void Set(string name, Delegate d) => _e.SetValue(name, d);
		internal JsValue Run(string code) { Check(); return _e.Execute(code).GetCompletionValue(); }
		internal static string Fn(BsonValue code) => code == null || code.IsBsonNull ? "null" : "(" + (code.IsBsonJavaScript ? code.AsBsonJavaScript.Code : code.ToString()) + ")";
		internal static bool Truthy(JsValue v) => !(v.IsUndefined() || v.IsNull() || (v.IsBoolean() && !v.AsBoolean()) || (v.IsNumber() && (v.AsNumber() == 0 || double.IsNaN(v.AsNumber()))) || (v.IsString() && v.AsString().Length == 0));

		// BSON value as JavaScript source text.
		internal static string Lit(BsonValue v)
		{
			var sb = new StringBuilder(); Lit(v, sb); return sb.ToString();
		}
		static void Str(string s, StringBuilder sb)
		{
			sb.Append('"');
			foreach (var c in s)
			{
				if (c == '"' || c == '\\') sb.Append('\\').Append(c);
				else if (c < ' ' || c == '\u2028' || c == '\u2029') sb.Append("\\u").Append(((int)c).ToString("x4"));
				else sb.Append(c);
			}
			sb.Append('"');
		}
		static void Lit(BsonValue v, StringBuilder sb)
		{
			switch (v.BsonType)
			{
				case BsonType.Document:
					sb.Append('{'); bool first = true;
					foreach (var e in v.AsBsonDocument) { if (!first) sb.Append(','); first = false; Str(e.Name, sb); sb.Append(':'); Lit(e.Value, sb); }
					sb.Append('}'); break;
				case BsonType.Array:
					sb.Append('['); for (int i = 0; i < v.AsBsonArray.Count; i++) { if (i > 0) sb.Append(','); Lit(v.AsBsonArray[i], sb); } sb.Append(']'); break;
				case BsonType.String: case BsonType.Symbol: Str(v.ToString(), sb); break;
				case BsonType.Int32: case BsonType.Int64: case BsonType.Double: case BsonType.Decimal128:
					{
						double d = v.ToDouble();
						sb.Append(double.IsNaN(d) ? "NaN" : double.IsPositiveInfinity(d) ? "Infinity" : double.IsNegativeInfinity(d) ? "-Infinity" : d.ToString("R", CultureInfo.InvariantCulture));
						break;
					}
				case BsonType.Boolean: sb.Append(v.AsBoolean ? "true" : "false"); break;
				case BsonType.DateTime: sb.Append("new Date(").Append(v.AsBsonDateTime.MillisecondsSinceEpoch.ToString(CultureInfo.InvariantCulture)).Append(')'); break;
				case BsonType.ObjectId: sb.Append("ObjectId(\"").Append(v.AsObjectId).Append("\")"); break;
				case BsonType.JavaScript: case BsonType.JavaScriptWithScope: Str(v.AsBsonJavaScript.Code, sb); break;
				case BsonType.RegularExpression:
					sb.Append("new RegExp("); Str(v.AsBsonRegularExpression.Pattern, sb); sb.Append(','); Str(new string(v.AsBsonRegularExpression.Options.Where(c => "igm".IndexOf(c) >= 0).ToArray()), sb); sb.Append(')'); break;
				// Timestamps here, and binary data on the next line, become plain objects rather
				// than the server's Timestamp and BinData types, so ToBson turns them back into
				// documents and not into the original BSON types.
				case BsonType.Timestamp: sb.Append("{\"t\":").Append(v.AsBsonTimestamp.Timestamp).Append(",\"i\":").Append(v.AsBsonTimestamp.Increment).Append('}'); break;
				case BsonType.Binary: Lit(new BsonDocument { { "$binary", Convert.ToBase64String(v.AsByteArray) }, { "$type", ((int)v.AsBsonBinaryData.SubType).ToString("x2") } }, sb); break;
				default: sb.Append("null"); break;
			}
		}

		// JavaScript value back to BSON; numbers come back as doubles.
		internal static BsonValue ToBson(JsValue v)
		{
			if (v.IsUndefined() || v.IsNull()) return BsonNull.Value;
			if (v.IsBoolean()) return v.AsBoolean();
			if (v.IsNumber()) return v.AsNumber();
			if (v.IsString()) return v.AsString();
			if (v.IsDate()) return new BsonDateTime((long)v.AsDate().PrimitiveValue);
			if (v.IsRegExp()) { var r = v.AsRegExp(); return new BsonRegularExpression(r.Source, (r.Global ? "g" : "") + (r.IgnoreCase ? "i" : "") + (r.Multiline ? "m" : "")); }
			if (v.IsArray())
			{
				var a = v.AsArray(); var b = new BsonArray();
				int n = (int)a.Get("length").AsNumber();
				for (int i = 0; i < n; i++) b.Add(ToBson(a.Get(i.ToString(CultureInfo.InvariantCulture))));
				return b;
			}
			var o = v.AsObject();
			if (o is Jint.Native.Function.FunctionInstance) return new BsonJavaScript(o.ToString());
			var oid = o.Get("$oid");
			if (oid.IsString() && ObjectId.TryParse(oid.AsString(), out var id)) return id;
			var d = new BsonDocument();
			foreach (var p in o.GetOwnProperties())
			{
				if (p.Value.Enumerable == false) continue;
				var pv = p.Value.Value ?? o.Get(p.Key);
				if (pv.IsUndefined() || (pv.IsObject() && pv.AsObject() is Jint.Native.Function.FunctionInstance)) continue;
				d[p.Key] = ToBson(pv);
			}
			return d;
		}
		internal static string Error(Exception e)
		{
			if (e is Jint.Runtime.JavaScriptException je) return "JavaScript execution failed: " + je.Error + (je.LineNumber > 0 ? " near line " + je.LineNumber : "");
			if (e is Jint.Parser.ParserException pe) return "JavaScript execution failed: SyntaxError: " + pe.Message;
			return (e.GetType().Namespace ?? "").StartsWith("Jint") ? "JavaScript execution failed: " + e.Message : e.Message;
		}
	}
}

namespace MongoDB.Driver
{
	internal sealed partial class MemServer
	{
		int _tmp;

		// query → sort → limit → map → reduce keys with several values → finalize → output.
		BsonDocument MapReduce(Op op, string db, string coll, BsonDocument cmd)
		{
			var sw = System.Diagnostics.Stopwatch.StartNew();
			if (!cmd.Contains("map") || !cmd.Contains("reduce")) throw new CmdError("map and reduce are required", 9);
			var sort = cmd.GetValue("sort", null) as BsonDocument;
			int limit = cmd.GetValue("limit", 0).ToInt32();
			var docs = Select(op, db, coll, DocOf(cmd, "query"), sort, 0, limit);
			var js = new Js(op);
			if (cmd.GetValue("scope", null) is BsonDocument scope) foreach (var e in scope) js.Run("this[" + Js.Lit(e.Name) + "]=" + Js.Lit(e.Value) + ";");
			js.Run("var __map=" + Js.Fn(cmd["map"]) + ",__red=" + Js.Fn(cmd["reduce"]) + ",__fin=" + Js.Fn(cmd.GetValue("finalize", null)) + ",__em={},__keys=[],__ne=0,__nr=0;" +
				"function emit(k,v){ if(k===undefined) k=null; var s=JSON.stringify(k); if(!__em.hasOwnProperty(s)){ __em[s]={k:k,v:[]}; __keys.push(s); } __em[s].v.push(v); __ne++; }" +
				"function __one(k,vs){ var v=vs.length>1?(__nr++,__red(k,vs)):vs[0]; return __fin?__fin(k,v):v; }");
			foreach (var d in docs) js.Run("__map.call(" + Js.Lit(d) + ")");
			var res = Js.ToBson(js.Run("var __o=[]; for(var i=0;i<__keys.length;i++){ var e=__em[__keys[i]]; __o.push({_id:e.k,value:__one(e.k,e.v)}); } __o")).AsBsonArray
				.Select(v => v.AsBsonDocument).OrderBy(d => d["_id"], Bson.Comparer.I).ToList();
			var counts = new BsonDocument { { "input", docs.Count }, { "emit", (int)js.Run("__ne").AsNumber() }, { "reduce", 0 }, { "output", res.Count } };
			var r = new BsonDocument();
			var outv = cmd.GetValue("out", BsonNull.Value);
			string mode = "replace", target, tdb = db;
			if (outv.IsString) target = outv.AsString;
			else if (outv is BsonDocument od && od.ElementCount > 0)
			{
				mode = od.GetElement(0).Name;
				if (mode == "inline") target = null;
				else if (mode == "replace" || mode == "merge" || mode == "reduce") target = Str(od[0], "out." + mode);
				else throw new CmdError("unknown out specifier [" + mode + "]", 13522);
				if (od.Contains("db")) tdb = od["db"].AsString;
			}
			else target = "tmp.mr." + coll + "_" + Interlocked.Increment(ref _tmp);
			if (target == null) r["results"] = new BsonArray(res);
			else
			{
				if (mode == "reduce")
				{
					var old = Snapshot(tdb, target);
					for (int i = 0; i < res.Count; i++)
					{
						var o = old.FirstOrDefault(x => Bson.Eq(x["_id"], res[i]["_id"]));
						if (o != null) res[i]["value"] = Js.ToBson(js.Run("__one(" + Js.Lit(res[i]["_id"]) + ",[" + Js.Lit(o.GetValue("value", BsonNull.Value)) + "," + Js.Lit(res[i]["value"]) + "])"));
					}
				}
				lock (_lock)
				{
					var cl = GetColl(tdb, target, true);
					if (mode == "replace") cl.SetAll(res);
					else foreach (var d in res) cl.Put(d, cl.Ids.TryGetValue(d["_id"], out var old) ? old : null);
					Add(ref _docsInserted, res.Count);
				}
				r["result"] = tdb == db ? (BsonValue)target : new BsonDocument { { "db", tdb }, { "collection", target } };
			}
			counts["reduce"] = (int)js.Run("__nr").AsNumber();
			r["timeMillis"] = (int)sw.ElapsedMilliseconds; r["counts"] = counts;
			return r;
		}

		BsonDocument Group(Op op, string db, BsonDocument g)
		{
			var ns = Str(g.GetValue("ns", BsonNull.Value), "group ns");
			var cond = g.GetValue("cond", null) as BsonDocument ?? g.GetValue("condition", null) as BsonDocument ?? new BsonDocument();
			var reduce = g.GetValue("$reduce", null) ?? g.GetValue("reduce", null) ?? throw new CmdError("group $reduce must be set", 2);
			var key = g.GetValue("key", null) as BsonDocument; var keyf = g.GetValue("$keyf", null);
			var fin = g.GetValue("finalize", null);
			if (fin != null && (fin.IsBsonJavaScript ? fin.AsBsonJavaScript.Code : fin.ToString()).Trim().Length == 0) fin = null;
			var docs = Select(op, db, ns, cond, null, 0, 0);
			var js = new Js(op);
			js.Run("var __red=" + Js.Fn(reduce) + ",__fin=" + Js.Fn(fin) + ",__kf=" + Js.Fn(keyf) + ",__g={},__ks=[];" +
				"function __add(d,k){ if(__kf) k=__kf.call(d,d); var s=JSON.stringify(k); var o=__g[s]; if(o===undefined){ o={}; for(var p in k) o[p]=k[p]; var ini=" + Js.Lit(g.GetValue("initial", new BsonDocument())) + "; for(var p in ini) o[p]=ini[p]; __g[s]=o; __ks.push(s); } __red(d,o); }");
			foreach (var d in docs)
			{
				var k = new BsonDocument();
				if (key != null) foreach (var n in key.Names) k[n] = Bson.Get(d, n) ?? BsonNull.Value;
				js.Run("__add(" + Js.Lit(d) + "," + Js.Lit(k) + ")");
			}
			var ret = Js.ToBson(js.Run("var __r=[]; for(var i=0;i<__ks.length;i++){ var o=__g[__ks[i]]; if(__fin){ var f=__fin(o); if(f!==undefined) o=f; } __r.push(o); } __r"));
			return new BsonDocument { { "retval", ret }, { "count", (double)docs.Count }, { "keys", ret.AsBsonArray.Count } };
		}

		BsonDocument Eval(MongoServer c, Op op, string db, BsonValue code, BsonArray args)
		{
			var js = new Js(op, true);
			js.Set("__cmd", new Func<string, string>(json => Js.Lit(Command(c, db, BsonDocument.Parse(json)))));
			js.Set("__names", new Func<string>(() => Js.Lit(new BsonArray(CollectionNames(db)))));
			// The db object offers only these methods, unlike mongod's eval, where collections can
			// be reached as properties such as db.name and the other shell methods are present.
			js.Run("var __dbn=" + Js.Lit(db) + "; ObjectId.prototype.toJSON=function(){ return {$oid:this.str}; };" +
				"var db={ getName:function(){ return __dbn; }, runCommand:function(c){ if(typeof c=='string'){ var o={}; o[c]=1; c=o; } return eval('('+__cmd(JSON.stringify(c))+')'); }," +
				"killOp:function(n){ return this.runCommand({killOp:1,op:n}); }, currentOp:function(){ return this.runCommand('currentOp'); }, serverStatus:function(){ return this.runCommand('serverStatus'); }," +
				"stats:function(){ return this.runCommand('dbstats'); }, version:function(){ return this.serverStatus().version; }, getCollectionNames:function(){ return eval(__names()); } };");
			var text = (code.IsBsonJavaScript ? code.AsBsonJavaScript.Code : code.ToString()).Trim();
			var v = text.StartsWith("function") && text.EndsWith("}") ? js.Run("(" + text + ").apply(null," + Js.Lit(args) + ")") : js.Run(text);
			return new BsonDocument("retval", Js.ToBson(v));
		}
	}
}
