using System;

namespace NorvaVia.InstallBuilder
{
    /// <summary>
    /// An entry of one of the setup file's sections.
    /// </summary>
    internal abstract class SectionEntry
    {
        /// <summary>
        /// Bytes of the entry's variable part in the setup file.
        /// </summary>
        public short ValueLength;

        public abstract short EntryID { get; }
    }

    /// <summary>
    /// A string, used as a folder or key name part by the other entries.
    /// </summary>
    internal class StringEntry : SectionEntry
    {
        public short StringID;
        public string Value;

        public override short EntryID { get { return StringID; } }
    }

    /// <summary>
    /// A file to install: its folder (DirID), name (Value), number and flags.
    /// </summary>
    internal class FileEntry : SectionEntry
    {
        /// <summary>
        /// The setup flags a file carries besides Shared and SelfRegister.
        /// </summary>
        public enum FileEntryType : uint
        {
            Normal = 0,
            NoSkip = 0x2,
            NoOverwrite = 0x10,
            OverwriteIfExists = 0x400,
            NoOverwriteIfNewer = 0x20000000,
            NoDateCheck = 0x40000000
        }

        public const uint SelfRegister = 0x10000000;
        public const uint Shared = 0x80000000;

        public short FileID;
        public short DirID;
        /// <summary>
        /// Number the file is stored under, the extension of its ShortPath.
        /// </summary>
        public short FileNumber;
        public uint Flags;
        public string Value;
        string sourcePath;

        public override short EntryID { get { return FileID; } }

        public FileEntryType Type { get { return (FileEntryType)(Flags & ~(SelfRegister | Shared)); } }
        public bool IsShared { get { return (Flags & Shared) != 0; } }
        public bool IsSelfRegister { get { return (Flags & SelfRegister) != 0; } }

        /// <summary>
        /// 8.3 name the file is stored under beside the setup file.
        /// </summary>
        public string ShortPath { get { return Tools.GetDosFilename(Value, FileNumber); } }

        /// <summary>
        /// File to take; a file read from a setup file, which has no source, is its ShortPath.
        /// </summary>
        public string SourcePath {
            get { return sourcePath ?? ShortPath; }
            set { sourcePath = value; }
        }
    }

    /// <summary>
    /// A registry key: its root and the string ids of its path.
    /// </summary>
    internal class RegHiveEntry : SectionEntry
    {
        public short HiveID;
        public RegistryRoot HiveRoot;
        public short HiveUnknown;
        public short[] Value;

        public override short EntryID { get { return HiveID; } }
    }

    /// <summary>
    /// A registry value in the key HiveID; KeyDataType says which Value_ member holds it.
    /// </summary>
    internal class RegKeyEntry : SectionEntry
    {
        public short KeyID;
        public short HiveID;
        public short KeyUnknown;
        public int KeyDataType;
        public string KeyName;
        public string Value_String;
        public byte[] Value_Binary;
        public int Value_DWORD;
        string[] multiString = { "" };

        public override short EntryID { get { return KeyID; } }

        /// <summary>
        /// The strings of a REG_MULTI_SZ value, always ending with the empty string that ends the
        /// list in the setup file; one is added when the given array lacks it.
        /// </summary>
        public string[] Value_Multi_String {
            get { return multiString; }
            set {
                if (value.Length == 0 || value[value.Length - 1] != "") {
                    Array.Resize(ref value, value.Length + 1);
                    value[value.Length - 1] = "";
                }
                multiString = value;
            }
        }

        /// <summary>
        /// The value as text.
        /// </summary>
        public string DebugValue {
            get {
                switch ((RegistryDataType)KeyDataType) {
                    case RegistryDataType.REG_SZ:
                        return Value_String;
                    case RegistryDataType.REG_MULTI_SZ:
                        return FileTools.MultiString2String(Value_Multi_String);
                    case RegistryDataType.REG_BINARY:
                        return BitConverter.ToString(Value_Binary);
                    case RegistryDataType.REG_DWORD:
                        return Convert.ToString(Value_DWORD);
                }
                return "";
            }
        }
    }

    /// <summary>
    /// A shortcut: its folder, its path there (string ids) and its target.
    /// </summary>
    internal class LinkEntry : SectionEntry
    {
        public short LinkID;
        public short LinkUnknown;
        public PPC30 LinkBaseDir;
        public short LinkTargetID;
        public LinkType LinkTargetType;
        public short[] Value;

        public override short EntryID { get { return LinkID; } }
    }
}
