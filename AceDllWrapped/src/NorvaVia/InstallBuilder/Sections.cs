using System;
using System.Collections.Generic;

namespace NorvaVia.InstallBuilder
{
    /// <summary>
    /// One of the setup file's six sections: its entries in file order, and the count and offset
    /// the header gives for it.
    /// </summary>
    internal abstract class Section<T> where T : SectionEntry
    {
        protected ProjectData Data;
        protected List<T> Entries = new List<T>();
        /// <summary>
        /// Bytes of each entry's fixed part in the setup file.
        /// </summary>
        int FixedLength;
        public short EntriesCount;
        public int Offset;

        protected Section(ProjectData data, int fixedLength) {
            Data = data;
            FixedLength = fixedLength;
        }

        public int Count { get { return Entries.Count; } }

        public void Add(T item) {
            Entries.Add(item);
        }

        /// <summary>
        /// The entry with this id, or null.
        /// </summary>
        public T ID(short id) {
            return Entries.Find(item => item.EntryID == id);
        }

        /// <summary>
        /// One past the highest id.
        /// </summary>
        protected short NewID() {
            short id = 0;
            foreach (T item in Entries) {
                id = Math.Max(id, item.EntryID);
            }
            return (short)(id + 1);
        }

        /// <summary>
        /// Places the section at offset, setting Offset and EntriesCount; gives the offset past it.
        /// </summary>
        public int Layout(int offset) {
            Offset = offset;
            EntriesCount = (short)Count;
            foreach (T item in Entries) {
                offset += FixedLength + item.ValueLength;
            }
            return offset;
        }
    }

    internal class StringSection : Section<StringEntry>
    {
        public StringSection(ProjectData data) : base(data, 4) { }

        public StringEntry String(short index) { return Entries[index]; }

        /// <summary>
        /// The path that these string ids spell, joined by \ and ended by id 0 or the array's end.
        /// </summary>
        public string ParseString(short[] ids) {
            List<string> parts = new List<string>();
            for (int i = 0; i < ids.Length && ids[i] != 0; i++) {
                parts.Add(ID(ids[i]).Value);
            }
            return string.Join("\\", parts.ToArray());
        }

        /// <summary>
        /// Sets the string with this id, adding it when missing.
        /// </summary>
        public void SetString(short id, string value) {
            StringEntry item = ID(id);
            if (item == null) {
                item = new StringEntry();
                item.StringID = id;
                Add(item);
            }
            item.Value = value;
            item.ValueLength = FileTools.StringLength(value);
        }

        /// <summary>
        /// The string ids, ended by 0, that spell path, adding the strings that are missing. Id 1,
        /// the install folder, is neither shared nor given out.
        /// </summary>
        public short[] PathIDs(string path) {
            string[] parts = path.Split('\\');
            short[] ids = new short[parts.Length + 1];
            for (int i = 0; i < parts.Length; i++) {
                StringEntry item = Entries.Find(s => s.StringID != 1 && s.Value == parts[i]);
                ids[i] = item != null ? item.StringID : Math.Max(NewID(), (short)2);
                SetString(ids[i], parts[i]);
            }
            return ids;
        }
    }

    internal class DirSection : Section<DirEntry>
    {
        public DirSection(ProjectData data) : base(data, 4) { }

        public DirEntry Dir(short index) { return Entries[index]; }

        /// <summary>
        /// Id of the folder path (setup file's form), adding it when missing.
        /// </summary>
        public short AddDir(string path) {
            DirEntry item = Entries.Find(d => string.Equals(Data.Strings.ParseString(d.Value), path, StringComparison.OrdinalIgnoreCase));
            if (item == null) {
                item = new DirEntry();
                item.DirID = NewID();
                item.Value = Data.Strings.PathIDs(path);
                item.ValueLength = (short)(item.Value.Length * 2);
                Add(item);
            }
            return item.DirID;
        }
    }

    internal class FileSection : Section<FileEntry>
    {
        public FileSection(ProjectData data) : base(data, 12) { }

        public FileEntry File(short index) { return Entries[index]; }

