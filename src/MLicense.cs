using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace RenmeTo
{
    /// <summary>
    /// Licence state, kept per user in the registry. The source defines no licence format and no key,
    /// so no stored licence verifies: the program is a trial (Unlicensed) and then the free edition.
    /// </summary>
    public static class MLicense
    {
        public const bool DevelopmentMode = false;
        public const string Key = @"Software\RenmeTo", LicenseValue = "License";

        public static string HardwareId
        {
            get
            {
                string macs = string.Join(",", NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .Select(n => n.GetPhysicalAddress().ToString()).OrderBy(s => s));
                using (var sha = SHA1.Create())
                    return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + macs)), 0, 10).Replace("-", "");
            }
        }

        /// <summary>Keeps the licence file's content; returns whether it verifies (never: see above).</summary>
        public static bool StoreInRegistry(string path)
        {
            using (var k = Registry.CurrentUser.CreateSubKey(Key))
                k.SetValue(LicenseValue, File.ReadAllBytes(path), RegistryValueKind.Binary);
            return false;
        }

        public static void Uninstall()
        {
            using (var k = Registry.CurrentUser.OpenSubKey(Key, true))
                k?.DeleteValue(LicenseValue, false);
        }

        public static Edition GetEdition()
        {
            int used = TrialState.GetDaysUsed();
            return used >= 0 && used < TrialState.Days ? Edition.Unlicensed : Edition.Free;
        }

        /// <summary>The trial (and a licensed edition) has no limits; the free edition has these.</summary>
        public static int GetLimit(Limitation limit)
        {
            if (GetEdition() != Edition.Free) return int.MaxValue;
            switch (limit)
            {
                case Limitation.Servers:
                case Limitation.Databases: return 0;
                case Limitation.Num_mdi_views: return 4;
                case Limitation.Num_server_connections: return 1;
                default: return int.MaxValue;
            }
        }
    }

    /// <summary>The trial runs 30 days from the first start, dated per user in the registry.</summary>
    public static class TrialState
    {
        public const int Days = 30;
        public const string StartValue = "TrialStart";

        public static int GetDaysUsed()
        {
            using (var k = Registry.CurrentUser.CreateSubKey(MLicense.Key))
            {
                var start = k.GetValue(StartValue) as string;
                if (start == null) k.SetValue(StartValue, start = DateTime.UtcNow.ToString("o"));
                return (DateTime.UtcNow - DateTime.Parse(start, null, System.Globalization.DateTimeStyles.RoundtripKind)).Days;
            }
        }
    }

    /// <summary>Answers licence requests from MLicense: the licence key is the edition.</summary>
    internal sealed class Class24 : LicenseProvider
    {
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
            => new EditionLicense(MLicense.GetEdition().ToString());

        sealed class EditionLicense : License
        {
            readonly string _key;
            public EditionLicense(string key) { _key = key; }
            public override string LicenseKey => _key;
            public override void Dispose() { }
        }
    }
}
