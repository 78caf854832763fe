/*
 * Works with GridFS through the MongoServer held by the base class. A bucket named ns is the pair
 * of collections "ns.files" and "ns.chunks". GetNamespaces finds the prefixes that have both
 * collections. Listing and counting read ns.files directly, while uploads, deletes and downloads
 * open a MongoGridFS whose Root is ns. AddFile2 turns a local path into a stored name, uses
 * FileCount to look for a clash, and then overwrites, renames through GetUniqueName, or skips
 * before calling AddFile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using MongoDB.Bson;
using System.IO;
using MongoDB.Driver.GridFS;
namespace RenmeTo
{
    public class MGridSys:MUsesMongo
    {
        public MGridSys(MongoServer mongo10):base(mongo10){}
        /// <summary>
        /// Collection names are sorted here, and that order carries over to the namespaces found
        /// from them.
        /// </summary>
        private string[] GetCollections(string db)
        {
            var cl = new List<string>();
            cl.AddRange(_mongo10.GetDatabase(db).GetCollectionNames());
            cl.Sort();
            return cl.ToArray();
        }
        public string[] GetNamespaces(string db)
        {
            var filesNS = new List<string>();
            var chunksNS = new List<string>();
            var collections = new List<string>();
            var cl=GetCollections(db);
            // A prefix counts as a bucket only when both its .files and .chunks collections exist:
            // the collections fs.files, fs.chunks and x.files give just "fs".
            for (int i = 0; i < cl.Length; i++)
            {
                var colName = cl[i];
                if (colName.EndsWith(".files"))
                    filesNS.Add(colName.Substring(0, colName.Length - ".files".Length));
                if (colName.EndsWith(".chunks"))
                    chunksNS.Add(colName.Substring(0, colName.Length - ".chunks".Length));
            }
            foreach (var s in filesNS)
            {
                if (chunksNS.Contains(s))
                    collections.Add(s);
            }
            // With no complete pair, the sentinel "--NONE--" is returned instead of an empty
            // array, so callers must check for it.
            if (collections.Count <= 0)
                return new[] {"--NONE--"};
            return collections.ToArray();
        }
        public BsonDocument[] GetFiles(string db, string ns)
        {
            return MUtil.Bson.ReadFrom(_mongo10.GetDatabase(db).GetCollection(ns+ ".files").FindAll());
        }
        public BsonDocument[] GetFiles(string db, string ns, int skip, int limit)
        {
            // Skip and Limit are set on the cursor before ReadFrom enumerates it, which yields one
            // page of file documents.
            var c = _mongo10.GetDatabase(db).GetCollection(ns + ".files").FindAll();
            c.Skip = skip;
            c.Limit = limit;
            return MUtil.Bson.ReadFrom(c);
        }
        public int Count(string db, string ns)
        {
            return (int)_mongo10.GetDatabase(db).GetCollection(ns+".files").FindAll().Count();
        }
        public void AddFile(string db, string ns, string filepath, string mongoName)
        {
                var info = new FileInfo(filepath);
                var settings = new MongoGridFSSettings();
                // With Root set to ns, the driver writes to ns.files and ns.chunks, the same pair
                // the listing methods read.
                settings.Root = ns;
                var fs = new MongoGridFS(_mongo10.GetDatabase(db), settings);
                var options = new MongoGridFSCreateOptions();
                // The content type is looked up from the file's extension.
                options.ContentType = MUtil.IO.GetMimeType(MUtil.IO.GetExtension(filepath));
                using (var stream = new FileStream(filepath, FileMode.Open, FileAccess.Read))
                {
                    fs.Upload(stream, mongoName, options);   
                }
        }
        /// <summary>
        /// Returns the name the file was stored under, or null when nothing was uploaded; Skip and
        /// Quit both return null here.
        /// </summary>
        public string AddFile2(string db, string ns, string filepath, IMGridFSOptions options)
        {
            var mongoName = ResolveName(filepath, options);
            // Counts the files whose filename equals the resolved name, which decides whether a
            // clash action applies.
            var nameExistsCount = FileCount(db, ns, new[] { mongoName });
            if(nameExistsCount>0)
            {
                switch (options.FileExistsAction)
                {
                        // Overwrite removes every file of that name before the upload.
                        case GridFileAction.Overwrite:
                            for (int i = 0; i < nameExistsCount; i++)
                                DeleteFile(db, ns, mongoName);
                            break;
                        case GridFileAction.Rename:
                            mongoName = GetUniqueName(db, ns, mongoName, options.FolderSeparator);
                            break;
                        case GridFileAction.Skip:
                        case GridFileAction.Quit:
                            mongoName = null;
                            break;
                }
            }
            if(mongoName!=null)
                AddFile(db, ns, filepath, mongoName);
            return mongoName;
        }
        /// <summary>
        /// With an id, that one file is meant; by name alone, the newest file of that name.
        /// </summary>
        public void DeleteFile(string db, string ns, string filename, BsonValue id = null)
        {
            var settings = new MongoGridFSSettings();
            settings.Root = ns;
            var fs = new MongoGridFS(_mongo10.GetDatabase(db), settings);
            var info = id == null ? new MongoGridFSFileInfo(fs, filename) : fs.FindOneById(id);
            info.Delete();
        }
        /// <summary>
        /// Copies the GridFS file to disk in 1 KB blocks, creating or truncating the target. If the
        /// byte total differs from the stored length, it throws after the data has been written.
        /// </summary>
        public void SaveFile(string db, string ns, string filename, string pathOnLocalDisk, BsonValue id = null)
        {
            var settings = new MongoGridFSSettings();
            settings.Root = ns;
            var fs = new MongoGridFS(_mongo10.GetDatabase(db), settings);
            var info = id == null ? new MongoGridFSFileInfo(fs, filename) : fs.FindOneById(id);
            var buf = new Byte[1024];
            long total = 0;
            using (var stream = info.OpenRead())
            {
                int cnt;
                var sw = new FileStream(pathOnLocalDisk, FileMode.Create, FileAccess.Write);

                while ((cnt = stream.Read(buf, 0, buf.Length)) > 0)
                {
                    sw.Write(buf, 0, cnt);
                    sw.Flush();
                    total += cnt;
                }
                if (total != stream.Length)
                    throw new Exception("Saved file corrupt: " + filename);
                sw.Close();
                stream.Close();
            }
        }

        private string ResolveName(string localPath, IMGridFSOptions options)
        {
            var local = new FileInfo(localPath);
            string mongo = null;
            // Without UseFilename, the name is the path relative to BaseFolder. The base is
            // removed, the leading separator is dropped, and both slash kinds become
            // FolderSeparator by way of an underscore. BaseFolder C:\data, file C:\data\img\a.png
            // and separator "/" give img/a.png.
            if (options.UseFilename)
                mongo = local.Name;
            else
                mongo = local.FullName.Replace(options.BaseFolder, "").Substring(1).Replace(@"\", "_").Replace("/", "_").Replace("_", options.FolderSeparator);
            return mongo;
        }

        /// <summary>
        /// Builds the next free name by numbering the last path segment, keeping the folder prefix
        /// and the extension.
        /// </summary>
        private string GetUniqueName(string db, string ns, string mongoName, string folderSeparator)
        {
            var tokens = mongoName.Split(new[] { folderSeparator }, StringSplitOptions.RemoveEmptyEntries);
            var fileName = tokens[tokens.Length - 1];
            var extension = "";
            var rebuiltName = "";
            string newName = null;
            int nameNo = 0;
            var lastDot = fileName.LastIndexOf(".");
            if (lastDot > -1)
                extension = fileName.Substring(lastDot);
            fileName = !String.IsNullOrEmpty(extension) ? fileName.Replace(extension, "") : fileName;
            // Trailing digits are peeled off while more than one character remains. report12.pdf
            // starts from base "report" and number 12; report.pdf starts from "report" and 0.
            while (fileName.Length > 1)
            {
                var chr = fileName.Substring(fileName.Length - 1);
                rebuiltName = chr + rebuiltName;
                int parsedNo;
                if (!int.TryParse(rebuiltName, out parsedNo))
                    break;
                nameNo = parsedNo;
                fileName = fileName.Substring(0, fileName.Length - 1);
            }
            // Each pass raises the number and asks FileCount whether the name is taken.
            // report12.pdf becomes report13.pdf, or a higher number if that is taken, and
            // img/a.png becomes img/a1.png.
            while(true)
            {
                newName = string.Join(folderSeparator, tokens, 0, tokens.Length - 1);
                if (!String.IsNullOrEmpty(newName))
                    newName += folderSeparator;
                nameNo++;
                newName = newName + fileName + "" + nameNo + extension;
                if (FileCount(db, ns, new[] { newName }) <= 0)
                    return newName;
            }
        }
        
        /// <summary>
        /// A null list leaves the query empty and counts every document in ns.files. Otherwise it
        /// counts files whose filename is one of the given names, and an empty array matches none.
        /// </summary>
        public int FileCount(string db, string ns, string[] files)
        {
            var query = new QueryDocument();
            if(files!=null)
            {
                var arr = new BsonArray();
                foreach (var f in files)
                {
                    arr.Add(BsonString.Create(f));
                }
                query = new QueryDocument("filename", new BsonDocument("$in", arr));
            }
            return (int)_mongo10.GetDatabase(db).GetCollection(ns+ ".files").Count(query);    
        }
    }
}
