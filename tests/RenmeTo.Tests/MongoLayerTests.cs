/*
 * Exercises MMongo's parts (Databases, Collections, Script, GridFS, Indexes, Users), the MCounter
 * and MLimits helpers, the JSON and JavaScript checks, and the exporters and importer against a
 * server on port 27100. Each test opens its own connection and works in a database with its own
 * fixed name, so the tests do not touch each other's data. The GridFS tests upload through Opt,
 * which names stored files after the source file and can choose between renaming and overwriting
 * when that name is taken.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using MongoDB.Bson;
using MongoDB.Driver;
using Xunit;

namespace RenmeTo.Tests
{
    // The Mongo layer (MMongo and its helpers) against the in-memory server.
    public class MongoLayerTests
    {
        static readonly MConnection Conn = new MConnection(DBServer.Mongo, "mongolayer", 27100);
        /// <summary>
        /// Open returns the MMongo itself, so callers can put it in a using block.
        /// </summary>
        static MMongo Open() { return new MMongo(Conn).Open(); }
        static BsonDocument D(string json) { return BsonDocument.Parse(json); }

        class Opt : IMGridFSOptions
        {
            /// <summary>
            /// Rename is the default; a test can switch it to Overwrite.
            /// </summary>
            public GridFileAction FileExistsAction { get; set; } = GridFileAction.Rename;
            public bool UseFilename { get { return true; } }
            public bool ProcessSubFolders { get { return false; } }
            public string FolderSeparator { get { return "/"; } }
            public string BaseFolder { get { return ""; } }
        }

        [Fact]
        public void AddAndDropDatabase()
        {
            using (var m = Open())
            {
                m.Databases.Create("j9");
                Assert.Contains("j9", m.Databases.Get());
                m.Databases.Drop("j9");
                Assert.DoesNotContain("j9", m.Databases.Get());
            }
        }

        [Fact]
        public void AddAndDropCollection()
        {
            using (var m = Open())
            {
                m.Collections.Create("j12", "c");
                // Creating a collection also brings its database into existence, and the new
                // database lists just that collection.
                Assert.Equal(new[] { "c" }, m.Collections.Get("j12"));
                m.Collections.Drop("j12", "c");
                Assert.Empty(m.Collections.Get("j12"));
            }
        }

        [Fact]
        public void StoredJavaScript()
        {
            using (var m = Open())
            {
                m.Collections.Insert("j13", "system.js", new BsonDocument { { "_id", "f" }, { "value", new BsonJavaScript("function(){return 1;}") } });
                Assert.Equal(new[] { "f" }, m.Script.Get("j13"));
                m.Script.SetCode("j13", "f", "function(){return 2;}");
                Assert.Equal("function(){return 2;}", m.Script.GetCode("j13", "f"));
                m.Script.Delete("j13", "f");
                Assert.Empty(m.Script.Get("j13"));
            }
        }

        [Fact]
        public void GridFS()
        {
            var src = Path.Combine(Path.GetTempPath(), "ml-b.bin");
            // 300000 bytes with values i mod 256, bigger than one default-sized GridFS chunk, so
            // the saved copy must be rebuilt from several chunks.
            File.WriteAllBytes(src, Enumerable.Range(0, 300000).Select(i => (byte)i).ToArray());
            using (var m = Open())
            {
                Assert.Equal("ml-b.bin", m.GridFS.AddFile2("j41", "fs", src, new Opt()));
                // With Rename, the second upload of the same name gets a number before the
                // extension: "ml-b.bin" becomes "ml-b1.bin".
                Assert.Equal("ml-b1.bin", m.GridFS.AddFile2("j41", "fs", src, new Opt()));
                Assert.Equal(new[] { "fs" }, m.GridFS.GetNamespaces("j41"));
                Assert.Equal(2, m.GridFS.Count("j41", "fs"));
                m.GridFS.SaveFile("j41", "fs", "ml-b1.bin", src + ".out");
                Assert.Equal(File.ReadAllBytes(src), File.ReadAllBytes(src + ".out"));
                m.GridFS.DeleteFile("j41", "fs", "ml-b.bin");
                // Deleting the first upload leaves only the renamed one.
                Assert.Equal("ml-b1.bin", m.GridFS.GetFiles("j41", "fs").Single()["filename"].AsString);
            }
        }

        [Fact]
        public void OverwriteReplacesTheFileOfThatName()
        {
            var src = Path.Combine(Path.GetTempPath(), "ml-o.bin");
            using (var m = Open())
            {
                var opt = new Opt { FileExistsAction = GridFileAction.Overwrite };
                File.WriteAllBytes(src, new byte[] { 1 });
                m.GridFS.AddFile2("j42", "fs", src, opt);
                File.WriteAllBytes(src, new byte[] { 2, 3 });
                // With Overwrite, the name is kept and the single stored file is the new two-byte
                // one.
                Assert.Equal("ml-o.bin", m.GridFS.AddFile2("j42", "fs", src, opt));
                Assert.Equal(2, m.GridFS.GetFiles("j42", "fs").Single()["length"].ToInt64());
            }
        }

        [Fact]
        public void UpdateOperatorsAndLastError()
        {
            using (var m = Open())
            {
                m.Collections.Insert("j32", "c", D("{_id:1, a:1, t:[1], s:'x'}"));
                m.Collections.Insert("j32", "c", D("{_id:2, a:1}"));
                // Called before the updates whose result LastError reads back.
                m.StickTo("j32");
                // Both documents have a = 1, and both are updated; DocumentsAffected is 2 both
                // here and in LastError.
                var r = m.Collections.UpdateIt("j32", "c", D("{a:1}"), D("{$inc:{n:2}}"), true, false, true);
                Assert.Equal(2, r.DocumentsAffected);
                Assert.Equal(2, m.LastError().DocumentsAffected);
                // $push appends 2 to t, $unset removes a, and $rename moves s to u.
                m.Collections.UpdateIt("j32", "c", D("{_id:1}"), D("{$push:{t:2}, $unset:{a:1}, $rename:{s:'u'}}"), false, false, true);
                var d = m.Collections.Fetch("j32", "c", new QueryDocument("_id", 1)).Single();
                Assert.Equal(new BsonArray { 1, 2 }, d["t"]);
                Assert.False(d.Contains("a") || d.Contains("s"));
                Assert.Equal("x", d["u"].AsString);
                // The second flag upserts: no document has _id 9, so one is inserted,
                // UpdatedExisting is false and the count rises to 3.
                Assert.False(m.Collections.UpdateIt("j32", "c", D("{_id:9}"), D("{$set:{a:5}}"), false, true, true).UpdatedExisting);
                Assert.Equal(3, m.Collections.Count("j32", "c"));
            }
        }

        [Fact]
        public void CountAndRemove()
        {
            using (var m = Open())
            {
                for (int i = 1; i <= 5; i++)
                    m.Collections.Insert("j33", "c", new BsonDocument("a", i));
                // MCounter counts on its own and raises CountComputed when done; the event lets
                // the test wait up to 10 s. a > 2 matches 3, 4 and 5, so the count is 3.
                var counter = new MCounter(Conn, "j33", "c", D("{a:{$gt:2}}"));
                var done = new ManualResetEvent(false);
                counter.CountComputed += (s, e) => done.Set();
                counter.Start();
                Assert.True(done.WaitOne(10000));
                Assert.Equal(3, counter.Count);
                m.MustBeMaster();
                // Removes 3, 4 and 5, leaving 1 and 2.
                m.Collections.Remove("j33", "c", D("{a:{$gt:2}}"), true);
                Assert.Equal(2, m.Collections.Count("j33", "c"));
            }
        }

        [Fact]
        public void QueryOperatorsThroughLimits()
        {
            using (var m = Open())
            {
                for (int i = 1; i <= 6; i++)
                    m.Collections.Insert("j19", "c", new BsonDocument { { "_id", i }, { "a", i }, { "b", i % 2 == 0 ? "even" : "odd" } });
                var l = new MLimits();
                l.CopyFrom(new MLimits { Query = D("{a:{$gte:2}, b:{$in:['even']}}"), Sort = D("{a:-1}"), Fields = D("{a:1}"), Skip = 1, Limit = 1, UseLimits = true });
                var c = m.Collections.Fetch("j19", "c");
                // Trace: a >= 2 with b "even" keeps 2, 4, 6; sorting on a descending gives 6, 4,
                // 2; skipping 1 leaves 4, 2; a limit of 1 leaves 4. The projection keeps a, and
                // _id stays by default.
                Assert.Equal(D("{_id:4, a:4}"), l.Apply(ref c).Single());
                l.UseLimits = false;
                Assert.Equal(2, l.Apply(ref c).ToArray().Length);
            }
        }

        [Fact]
        public void Indexes()
        {
            using (var m = Open())
            {
                m.Collections.Insert("j40", "c", D("{a:1}"));
                // An ascending index on a is named "a_1", next to the default "_id_".
                m.Collections.Fetch("j40", "c").CreateIndex("a");
                Assert.Equal(new[] { "_id_", "a_1" }, m.Indexes.Get("j40", "c"));
                Assert.True(m.Indexes.Drop("j40", "c", "a_1").Ok);
                Assert.Equal(new[] { "_id_" }, m.Indexes.Get("j40", "c"));
            }
        }

        [Fact]
        public void Users()
        {
            using (var m = Open())
            {
                // The last argument makes the user read-only, as readOnly shows below.
                m.Users.Create("j16", "bob", "pw", true);
                Assert.Equal(new[] { "bob" }, m.Users.Get("j16"));
                Assert.True(m.Users.GetUsers("j16").Single()["readOnly"].AsBoolean);
                m.Users.Remove("j16", "bob");
                Assert.Empty(m.Users.Get("j16"));
            }
        }

        [Fact]
        public void AggregationPipelineText()
        {
            using (var m = Open())
            {
                foreach (var a in new[] { 1, 1, 2 })
                    m.Collections.Insert("j24", "c", new BsonDocument("a", a));
                // ParseJsonDocument accepts shell-style text "aggregates = [...];" and returns a
                // document keyed by the assigned name.
                var p = MJavaScript.ParseJsonDocument("aggregates = [{$group:{_id:'$a', n:{$sum:1}}}, {$sort:{_id:1}}];")["aggregates"].AsBsonArray.Select(v => v.AsBsonDocument);
                // Grouping a over 1, 1, 2 gives counts 2 and 1, ordered by _id.
                Assert.Equal(new[] { 2, 1 }, m.Collections.Fetch("j24", "c").Aggregate(p).ResultDocuments.Select(d => d["n"].ToInt32()));
            }
        }

        [Fact]
        public void ErrorResults()
        {
            using (var m = Open())
            {
                m.Collections.Insert("err", "c", D("{_id:1, s:'x'}"));
                // A second insert with _id 1 is rejected with an exception.
                Assert.ThrowsAny<MongoException>(() => m.Collections.Insert("err", "c", D("{_id:1}")));
                // $inc on the string s fails; here the failure comes back in the result rather
                // than as an exception.
                var r = m.Collections.UpdateIt("err", "c", D("{_id:1}"), D("{$inc:{s:1}}"), false, false, false);
                Assert.True(r.HasLastErrorMessage);
                Assert.ThrowsAny<Exception>(() => m.Collections.Stats("err", "nosuch"));
            }
        }

        [Fact]
        public void ConnectionOpenCloseAndReplicaSet()
        {
            var m = new MMongo(Conn);
            string err;
            // A name with a space is refused, as is a collection name already in the given list.
            Assert.False(m.Databases.IsValidNew("a b", new string[0], out err));
            Assert.False(m.Collections.IsValidNew("x", new[] { "x" }, out err));
            m.Open(true).Databases.Create("reopen");
            // The same MMongo is opened again after Close and Dispose, and sees the database it
            // created.
            m.Close(); m.Dispose();
            using (m.Open())
                Assert.Contains("reopen", m.Databases.Get());
            // A host string listing two members counts as a replica set, and connecting through it
            // still reaches the data on port 27100.
            var rs = new MConnection(DBServer.Mongo, "mongolayer:27100, other:1", 27017);
            Assert.True(rs.IsReplicaSet());
            using (var r = new MMongo(rs).Open())
                Assert.Contains("reopen", r.Databases.Get());
            // Versions compare number by number, not as text: "2.10" is above "2.6.12", which is
            // above "2.6".
            Assert.True(MMongo.ComputeVersion("2.6.12") > MMongo.ComputeVersion("2.6") && MMongo.ComputeVersion("2.10") > MMongo.ComputeVersion("2.6.12"));
        }

        [Fact]
        public void UnclosedRegexEndsInError()
        {
            // The find and update boxes parse their text here; this one ends inside a /regex.
            var parse = System.Threading.Tasks.Task.Run(() => Assert.ThrowsAny<Exception>(() => MJavaScript.ParseJsonDocument("{\"name\": /da")));
            Assert.True(parse.Wait(10000), "parsing hangs");
        }

        [Fact]
        public void JsonAndJavaScript()
        {
            string err;
            // Shell helpers such as ISODate and ObjectId are accepted; a repeated key or trailing
            // text after the document is not.
            Assert.True(MJavaScript.ValidJson("{a:1, d:ISODate('2020-01-02T03:04:05Z'), o:ObjectId('5f0000000000000000000001')}", out err));
            Assert.False(MJavaScript.ValidJson("{a:1, a:2}", out err));
            Assert.False(MJavaScript.ValidJson("{a:1} x", out err));
            Assert.True(MJavaScript.IsValidScript_MS("function(k, v) { return v.length; }", out err));
            Assert.False(MJavaScript.IsValidScript_MS("function(k) {", out err));
            BsonValue v;
            // For a timestamp value, "7, 2" is read as seconds 7 and increment 2.
            Assert.True(new MBsonData(new BsonTimestamp(1, 1)).AcceptsValue("7, 2", out v));
            Assert.Equal(new BsonTimestamp(7, 2), v);
            Assert.True(new MBsonData(new ObjectId()).AcceptsValue("ObjectId('5f0000000000000000000001')", out v));
            Assert.Equal(BsonType.ObjectId, v.BsonType);
            var doc = new BsonDocument("d", new BsonDateTime(0));
            // ToJson(true) writes dates as ISODate(...); ToJson(false) gives text that parses back
            // to the same instant, here the Unix epoch.
            Assert.Contains("ISODate(\"1970-01-01T00:00:00Z\")", doc.ToJson(true));
            Assert.Equal(0, BsonDocument.Parse(doc.ToJson(false))["d"].ToUniversalTime().Ticks - new DateTime(1970, 1, 1).Ticks);
        }

        [Fact]
        public void ExportAndImport()
        {
            var f = Path.Combine(Path.GetTempPath(), "ml-export");
            new MExportCSV().ToFile(new[] { D("{a:1, b:'x\"y'}"), D("{a:2}") }, f);
            // The header comes from the field names. Every value is quoted, an embedded quote is
            // doubled, a missing field gives "", and rows are joined with \n with no final
            // newline.
            Assert.Equal("\"a\",\"b\"\n\"1\",\"x\"\"y\"\n\"2\",\"\"", File.ReadAllText(f));
            Assert.Equal(".json", new MExportJson().FileExtn);
            new MExportExcel().ToFile(new[] { D("{a:1}") }, f);
            var ms = new MemoryStream();
            foreach (var d in new[] { D("{_id:1}"), D("{_id:2}") })
                MongoDB.Bson.Serialization.BsonSerializer.Serialize(new MongoDB.Bson.IO.BsonBinaryWriter(ms), d);
            File.WriteAllBytes(f, ms.ToArray());
            using (var m = Open())
            {
                Assert.Equal(2, m.Collections.Import("j31", "c", f, false, false, false));
                // The count stays at 2 after both imports, since both carry only _id 1 and 2.
                Assert.Equal(2, m.Collections.Import("j31", "c", f, true, true, true));
                Assert.Equal(2, m.Collections.Count("j31", "c"));
            }
        }
    }
}
