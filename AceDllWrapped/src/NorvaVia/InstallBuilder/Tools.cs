using System;
using System.IO;
using System.Text.RegularExpressions;

namespace NorvaVia.InstallBuilder
{
    /// <summary>
    /// Parsing of the script's words and paths.
    /// </summary>
    internal class Tools
    {
        static readonly char[] Separators = { '\\', '/' };

        static object Parse(Type type, string value) {
            return Enum.Parse(type, value.Trim(), true);
        }

        /// <summary>
        /// A Processor name, e.g. ARM.
        /// </summary>
        public static Processor Str2ProcessorType(string value) {
            return (Processor)Parse(typeof(Processor), value);
        }

        /// <summary>
        /// EncodedInf or EncodedXml.
        /// </summary>
        public static SetupFileType Str2SetupFileType(string value) {
            return (SetupFileType)Parse(typeof(SetupFileType), value);
        }

        /// <summary>
        /// HKCR, HKCU, HKLM or HKU.
        /// </summary>
        public static RegistryRoot Str2RegistryRoot(string value) {
            return (RegistryRoot)Parse(typeof(RegistryRoot), value);
        }

        /// <summary>
        /// A ValueType word (string, binary, multisz, dword) to its RegistryDataType flag.
        /// </summary>
        public static int Str2KeyDataType(string value) {
            return (int)Parse(typeof(KeyDataType), "v" + value.Trim());
        }

        /// <summary>
        /// Folder part of a path, separator kept and turned into this system's; a bare file name
        /// gives the current folder.
        /// </summary>
        public static string ExtractFilePath(string path) {
            int last = path.LastIndexOfAny(Separators);
            if (last < 0) {
                return ".";
            }
            return path.Substring(0, last + 1).Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// File name part of a path.
        /// </summary>
        public static string ExtractFileName(string path) {
            return path.Substring(path.LastIndexOfAny(Separators) + 1);
        }

        /// <summary>
        /// The 8.3 name a file is stored under: its name, upper case and cut to six letters and ~1
        /// past eight, with the file number in three digits as extension, e.g. "Application.exe"
        /// and 2 give "APPLIC~1.002".
        /// </summary>
        public static string GetDosFilename(string name, short fileNumber) {
            int dot = name.LastIndexOf('.');
            string stem = Regex.Replace(dot < 0 ? name : name.Substring(0, dot), @"[^\w\-]", "").ToUpper();
            if (stem.Length > 8) {
                stem = stem.Substring(0, 6) + "~1";
            }
            return stem + "." + fileNumber.ToString("000");
        }
    }
}
