using System;
using System.Text.RegularExpressions;

namespace NorvaVia.InstallBuilder
{
    /// <summary>
    /// A folder: the string ids of its path. Its static members turn the script's folder words
    /// into the setup file's tokens and back: {app} is %InstallDir%, {pf} is %CE1% and each PPC30
    /// name in braces, e.g. {Programs}, is its %CEn%.
    /// </summary>
    internal class DirEntry : SectionEntry
    {
        public short DirID;
        public short[] Value;

        public override short EntryID { get { return DirID; } }

        static string Token(PPC30 folder) {
            return "%CE" + (int)folder + "%";
        }

        static string Swap(string path, string word, string token) {
            return Regex.Replace(path, Regex.Escape(word), token, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// True when path is the folder installDir or lies in it.
        /// </summary>
        static bool InFolder(string path, string installDir) {
            return installDir != "" && path.StartsWith(installDir, StringComparison.OrdinalIgnoreCase) &&
                (path.Length == installDir.Length || path[installDir.Length] == '\\');
        }

        /// <summary>
        /// Script path to the setup file's form; a path in the install folder installDir (in
        /// the setup file's form) is made relative to %InstallDir%. Paths already encoded stay.
        /// </summary>
        public static string EncodeDirectory(string path, string installDir) {
            path = Swap(Swap(path, "{app}", "%InstallDir%"), "{pf}", Token(PPC30.ProgramFiles));
            foreach (PPC30 folder in Enum.GetValues(typeof(PPC30))) {
                path = Swap(path, "{" + folder + "}", Token(folder));
            }
            return InFolder(path, installDir) ? "%InstallDir%" + path.Substring(installDir.Length) : path;
        }

        /// <summary>
        /// Setup file path to the script's form; the install folder installDir and %InstallDir%
        /// become {app}.
        /// </summary>
        public static string DecodeDirectory(string path, string installDir) {
            if (InFolder(path, installDir)) {
                path = "%InstallDir%" + path.Substring(installDir.Length);
            }
            path = Swap(Swap(path, "%InstallDir%", "{app}"), Token(PPC30.ProgramFiles), "{pf}");
            foreach (PPC30 folder in Enum.GetValues(typeof(PPC30))) {
                path = Swap(path, Token(folder), "{" + folder + "}");
            }
            return path;
        }

        /// <summary>
        /// Splits off the Pocket PC folder a path (either form) starts with, as baseDir, and gives
        /// the rest in the script's form. A path without one is taken to be in Programs, where
        /// shortcuts go.
        /// </summary>
        public static string DecodeDirectory(string path, string installDir, out PPC30 baseDir) {
            path = EncodeDirectory(path, installDir);
            Match folder = Regex.Match(path, @"^%CE(\d+)%\\?");
            baseDir = folder.Success ? (PPC30)Convert.ToInt32(folder.Groups[1].Value) : PPC30.Programs;
            return DecodeDirectory(path.Substring(folder.Length), installDir);
        }

        /// <summary>
        /// The install folder itself to the script's form: unlike DecodeDirectory it does not
        /// become {app}; an %InstallDir% in it stands for installDir.
        /// </summary>
        public static string DecodeDirectory2(string path, string installDir) {
            return DecodeDirectory(path.Replace("%InstallDir%", installDir), "!@#$");
        }
    }
}
