using System.Collections;
using System.Drawing;

namespace FileTypeAndIcon
{
    /// <summary>
    /// Icons of registered file types. None are looked up (no file-type registry here), so every
    /// GridFS file shows the default icon.
    /// </summary>
    public static class RegisteredFileType
    {
        public static Hashtable GetFileTypeAndIcon() { return new Hashtable(); }
        public static Icon ExtractIconFromFile(string file, bool large) { return null; }
    }
}