        /// <summary>
        /// The file at path (folder in the setup file's form, \, name); one with FileID 0 when
        /// there is none.
        /// </summary>
        public FileEntry File(string path) {
            foreach (FileEntry item in Entries) {
                string itemPath = Data.Strings.ParseString(Data.Dirs.ID(item.DirID).Value) + "\\" + item.Value;
                if (string.Equals(itemPath, path, StringComparison.OrdinalIgnoreCase)) {
                    return item;
                }
            }
            return new FileEntry();
        }

        /// <summary>
        /// Adds the file name, taken from source, to the folder dir (either form), with a new id
        /// and file number.
        /// </summary>
        public void AddFile(string dir, ref string name, string source, uint flags) {
            FileEntry item = new FileEntry();
            item.FileID = NewID();
            item.FileNumber = item.FileID;
            item.DirID = Data.Dirs.AddDir(DirEntry.EncodeDirectory(dir, Data.InstallDir));
            item.Flags = flags;
            item.Value = name;
            item.ValueLength = FileTools.StringLength(name);
            item.SourcePath = source;
            Add(item);
        }
    }

    internal class RegHiveSection : Section<RegHiveEntry>
    {
        public RegHiveSection(ProjectData data) : base(data, 8) { }

        public RegHiveEntry RegHive(short index) { return Entries[index]; }

        /// <summary>
        /// Id of the key subKey under root, adding it when missing.
        /// </summary>
        public short AddRegHive(RegistryRoot root, string subKey) {
            RegHiveEntry item = Entries.Find(h => h.HiveRoot == root &&
                string.Equals(Data.Strings.ParseString(h.Value), subKey, StringComparison.OrdinalIgnoreCase));
            if (item == null) {
                item = new RegHiveEntry();
                item.HiveID = NewID();
                item.HiveRoot = root;
                item.Value = Data.Strings.PathIDs(subKey);
                item.ValueLength = (short)(item.Value.Length * 2);
                Add(item);
            }
            return item.HiveID;
        }
    }

    internal class RegKeySection : Section<RegKeyEntry>
    {
        public RegKeySection(ProjectData data) : base(data, 12) { }

        public RegKeyEntry RegKey(short index) { return Entries[index]; }

        /// <summary>
        /// Adds the value name to the key subKey under root; type (a RegistryDataType) says which
        /// of dword, text, multi and binary it holds.
        /// </summary>
        public void AddRegKey(RegistryRoot root, string subKey, string name, int type, int dword, string text, string[] multi, byte[] binary) {
            RegKeyEntry item = new RegKeyEntry();
            item.KeyID = NewID();
            item.HiveID = Data.RegHives.AddRegHive(root, subKey);
            item.KeyDataType = type;
            item.KeyName = name;
            int length = 4;
            switch ((RegistryDataType)type) {
                case RegistryDataType.REG_SZ:
                    item.Value_String = text;
                    length = FileTools.StringLength(text);
                    break;
                case RegistryDataType.REG_MULTI_SZ:
                    item.Value_Multi_String = multi;
                    length = 0;
                    foreach (string s in item.Value_Multi_String) {
                        length += FileTools.StringLength(s);
                    }
                    break;
                case RegistryDataType.REG_BINARY:
                    item.Value_Binary = binary;
                    length = binary.Length;
                    break;
                default:
                    item.Value_DWORD = dword;
                    break;
            }
            item.ValueLength = (short)(FileTools.StringLength(name) + length);
            Add(item);
        }
    }

    internal class LinkSection : Section<LinkEntry>
    {
        public LinkSection(ProjectData data) : base(data, 12) { }

        public LinkEntry Link(short index) { return Entries[index]; }

        /// <summary>
        /// Adds a shortcut at path in the folder baseDir to the entry targetId of type.
        /// </summary>
        public void AddLink(PPC30 baseDir, LinkType type, short targetId, string path) {
            LinkEntry item = new LinkEntry();
            item.LinkID = NewID();
            item.LinkBaseDir = baseDir;
            item.LinkTargetType = type;
            item.LinkTargetID = targetId;
            item.Value = Data.Strings.PathIDs(path);
            item.ValueLength = (short)(item.Value.Length * 2);
            Add(item);
        }
    }
}
