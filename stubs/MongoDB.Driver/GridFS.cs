// Replacement for the legacy MongoDB C# driver 1.x GridFS classes the program calls: files and chunks as ordinary collections.
using System;
using System.IO;
using System.Linq;
using MongoDB.Bson;

namespace MongoDB.Driver.GridFS
{
	/// <summary>
	/// The driver's Upload returns the new file's MongoGridFSFileInfo, but this stub's Upload
	/// returns nothing.
	/// </summary>
	public class MongoGridFSSettings
	{
		public string Root { get; set; } = "fs";
	}
	public class MongoGridFSCreateOptions
	{
		public string ContentType { get; set; }
	}

	public class MongoGridFS
	{
		const int ChunkSize = 256 * 1024;
		internal readonly MongoCollection<BsonDocument> Files, Chunks;
		public MongoGridFS(MongoDatabase db, MongoGridFSSettings settings)
		{
			Files = db.GetCollection(settings.Root + ".files"); Chunks = db.GetCollection(settings.Root + ".chunks");
		}
		// Chunks {files_id, n, data} first, then the files document {filename, length, chunkSize, uploadDate, md5, contentType}.
		public void Upload(Stream stream, string remoteFileName, MongoGridFSCreateOptions options)
		{
			if (!Chunks.GetIndexes().Any(i => i.Name == "files_id_1_n_1"))
				Chunks.CreateIndex(new IndexKeysDocument { { "files_id", 1 }, { "n", 1 } }, new IndexOptionsDocument("unique", true));
			var id = ObjectId.GenerateNewId();
			var buf = new byte[ChunkSize];
			long length = 0;
			using (var md5 = System.Security.Cryptography.MD5.Create())
			{
				for (int n = 0; ; n++)
				{
					int got = 0, r;
					while (got < ChunkSize && (r = stream.Read(buf, got, ChunkSize - got)) > 0) got += r;
					if (got > 0)
					{
						var data = new byte[got]; Array.Copy(buf, data, got);
						md5.TransformBlock(data, 0, got, null, 0);
						Chunks.Insert(new BsonDocument { { "_id", ObjectId.GenerateNewId() }, { "files_id", id }, { "n", n }, { "data", new BsonBinaryData(data) } }, SafeMode.True);
						length += got;
					}
					if (got < ChunkSize) break;
				}
				md5.TransformFinalBlock(new byte[0], 0, 0);
				var f = new BsonDocument { { "_id", id }, { "filename", remoteFileName }, { "length", length }, { "chunkSize", ChunkSize }, { "uploadDate", DateTime.UtcNow },
					{ "md5", BitConverter.ToString(md5.Hash).Replace("-", "").ToLowerInvariant() } };
				if (options?.ContentType != null) f["contentType"] = options.ContentType;
				Files.Insert(f, SafeMode.True);
			}
		}
		public MongoGridFSFileInfo FindOneById(BsonValue id)
		{
			return new MongoGridFSFileInfo(this, Files.FindOne(new QueryDocument("_id", id)) ?? throw new FileNotFoundException("GridFS file not found: " + id));
		}
	}

	public class MongoGridFSFileInfo
	{
		readonly MongoGridFS _fs;
		readonly BsonDocument _d;
		// The newest file of that name.
		public MongoGridFSFileInfo(MongoGridFS fs, string remoteFileName)
		{
			_fs = fs;
			_d = fs.Files.Find(new QueryDocument("filename", remoteFileName)).SetSortOrder(new SortByDocument("uploadDate", -1)).SetLimit(1).FirstOrDefault()
				?? throw new FileNotFoundException("GridFS file not found: " + remoteFileName);
		}
		internal MongoGridFSFileInfo(MongoGridFS fs, BsonDocument d)
		{
			_fs = fs; _d = d;
		}
		public void Delete()
		{
			_fs.Chunks.Remove(new QueryDocument("files_id", _d["_id"]), SafeMode.True);
			_fs.Files.Remove(new QueryDocument("_id", _d["_id"]), SafeMode.True);
		}
		// The chunks in order as one stream; its Length is what arrived.
		public Stream OpenRead()
		{
			// The whole file is read into memory when it is opened. The driver's OpenRead instead
			// returns a MongoGridFSStream that fetches chunks as they are read.
			var ms = new MemoryStream();
			foreach (var c in _fs.Chunks.Find(new QueryDocument("files_id", _d["_id"])).SetSortOrder(new SortByDocument("n", 1)))
			{
				var b = c["data"].AsBsonBinaryData.Bytes; ms.Write(b, 0, b.Length);
			}
			ms.Position = 0;
			return ms;
		}
	}
}
