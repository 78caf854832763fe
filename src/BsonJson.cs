using System;
using System.Globalization;
using System.Text.RegularExpressions;
using MongoDB.Bson.IO;

// The program's own JSON members, named where its callers look for them (beside the package's).
namespace MongoDB.Bson
{
    public static class BsonExtensionMethods
    {
        public static readonly JsonWriterSettings VueJson = new JsonWriterSettings { OutputMode = JsonOutputMode.Shell, Indent = true };

        // Shell JSON; dates in UTC when utc, else in local time.
        public static string ToJson(this BsonValue value, bool utc)
        {
            var s = value.ToJson(VueJson);
            return utc ? s : Regex.Replace(s, "ISODate\\(\"([^\"]+)\"\\)", m => "ISODate(\"" + DateTime.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind).ToLocalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffzzz", CultureInfo.InvariantCulture) + "\")");
        }
    }
}
