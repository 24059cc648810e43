// Stand-in for the phone: the platform's implementations of the app's dependency interfaces and
// the push registration it stores. On a phone the Android head does this.
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using NordeTro.DbLocal;
using NordeTro.Dependency;
using NordeTro.Models;

namespace PhoneHost
{
    /// <summary>One dialog, as on the phone: <see cref="Phone.ProgressShowing"/>, with the calls counted.</summary>
    public sealed class ProgressDialog : IProgressDialog
    {
        public void ProgressDialogShow() { Phone.progressShowing = true; Interlocked.Increment(ref Phone.progressShows); }
        public void ProgressDialogHide() { Phone.progressShowing = false; Interlocked.Increment(ref Phone.progressHides); }
    }

    public sealed class FilePath : IFilePath
    {
        /// <summary>The app's data folder: $NORDETRO_DATA if set, else LocalApplicationData/NordeTro. Read on every call.</summary>
        public static string Folder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("NORDETRO_DATA");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "NordeTro");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        public string GetLocalFilePath(string filename) => Path.Combine(Folder, filename);

        /// <summary>The machine's region; under the invariant culture the one in LC_ALL/LANG (es_AR.UTF-8), else US.</summary>
        public string GetLenguages()
        {
            var region = RegionInfo.CurrentRegion.TwoLetterISORegionName;
            if (region.Length == 2 && region != "IV") return region;
            var lang = Environment.GetEnvironmentVariable("LC_ALL");
            if (string.IsNullOrEmpty(lang)) lang = Environment.GetEnvironmentVariable("LANG") ?? "";
            var m = Regex.Match(lang, "^[A-Za-z]{2,3}_([A-Za-z]{2})");
            return m.Success ? m.Groups[1].Value.ToUpperInvariant() : "US";
        }

        /// <summary>Stores a push registration (new PlayerID, random token) unless one is stored already.</summary>
        public static void StorePushRegistration()
        {
            var db = new DbContext();
            if (db.GetToken() == null)
                db.InsertToken(new TableToken { PlayerID = Guid.NewGuid().ToString(), Token = Convert.ToHexString(System.Security.Cryptography.RandomNumberGenerator.GetBytes(32)).ToLowerInvariant() });
        }
    }
}
