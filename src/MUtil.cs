/*
 * Groups static helpers for a desktop program that browses MongoDB data: BSON display text,
 * dotted-path reads, merging and flattening, then file-size text, path cleanup, folder creation,
 * unique file names, MIME lookup, registry checks, email matching, HTTP and Base64 helpers, IPv4
 * listing, combo box selection and TCP port probing. GetValues and GetValueByPath split a dotted
 * path and hand the keys to NavigatePath. Merge folds documents through Copy, and ToDict flattens
 * through DictionaryRecursive. The display methods and DatesInUtc read shared application
 * settings, and IO keeps a process-wide MIME cache. No method depends on another being called
 * first.
 */
namespace RenmeTo
{
    using ComponentFactory.Krypton.Toolkit;
    using DevExpress.XtraEditors;
    using DevExpress.XtraTreeList;
    using Microsoft.Win32;
    using MongoDB.Bson;
    using MongoDB.Driver;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing.Design;
    using System.IO;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Web;
    using System.Windows.Forms;

    public class MUtil
    {
        public MUtil()
        {
        }

        /// <summary>
        /// Turns the typed two-character escapes backslash-n, backslash-t and backslash-r into real
        /// characters, with backslash-n becoming Environment.NewLine rather than a bare line feed.
        /// Example: a\tb, typed with a literal backslash, becomes a, a tab, then b. Other
        /// backslashes stay as typed.
        /// </summary>
        public static string UnEscape1(string process)
        {
            return process.Replace("\\n", Environment.NewLine).Replace("\\t", "\t").Replace("\\r", "\r");
        }

        /// <summary>
        /// Helpers for values read through the MongoDB driver: cell and full display text,
        /// dotted-path reads, deep merging and flattening to dotted keys.
        /// </summary>
        public class Bson
        {
            public Bson()
            {
            }

            /// <summary>
            /// Drains the cursor into an array, so the query runs once. The using block disposes
            /// the enumerator even if MoveNext throws.
            /// </summary>
            public static MongoDB.Bson.BsonDocument[] ReadFrom(MongoCursor<MongoDB.Bson.BsonDocument> cursor)
            {
                List<MongoDB.Bson.BsonDocument> list = new List<MongoDB.Bson.BsonDocument>();
                using (IEnumerator<MongoDB.Bson.BsonDocument> enumerator = cursor.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        MongoDB.Bson.BsonDocument current = enumerator.Current;
                        list.Add(current);
                    }
                }
                return list.ToArray();
            }

            /// <summary>
            /// Same as the cursor overload for any sequence. A lazy sequence is enumerated exactly
            /// once here.
            /// </summary>
            public static MongoDB.Bson.BsonDocument[] ReadFrom(IEnumerable<MongoDB.Bson.BsonDocument> enu)
            {
                List<MongoDB.Bson.BsonDocument> list = new List<MongoDB.Bson.BsonDocument>();
                using (IEnumerator<MongoDB.Bson.BsonDocument> enumerator = enu.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        MongoDB.Bson.BsonDocument current = enumerator.Current;
                        list.Add(current);
                    }
                }
                return list.ToArray();
            }

