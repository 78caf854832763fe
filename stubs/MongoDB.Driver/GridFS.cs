// Replacement for the legacy MongoDB C# driver 1.x GridFS classes the program calls: files and chunks as ordinary collections.
using System;
using System.IO;
using System.Linq;
using MongoDB.Bson;

namespace MongoDB.Driver.GridFS
{
	public class MongoGridFSSettings
	{
		public string Root { get; set; } = "fs";
		public int ChunkSize { get; set; } = 256 * 1024;
	}
	public class MongoGridFSCreateOptions
	{
		public string ContentType { get; set; }
		public int ChunkSize { get; set; }
		public string[] Aliases { get; set; }
		public BsonDocument Metadata { get; set; }
		public DateTime UploadDate { get; set; }
		public BsonValue Id { get; set; }
	}

	public class MongoGridFS
	{
		public MongoGridFS(MongoDatabase db) : this(db, new MongoGridFSSettings()) { }
		public MongoGridFS(MongoDatabase db, MongoGridFSSettings settings)
		{
			Database = db; Settings = settings;
			Files = db.GetCollection(settings.Root + ".files"); Chunks = db.GetCollection(settings.Root + ".chunks");
		}
		public MongoDatabase Database { get; }
		public MongoGridFSSettings Settings { get; }
		public MongoCollection<BsonDocument> Files { get; }
		public MongoCollection<BsonDocument> Chunks { get; }

		public MongoGridFSFileInfo Upload(string localFileName) => Upload(localFileName, Path.GetFileName(localFileName));
		public MongoGridFSFileInfo Upload(string localFileName, string remoteFileName)
		{
			using (var s = File.OpenRead(localFileName)) return Upload(s, remoteFileName);
		}
		public MongoGridFSFileInfo Upload(Stream stream, string remoteFileName) => Upload(stream, remoteFileName, new MongoGridFSCreateOptions());
		public MongoGridFSFileInfo Upload(Stream stream, string remoteFileName, MongoGridFSCreateOptions options)
		{
			if (!Chunks.IndexExistsByName("files_id_1_n_1"))
				Chunks.CreateIndex(new IndexKeysDocument { { "files_id", 1 }, { "n", 1 } }, new IndexOptionsDocument("unique", true));
			var id = options.Id ?? ObjectId.GenerateNewId();
			int size = options.ChunkSize > 0 ? options.ChunkSize : Settings.ChunkSize, n = 0;
			long length = 0;
			var buf = new byte[size];
			using (var md5 = System.Security.Cryptography.MD5.Create())
			{
				while (true)
				{
					int got = 0, r;
					while (got < size && (r = stream.Read(buf, got, size - got)) > 0) got += r;
					if (got == 0) break;
					var data = new byte[got]; Array.Copy(buf, data, got);
					md5.TransformBlock(data, 0, got, null, 0);
					Chunks.Insert(new BsonDocument { { "_id", ObjectId.GenerateNewId() }, { "files_id", id }, { "n", n++ }, { "data", new BsonBinaryData(data) } });
					length += got;
					if (got < size) break;
				}
				md5.TransformFinalBlock(new byte[0], 0, 0);
				var f = new BsonDocument { { "_id", id }, { "filename", remoteFileName }, { "length", length }, { "chunkSize", size },
					{ "uploadDate", options.UploadDate == default(DateTime) ? DateTime.UtcNow : options.UploadDate },
					{ "md5", BitConverter.ToString(md5.Hash).Replace("-", "").ToLowerInvariant() } };
				if (options.ContentType != null) f["contentType"] = options.ContentType;
				if (options.Aliases != null) f["aliases"] = new BsonArray(options.Aliases);
				if (options.Metadata != null) f["metadata"] = options.Metadata;
				Files.Insert(f);
				return new MongoGridFSFileInfo(this, f);
			}
		}
		public MongoGridFSFileInfo FindOne(string remoteFileName) { var i = new MongoGridFSFileInfo(this, remoteFileName); return i.Exists ? i : null; }
		public bool Exists(string remoteFileName) => Files.Count(new QueryDocument("filename", remoteFileName)) > 0;
		public void Delete(string remoteFileName)
		{
			foreach (var f in Files.Find(new QueryDocument("filename", remoteFileName)).SetFields("_id").ToList()) DeleteById(f["_id"]);
		}
		public void DeleteById(BsonValue id)
		{
			Chunks.Remove(new QueryDocument("files_id", id));
			Files.Remove(new QueryDocument("_id", id));
		}
		public void Download(Stream stream, string remoteFileName)
		{
			using (var s = new MongoGridFSFileInfo(this, remoteFileName).OpenRead()) s.CopyTo(stream);
		}
	}

	public class MongoGridFSFileInfo
	{
		readonly MongoGridFS _fs;
		BsonDocument _d;
		internal MongoGridFSFileInfo(MongoGridFS fs, BsonDocument d) { _fs = fs; _d = d; Name = d["filename"].AsString; }
		// The newest file of that name, as the driver picks it.
		public MongoGridFSFileInfo(MongoGridFS fs, string remoteFileName)
		{
			_fs = fs; Name = remoteFileName;
			_d = fs.Files.Find(new QueryDocument("filename", remoteFileName)).SetSortOrder(new SortByDocument("uploadDate", -1)).SetLimit(1).FirstOrDefault();
		}
		public bool Exists => _d != null;
		public string Name { get; }
		BsonDocument D => _d ?? throw new FileNotFoundException("GridFS file not found: " + Name);
		public BsonValue Id => D["_id"];
		public long Length => D["length"].ToInt64();
		public int ChunkSize => D["chunkSize"].ToInt32();
		public string ContentType => D.GetValue("contentType", BsonNull.Value).IsString ? D["contentType"].AsString : null;
		public string MD5 => D.GetValue("md5", "").ToString();
		public DateTime UploadDate => D["uploadDate"].ToUniversalTime();
		public BsonDocument Metadata => D.GetValue("metadata", BsonNull.Value) as BsonDocument;
		public void Delete() => _fs.DeleteById(Id);
		public Stream OpenRead()
		{
			var ms = new MemoryStream();
			foreach (var c in _fs.Chunks.Find(new QueryDocument("files_id", Id)).SetSortOrder(new SortByDocument("n", 1)))
			{
				var b = c["data"].AsBsonBinaryData.Bytes; ms.Write(b, 0, b.Length);
			}
			ms.Position = 0;
			return ms;
		}
	}
}
