using System;
using Jint;
using Jint.Parser;
using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;

namespace RenmeTo
{
    // JSON (shell syntax) through MongoDB.Bson; JavaScript through Jint, its results back as BSON.
    public static class MJavaScript
    {
        const string Prelude = @"function ObjectId(s){return {$oid:s};}
function ISODate(s){return new Date(s);}
function NumberLong(n){return {$numberLong:String(n)};}
function NumberInt(n){return n|0;}
function Timestamp(t,i){this.t=t;this.i=i;}
function _eval(o){return o;}
function __json(v){return JSON.stringify(v,function(k,x){var o=this[k];return o instanceof Date?{$date:o.getTime()}:o instanceof RegExp?{$regex:o.source,$options:(o.ignoreCase?'i':'')+(o.multiline?'m':'')}:x;});}
var __g=Object.getOwnPropertyNames(this);";

        public static bool ValidJson(string text, out string err)
        {
            err = null;
            try { JSParse(text); return true; }
            catch (Exception e) { err = e.Message; return false; }
        }

        // A script, or one expression such as an anonymous function.
        public static bool IsValidScript_MS(string code, out string err)
        {
            err = null;
            try { new JavaScriptParser().Parse(code); return true; }
            catch (Exception e) { err = e.Message; }
            try { new JavaScriptParser().Parse("(" + code + "\n)"); err = null; return true; }
            catch (Exception) { return false; }
        }

        // One JSON value (document, array or scalar); text after it is an error.
        public static BsonValue JSParse(string text)
        {
            using (var r = new JsonReader(text))
            {
                var v = BsonValueSerializer.Instance.Deserialize(BsonDeserializationContext.CreateRoot(r));
                if (!r.IsAtEndOfFile())
                    throw new FormatException("Unexpected text after the JSON value.");
                return v;
            }
        }

        // A JSON document; text that is no JSON runs as JavaScript and the globals it sets become the document.
        public static BsonDocument ParseJsonDocument(string text)
        {
            BsonValue v;
            try { v = JSParse(text); }
            catch (Exception) { return Run(text, "(function(g){var r={};Object.getOwnPropertyNames(g).forEach(function(n){if(__g.indexOf(n)<0&&n!='__g')r[n]=g[n];});return __json(r);})(this)"); }
            return v.AsBsonDocument;
        }

        public static BsonDocument ToBsonDocument(string text) { return ParseJsonDocument(text); }

        public static BsonDocument From(string text) { return ParseJsonDocument(text); }

        // Runs code (with the shell helpers) and returns its value, which must be an object, as a document.
        public static BsonDocument SimpleEval(string code) { return Run(code, "__json(__v)"); }

        static BsonDocument Run(string code, string result)
        {
            var e = new Engine(o => o.TimeoutInterval(TimeSpan.FromSeconds(10))).Execute(Prelude).Execute(code);
            e.SetValue("__v", e.GetCompletionValue());
            return BsonDocument.Parse(e.Execute(result).GetCompletionValue().AsString());
        }
    }
}