            /// <summary>
            /// Builds the short, single-line text for one value, while DisplayFull gives the long
            /// form. A null isUtc falls back to the inverse of the Views_UseLocalTimeZone setting.
            /// </summary>
            public static object DisplayUI(BsonValue value, bool? isUtc = null)
            {
                switch (value.BsonType)
                {
                    case BsonType.Double:
                    {
                        // Log10 of the magnitude picks the format: below 15 uses default
                        // formatting, otherwise the exponent form. Example: 1e20 gives 20 and
                        // prints as 1.000000e+020, while 0.001 gives -3 and prints plainly.
                        int exponent = (int) Math.Log10(Math.Abs(value.AsDouble));
                        if (exponent < 15)
                        {
                            return string.Format("{0}", value.AsDouble);
                        }
                        return string.Format("{0:e}", value.AsDouble);
                    }
                    case BsonType.Array:
                        // Arrays show only their element count, such as "3 values". Their contents
                        // appear in DisplayFull.
                        return string.Format("{0} values", (value as BsonArray).Count);

                    case BsonType.Binary:
                    {
                        BsonBinaryData bsonBinaryData = value.AsBsonBinaryData;
                        byte[] asByteArray = bsonBinaryData.AsByteArray;
                        // Shown as a GUID only when the setting is on, the subtype is UuidStandard
                        // and there are exactly 16 bytes, read in the standard (big-endian) order.
                        if (Properties.Settings.Default.Views_Binary2Guid && (bsonBinaryData.SubType == BsonBinarySubType.UuidStandard) && (asByteArray.Length == 0x10))
                        {
                            return string.Format("{0}", bsonBinaryData.ToGuid(GuidRepresentation.Standard).ToString());
                        }
                        // Up to 40 bytes print as dash-separated hex after the length. Example:
                        // the two bytes 0x0A and 0xFF give "2 byte{0A-FF}". Longer data shows the
                        // 16 leading bytes, an ellipsis, and bytes taken from the end.
                        if (asByteArray.Length <= 40)
                        {
                            return string.Format("{0} byte{{{1}}}", asByteArray.Length, BitConverter.ToString(asByteArray));
                        }
                        return string.Format("{0} byte{{{1}...{2}}}", asByteArray.Length, BitConverter.ToString(asByteArray, 0, 0x10), BitConverter.ToString(asByteArray, (asByteArray.Length - 1) - 0x10));
                    }
                    case BsonType.ObjectId:
                        return value.AsObjectId.ToString();

                    case BsonType.DateTime:
                    {
                        if (!isUtc.HasValue)
                        {
                            isUtc = new bool?(!Properties.Settings.Default.Views_UseLocalTimeZone);
                        }
                        // Converting to UTC first makes both branches start from the same instant.
                        // The result is the DateTime's default string for the current culture.
                        DateTime universalTime = value.AsDateTime.ToUniversalTime();
                        DateTime localTime = universalTime.ToLocalTime();
                        return isUtc.Value ? universalTime.ToString() : localTime.ToString();
                    }
                    case BsonType.Null:
                        // Null shows as empty text so the cell looks blank.
                        return "";

                    case BsonType.RegularExpression:
                        return value.AsRegex.ToString();

                    case BsonType.JavaScript:
                        // Carriage returns, line feeds, tabs, vertical tabs and NUL characters
                        // become spaces, so multi-line script code fits on one line.
                        return value.AsBsonJavaScript.Code.Replace("\r", " ").Replace("\n", " ").Replace("\t", " ").Replace("\v", " ").Replace("\0", " ");

                    case BsonType.JavaScriptWithScope:
                        return ((BsonJavaScript) value.AsBsonJavaScriptWithScope).Code.Replace("\r", " ").Replace("\n", " ").Replace("\t", " ").Replace("\v", " ").Replace("\0", " ");

                    case BsonType.Timestamp:
                        // Timestamps show seconds and increment separately, for example "t: 1500,
                        // i: 3".
                        return string.Format("t: {0}, i: {1}", value.AsBsonTimestamp.Timestamp, value.AsBsonTimestamp.Increment);

                    default:
                        // Every other type falls back to its raw value's own ToString text.
                        return value.RawValue.ToString();
                }
            }

