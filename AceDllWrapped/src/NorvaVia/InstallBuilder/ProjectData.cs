namespace NorvaVia.InstallBuilder
{
    /// <summary>
    /// A string the header points at: its offset and length (null included) in the setup file.
    /// </summary>
    internal class StringInfo
    {
        public short Offset;
        public short ValueLength;
        public string Value = "";
    }

    /// <summary>
    /// A setup project: the setup file's header values, its three header strings and its six
    /// sections.
    /// </summary>
    internal class ProjectData
    {
        public string Signature = "MSCE";
        public int Unknown_Offset_4 = 0;
        /// <summary>
        /// Length of the whole setup file.
        /// </summary>
        public int HeaderLength;
        public int Unknown_Offset_12 = 0;
        public int Unknown_Offset_16 = 1;
        public Processor TargetArchitecture = Processor.ARM;
        public int MinMajorVersion = 3;
        public int MinMinorVersion = 0;
        public int MaxMajorVersion = 6;
        public int MaxMinorVersion = 99;
        public int MinBuild = 0;
        public int MaxBuild = unchecked((int)0xE0000000);
        public short Unknown_Offset_96 = 0;
        public short Unknown_Offset_98 = 0;

        public StringInfo AppName = new StringInfo();
        public StringInfo Provider = new StringInfo();
        public StringInfo MultiString = new StringInfo();
        public string Description = "";

        public StringSection Strings;
        public DirSection Dirs;
        public FileSection Files;
        public RegHiveSection RegHives;
        public RegKeySection RegKeys;
        public LinkSection Links;

        public ProjectData() {
            Strings = new StringSection(this);
            Dirs = new DirSection(this);
            Files = new FileSection(this);
            RegHives = new RegHiveSection(this);
            RegKeys = new RegKeySection(this);
            Links = new LinkSection(this);
        }

        /// <summary>
        /// Install folder, kept as string 1 in the setup file's form (a script's {pf}\App becomes
        /// %CE1%\App); without string 1 it is %CE1%\ and the AppName.
        /// </summary>
        public string InstallDir {
            get {
                StringEntry item = Strings.ID(1);
                return item != null ? item.Value : "%CE1%\\" + AppName.Value;
            }
            set { Strings.SetString(1, DirEntry.EncodeDirectory(value, "!@#$")); }
        }
    }
}