            /// <summary>
            /// Long form of a value. Unlike DisplayUI it renders documents and arrays as JSON and
            /// prints every binary byte as hex with no GUID case. It keeps script code unchanged
            /// and returns dates as DateTime objects rather than text. Timestamps have no case here
            /// and go through the default branch.
            /// </summary>
            public static object DisplayFull(BsonValue value, bool? isUtc)
            {
                switch (value.BsonType)
                {
                    case BsonType.Double:
                    {
                        int exponent = (int) Math.Log10(Math.Abs(value.AsDouble));
                        if (exponent < 15)
                        {
                            return string.Format("{0}", value.AsDouble);
                        }
                        return string.Format("{0:e}", value.AsDouble);
                    }
                    case BsonType.Document:
                        return (value as BsonDocument).ToJson<BsonDocument>();

                    case BsonType.Array:
                        return (value as BsonArray).ToJson<BsonArray>();

                    case BsonType.Binary:
                        return string.Format("{0}", BitConverter.ToString(value.AsBsonBinaryData.AsByteArray));

                    case BsonType.ObjectId:
                        return value.AsObjectId.ToString();

                    case BsonType.DateTime:
                    {
                        if (!isUtc.HasValue)
                        {
                            isUtc = new bool?(!Properties.Settings.Default.Views_UseLocalTimeZone);
                        }
                        DateTime universalTime = value.AsDateTime.ToUniversalTime();
                        DateTime localTime = universalTime.ToLocalTime();
                        // Returns the DateTime itself so the caller can format or edit it, with
                        // isUtc picking UTC or the local equivalent.
                        return (object) (isUtc.Value ? universalTime : localTime);
                    }
                    case BsonType.Null:
                        return "";

                    case BsonType.RegularExpression:
                        return value.AsRegex.ToString();

                    case BsonType.JavaScript:
                        return value.AsBsonJavaScript.Code;

                    case BsonType.JavaScriptWithScope:
                        return ((BsonJavaScript) value.AsBsonJavaScriptWithScope).Code;

                    default:
                        return value.RawValue.ToString();
                }
            }

            /// <summary>
            /// True for null and for a document with no elements, so both are tested in one call.
            /// </summary>
            public static bool IsNullOrEmpty(BsonDocument bson)
            {
                return ((bson == null) || (bson.ElementCount == 0));
            }

            /// <summary>
            /// Reads the same dotted path from every document, and index i of the result belongs to
            /// from[i]. Empty segments from doubled or outer dots are dropped, so "a..b" reads as
            /// "a.b". A missing path and a stored BSON null both yield defValue.
            /// </summary>
            public static object[] GetValues(BsonDocument[] from, string expression, object defValue)
            {
                string[] separator = new string[] { "." };
                string[] keys = expression.Trim().Split(separator, StringSplitOptions.RemoveEmptyEntries);
                object[] objArray = new object[from.Length];
                for (int i = 0; i < from.Length; i++)
                {
                    BsonValue found = NavigatePath(from[i], keys);
                    if (found.IsBsonNull)
                    {
                        objArray[i] = defValue;
                    }
                    else
                    {
                        // If reading RawValue throws, the catch stores defValue instead, so one
                        // document does not stop the rest of the batch.
                        try
                        {
                            objArray[i] = found.RawValue;
                        }
                        catch
                        {
                            objArray[i] = defValue;
                        }
                    }
                }
                return objArray;
            }

            /// <summary>
            /// Single-document form of the dotted lookup, using the same splitting rule as
            /// GetValues. It returns BsonNull.Value when the path does not resolve.
            /// </summary>
            public static BsonValue GetValueByPath(BsonDocument from, string xpath)
            {
                string[] separator = new string[] { "." };
                string[] keys = xpath.Trim().Split(separator, StringSplitOptions.RemoveEmptyEntries);
                return NavigatePath(from, keys);
            }

            /// <summary>
            /// Walks the keys in order. A document step looks the key up by name, an array step
            /// parses the key as an index, and a step into any other value ends the walk as not
            /// found. Example: with {a:{b:[10,20]}}, the keys a, b, 1 give 20, while a, b, 5 or a,
            /// b, x give BsonNull. An empty key list returns the document itself.
            /// </summary>
            public static BsonValue NavigatePath(BsonDocument from, string[] keys)
            {
                BsonValue current = from;
                int index = 0;
                while ((current != null) && (index < keys.Length))
                {
                    string name = keys[index++];
                    if (current.IsBsonDocument)
                    {
                        BsonDocument document = current as BsonDocument;
                        current = document.Contains(name) ? document[name] : null;
                        continue;
                    }
                    if (current.IsBsonArray)
                    {
                        BsonArray array = current as BsonArray;
                        int result = 0;
                        if (int.TryParse(name, out result))
                        {
                            // An index at or past Count ends the walk as not found instead of
                            // throwing.
                            current = (result < array.Count) ? array[result] : null;
                            continue;
                        }
                        current = null;
                        continue;
                    }
                    current = null;
                }
                // A missing value comes back as BsonNull.Value, never null, so callers can test
                // IsBsonNull. A stored null and a missing key therefore look the same.
                if (current == null)
                {
                    current = BsonNull.Value;
                }
                return current;
            }

            /// <summary>
            /// Folds the documents left to right through Copy, so a later document wins on
            /// conflicting keys. Null entries are skipped and an empty array yields an empty
            /// document. Example: {a:1,b:1} followed by {b:2} gives {a:1,b:2}.
            /// </summary>
            public static BsonDocument Merge(BsonDocument[] bsons)
            {
                BsonDocument target = new BsonDocument();
                foreach (BsonDocument source in bsons)
                {
                    if (source != null)
                    {
                        target = Copy(target, source);
                    }
                }
                return target;
            }

            /// <summary>
            /// Deep-merges from into a clone of to and returns the clone, leaving to unmodified.
            /// Keys found only in from are added. Nested documents present on both sides merge
            /// recursively, and any other clash takes from's value.
            /// </summary>
            public static BsonDocument Copy(BsonDocument to, BsonDocument from)
            {
                // With one side null the other side is cloned and returned, and with both null the
                // result is null.
                if ((to == null) && (from == null))
                {
                    return null;
                }
                if (to == null)
                {
                    return from.DeepClone().AsBsonDocument;
                }
                if (from == null)
                {
                    return to.DeepClone().AsBsonDocument;
                }
                BsonDocument document = to.DeepClone().AsBsonDocument;
                foreach (string str in from.Names)
                {
                    // Keys absent from the target get a deep copy of from's value.
                    if (!document.Contains(str))
                    {
                        document[str] = from[str].DeepClone();
                        continue;
                    }
                    switch (from[str].BsonType)
                    {
                        case BsonType.Document:
                            // A nested document merges only when the existing value is also a
                            // document. Otherwise from's subtree replaces it.
                            document[str] = document[str].IsBsonDocument ? Copy(document[str].AsBsonDocument, from[str].AsBsonDocument) : from[str].DeepClone();
                            continue;

                        case BsonType.Array:
                        {
                            if (document[str].BsonType == BsonType.Array)
                            {
                                BsonArray asBsonArray = document[str].AsBsonArray;
                                BsonArray sourceArray = from[str].DeepClone().AsBsonArray;
                                // Arrays merge by position. An existing array that is shorter or
                                // equal is replaced outright, while a longer one keeps its tail.
                                // Example: existing [1,2,3] with incoming [9] becomes [9,2,3], and
                                // existing [1] with incoming [7,8] becomes [7,8].
                                if (asBsonArray.Count <= sourceArray.Count)
                                {
                                    document[str] = sourceArray;
                                    continue;
                                }
                                for (int i = 0; i < sourceArray.Count; i++)
                                {
                                    asBsonArray[i] = sourceArray[i];
                                }
                                document[str] = asBsonArray;
                                continue;
                            }
                            document[str] = from[str];
                            continue;
                        }
                    }
                    // Scalars and any other types from from overwrite the existing value with a
                    // deep copy.
                    document[str] = from[str].DeepClone();
                }
                return document;
            }

            /// <summary>
            /// Flattens a document into dotted keys. Example: {a:{b:1},c:[1,2]} becomes "a.b"
            /// mapping to 1 and "c" mapping to [1,2]. Arrays stay single values and an empty
            /// subdocument adds no key. A null input gives a null result.
            /// </summary>
            public static Dictionary<string, BsonValue> ToDict(BsonDocument convert)
            {
                if (convert == null)
                {
                    return null;
                }
                Dictionary<string, BsonValue> dictionary = new Dictionary<string, BsonValue>();
                DictionaryRecursive("", convert, dictionary);
                return dictionary;
            }

            /// <summary>
            /// Counts by enumerating the whole sequence once, so it works on any IEnumerable but
            /// costs a full pass.
            /// </summary>
            public static int Count(IEnumerable enumerate)
            {
                int num = 0;
                foreach (object item in enumerate)
                {
                    num++;
                }
                return num;
            }

            /// <summary>
            /// Recurses into each subdocument, appending the key and a dot to the prefix. Leaves
            /// are written through the indexer, so a later equal dotted key overwrites an earlier
            /// one. Example: {"a.b":1, a:{b:2}} leaves "a.b" mapping to 2.
            /// </summary>
            private static void DictionaryRecursive(string prefix, object convert, Dictionary<string, BsonValue> add)
            {
                using (IEnumerator<string> enumerator = (convert as BsonDocument).Names.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        string key = enumerator.Current;
                        if ((convert as BsonDocument)[key].IsBsonDocument)
                        {
                            DictionaryRecursive(prefix + key + ".", (convert as BsonDocument)[key].AsBsonDocument, add);
                        }
                        else
                        {
                            add[prefix + key] = (convert as BsonDocument)[key];
                        }
                    }
                }
            }
        }

        public class IO
        {
            /// <summary>
            /// Maps an extension to its MIME type, filled by GetMimeType on registry hits. It lives
            /// for the whole process and compares keys case-sensitively.
            /// </summary>
            private static Dictionary<string, string> _contentTypes;

            static IO()
            {
                _contentTypes = new Dictionary<string, string>();
            }

            public IO()
            {
            }

            /// <summary>
            /// Picks the unit by thresholds. Under 4 KB prints raw bytes, under 10 KB prints one
            /// decimal of KB, and up to 1024 KB prints whole KB. MB and GB print one decimal below
            /// 4 and two decimals above. Example: 3000 gives "3000 bytes", 5000 gives "4.9 KB" and
            /// 2000000 gives "1.9 MB", with the decimal separator following the current culture.
            /// </summary>
            public static string DisplayBytes(long bytes)
            {
                float kilobytes = bytes / 1024f;
                float megabytes = kilobytes / 1024f;
                float gigabytes = megabytes / 1024f;
                if (kilobytes < 4f)
                {
                    return string.Format("{0} bytes", bytes);
                }
                if (kilobytes < 10f)
                {
                    return string.Format("{0:f1} KB", kilobytes);
                }
                if (kilobytes <= 1024f)
                {
                    return string.Format("{0} KB", (int) kilobytes);
                }
                if (megabytes < 4f)
                {
                    return string.Format("{0:f1} MB", megabytes);
                }
                if (megabytes <= 1024f)
                {
                    return string.Format("{0:f2} MB", megabytes);
                }
                if (gigabytes < 4f)
                {
                    return string.Format("{0:f1} GB", gigabytes);
                }
                return string.Format("{0:f2} GB", gigabytes);
            }

            /// <summary>
            /// Returns the roaming application-data folder, or a subfolder under it. Each segment
            /// of relPath is created if missing, so "a/b" leaves both ...\a and ...\a\b in place.
            /// Empty segments from doubled separators are skipped.
            /// </summary>
            public static string AppDataFolder(string relPath)
            {
                string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                if (string.IsNullOrEmpty(relPath))
                {
                    return folderPath;
                }
                string[] strArray = relPath.Split(new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
                string path = folderPath;
                foreach (string str in strArray)
                {
                    path = path + @"\" + str;
                    DirectoryInfo info = new DirectoryInfo(path);
                    if (!info.Exists)
                    {
                        info.Create();
                    }
                }
                return path;
            }

            /// <summary>
            /// Folder of the assembly running this code, taken from its Location.
            /// </summary>
            public static string ExeFolder()
            {
                return new FileInfo(Assembly.GetExecutingAssembly().Location).Directory.FullName;
            }

            /// <summary>
            /// Returns the path unchanged when no file exists there, otherwise it bumps a trailing
            /// number until the name is free. Example: if report12.txt exists, the digits 12 are
            /// stripped and report13.txt, report14.txt and so on are tried. With no trailing digits
            /// the count starts at 1, so data.csv leads to data1.csv.
            /// </summary>
            public static FileInfo GetUnique(string path)
            {
                path = CleanPath(path);
                FileInfo info = new FileInfo(path);
                if (!info.Exists)
                {
                    return info;
                }
                DirectoryInfo directory = info.Directory;
                string extension = info.Extension;
                string name = info.Name.Replace(extension, "");
                string digits = "";
                int result = 0;
                int parsed;
                // Grows digits one character at a time from the end of the name while the suffix
                // still parses, leaving name as the text before the number.
                while ((name.Length > 0) && int.TryParse(digits = name.Substring(name.Length - 1) + digits, out parsed))
                {
                    result = parsed;
                    name = name.Substring(0, name.Length - 1);
                }
                do
                {
                    // The pre-increment makes the first candidate one above the number found.
                    // Candidates pass through CleanPath, so they use forward slashes.
                    path = CleanPath($@"{directory.FullName}\{name}{++result}{extension}");
                    info = new FileInfo(path);
                }
                while (info.Exists);
                return info;
            }

            /// <summary>
            /// Normalises separators: every slash becomes a backslash, then one Replace pass halves
            /// doubled backslashes, and the result is written with forward slashes. Example on
            /// Windows: C:\a//b becomes C:/a/b. A run of three or four backslashes leaves two.
            /// </summary>
            public static string CleanPath(string path)
            {
                path = path.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
                path = path.Replace("/", @"\");
                path = path.Replace(@"\\", @"\");
                path = path.Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                return path;
            }

            public static string TempPath()
            {
                return Path.GetTempPath();
            }

            /// <summary>
            /// Replaces each character Windows forbids in a file name with validChar: backslash,
            /// slash, colon, asterisk, question mark, double quote, angle brackets and pipe. A null
            /// validChar deletes them. Example: "a:b?.txt" with "_" gives "a_b_.txt".
            /// </summary>
            public static string WinFileName(string filename, string validChar)
            {
                if (validChar == null)
                {
                    validChar = "";
                }
                return filename.Replace("\\", validChar).Replace(@"/", validChar).Replace(@":", validChar).Replace(@"*", validChar).Replace(@"?", validChar).Replace(@"""", validChar).Replace(@"<", validChar).Replace(@">", validChar).Replace(@"|", validChar);
            }

            /// <summary>
            /// Converts separators to backslashes and cleans each path segment with WinFileName.
            /// Drive roots and doubled backslashes are swapped for markers before the split, and
            /// the markers are swapped back after the join.
            /// </summary>
            public static string WinFilePath(string filepath, string validchar)
            {
                filepath = CleanPath(filepath).Replace('/', '\\');
                filepath = filepath.Replace(@":\", ":!/").Replace(@"\\", "!!");
                string[] strArray = filepath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < strArray.Length; i++)
                {
                    strArray[i] = WinFileName(strArray[i], validchar);
                }
                filepath = string.Join(@"\", strArray);
                filepath = filepath.Replace(":!/", @":\").Replace("!!", @"\\");
                return filepath;
            }

            /// <summary>
            /// Creates every folder on the path except the last segment, which is treated as a file
            /// name. Example: C:/a/b/f.txt splits into "C:!/a", "b" and "f.txt", so C:\a and then
            /// C:\a\b are created, with the drive marker keeping the root attached to the first
            /// folder.
            /// </summary>
            public static void CreateFolders(string filepath)
            {
                filepath = CleanPath(filepath).Replace('/', '\\');
                filepath = filepath.Replace(@":\", ":!/").Replace(@"\\", "!!");
                string[] strArray = filepath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < (strArray.Length - 1); i++)
                {
                    string path = string.Join(@"\", strArray, 0, i + 1).Replace(":!/", @":\").Replace("!!", @"\\");
                    DirectoryInfo info = new DirectoryInfo(path);
                    if (!info.Exists)
                    {
                        info.Create();
                    }
                }
            }

            /// <summary>
            /// Returns the text from the last dot, dot included, so "a.tar.gz" gives ".gz". Input
            /// with no dot gives an empty string, and null or empty input gives null.
            /// </summary>
            public static string GetExtension(string filepath)
            {
                if (string.IsNullOrEmpty(filepath))
                {
                    return null;
                }
                if (filepath.Contains("."))
                {
                    return filepath.Substring(filepath.LastIndexOf('.'));
                }
                return "";
            }

            /// <summary>
            /// Reads the "Content Type" value of the extension's key under HKEY_CLASSES_ROOT, with
            /// the extension passed with its leading dot as GetExtension returns it. Found types
            /// are cached. Misses are not cached, are looked up again on every call, and fall back
            /// to application/octet-stream.
            /// </summary>
            public static string GetMimeType(string extension)
            {
                string str = "application/octet-stream";
                if (string.IsNullOrEmpty(extension))
                {
                    return str;
                }
                if (_contentTypes.ContainsKey(extension))
                {
                    return _contentTypes[extension];
                }
                RegistryKey key = Registry.ClassesRoot.OpenSubKey(extension);
                if (key != null)
                {
                    object contentType = key.GetValue("Content Type");
                    if (contentType != null)
                    {
                        _contentTypes.Add(extension, contentType.ToString());
                        return contentType.ToString();
                    }
                }
                return str;
            }
        }

        public class Logging
        {
            public Logging()
            {
            }

            /// <summary>
            /// Formats the type name, the control name in braces and the hash code for log lines,
            /// for example "Button: {saveButton} #" followed by the hash.
            /// </summary>
            public static string LogControl(Control any)
            {
                return string.Format("{0}: {{{1}}} #{2}", new object[] { any.GetType().Name, any.Name, any.GetHashCode() });
            }
        }

        public class Net
        {
            public Net()
            {
            }

            /// <summary>
            /// Accepts only the ten codes "000" to "009" and throws for anything else. Each code
            /// picks a key under HKEY_LOCAL_MACHINE and a value name. The method returns true only
            /// when that value exists and its text is "1". A missing key or value gives false.
            /// </summary>
            public static bool IsInstalled(string version)
            {
                List<string> list = new List<string> { "000", "001", "002", "003", "004", "005", "006", "007", "008", "009" };
                if (!list.Contains(version))
                {
                    throw new Exception("cf.Net.Helper.IsInstalled(string version) [invalid version parameter value '" + version);
                }
                string name = null;
                string valueName = null;
                switch (version)
                {
                    case "000":
                        name = @"SOFTWARE\Microsoft\.NETFramework\Policy\v1.0";
                        valueName = "3705";
                        break;

                    case "001":
                        name = @"SOFTWARE\Microsoft\.NETFramework\Policy\v1.1";
                        valueName = "Install";
                        break;

                    case "002":
                        name = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v2.0.50727";
                        valueName = "Install";
                        break;

                    case "003":
                        name = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v2.0.50727";
                        valueName = "4026";
                        break;

                    case "004":
                        name = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.5";
                        valueName = "Install";
                        break;

                    case "005":
                        name = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.0\Setup\Windows Communication Foundation";
                        valueName = "4026";
                        break;

                    case "006":
                        name = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4.0";
                        valueName = "Install";
                        break;

                    case "007":
                        name = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4.0";
                        valueName = "4026";
                        break;

                    case "008":
                        name = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4.5";
                        valueName = "Install";
                        break;

                    case "009":
                        name = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4.5";
                        valueName = "Install";
                        break;

                    default:
                        break;
                }
                RegistryKey rk = Registry.LocalMachine;
                RegistryKey subKey = rk.OpenSubKey(name);
                if (subKey != null)
                {
                    object installed = subKey.GetValue(valueName);
                    // The key is closed as soon as the value is read, before the check.
                    subKey.Close();
                    if ((installed != null) && (installed.ToString() == "1"))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public class Validations
        {
            public Validations()
            {
            }

            public static bool IsEmail(string email)
            {
                string pattern = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" + @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\" + @".)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
                Regex regex = new Regex(pattern, RegexOptions.IgnoreCase);
                if (string.IsNullOrEmpty(email))
                {
                    return false;
                }
                return regex.IsMatch(email);
            }
        }

        public class Http
        {
            public Http()
            {
            }

            /// <summary>
            /// Creates a request with a one-second timeout, since Timeout is in milliseconds, and
            /// turns on automatic redirect following. The caller still has to send it.
            /// </summary>
            public static HttpWebRequest Create(string url)
            {
                HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url);
                request.Timeout = 1000;
                request.AllowAutoRedirect = true;
                return request;
            }

            /// <summary>
            /// Reads the whole body as UTF-8 unless a byte-order mark says otherwise. Closing the
            /// reader also closes the response stream.
            /// </summary>
            public static string Body(HttpWebResponse resp)
            {
                StreamReader reader = new StreamReader(resp.GetResponseStream());
                string str = reader.ReadToEnd();
                reader.Close();
                return str;
            }

            /// <summary>
            /// Encodes as ASCII, so any character outside ASCII becomes '?' before encoding and
            /// does not round-trip through FromBase64.
            /// </summary>
            public static string ToBase64(string input)
            {
                return Convert.ToBase64String(ASCIIEncoding.ASCII.GetBytes(input));
            }

            public static string FromBase64(string input)
            {
                return ASCIIEncoding.ASCII.GetString(Convert.FromBase64String(input));
            }

            /// <summary>
            /// URL-encodes the Base64 text because '+', '/' and '=' have meaning in URLs. UrlDec64
            /// undoes both steps in reverse order.
            /// </summary>
            public static string UrlEnc64(string input)
            {
                return HttpUtility.UrlEncode(ToBase64(input));
            }

            public static string UrlDec64(string input)
            {
                return FromBase64(HttpUtility.UrlDecode(input));
            }

            /// <summary>
            /// Lists this host's IPv4 addresses (family InterNetwork) joined by ", ". "*Unknown*"
            /// means none were found and "Unidentified" means the lookup threw.
            /// </summary>
            public static string IPs()
            {
                try
                {
                    IPAddress[] hostAddresses = Dns.GetHostAddresses(Dns.GetHostName());
                    string str = "";
                    foreach (IPAddress address in hostAddresses)
                    {
                        if (address.AddressFamily.ToString() == "InterNetwork")
                        {
                            str = string.IsNullOrEmpty(str) ? address.ToString() : (str + ", " + address.ToString());
                        }
                    }
                    return string.IsNullOrEmpty(str) ? "*Unknown*" : str;
                }
                catch (Exception)
                {
                    return "Unidentified";
                }
            }
        }

        public class Settings
        {
            public Settings()
            {
            }

            /// <summary>
            /// True when dates should show in UTC, the inverse of Views_UseLocalTimeZone. This
            /// matches the default the Bson display methods use when isUtc is null.
            /// </summary>
            public static bool DatesInUtc
            {
                get
                {
                    return !Properties.Settings.Default.Views_UseLocalTimeZone;
                }
            }
        }

        public class Controls
        {
            public Controls()
            {
            }

            /// <summary>
            /// Selects the first item equal to item by Equals and stops there. If nothing matches,
            /// noMatchIndex is assigned as given.
            /// </summary>
            public static void Select(KryptonComboBox source, object item, int noMatchIndex)
            {
                int num = 0;
                foreach (object candidate in source.Items)
                {
                    if (candidate.Equals(item))
                    {
                        source.SelectedIndex = num;
                        return;
                    }
                    num++;
                }
                source.SelectedIndex = noMatchIndex;
            }
        }

        public class TcpIp
        {
            public TcpIp()
            {
            }

            /// <summary>
            /// Checks only the current snapshot of TCP listeners. A port held by an outgoing
            /// connection or by UDP is not seen, and the answer can change right after the call.
            /// </summary>
            public static bool IsPortFree(int port)
            {
                bool flag = true;
                IPGlobalProperties iPGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
                IPEndPoint[] activeTcpListeners = iPGlobalProperties.GetActiveTcpListeners();
                foreach (IPEndPoint point in activeTcpListeners)
                {
                    if (point.Port == port)
                    {
                        flag = false;
                        break;
                    }
                }
                return flag;
            }

            /// <summary>
            /// Takes one listener snapshot, then counts up from startSearch until a port is not
            /// listed and returns it. startSearch itself comes back when it is free. Example: with
            /// listeners on 8080 and 8081, a start of 8080 returns 8082.
            /// </summary>
            public static int GetNextFreePort(int startSearch)
            {
                bool found = false;
                bool inUse = false;
                IPGlobalProperties iPGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
                IPEndPoint[] activeTcpListeners = iPGlobalProperties.GetActiveTcpListeners();
                while (!found)
                {
                    inUse = false;
                    foreach (IPEndPoint point in activeTcpListeners)
                    {
                        if (startSearch == point.Port)
                        {
                            inUse = true;
                            break;
                        }
                    }
                    if (!inUse)
                    {
                        found = true;
                    }
                    else
                    {
                        startSearch++;
                    }
                }
                return startSearch;
            }
        }
    }
}
