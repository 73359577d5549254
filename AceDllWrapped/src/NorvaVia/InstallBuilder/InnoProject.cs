/*
 * Converts between a sectioned text setup script and the ProjectData inherited from
 * InstallProject. Read calls ReadSections to sort comment-stripped lines into the per-section
 * lists, then decodes Setup, Files, Icons and Registry in that order, and finally sets
 * HeaderLength from RecalculateOffset. The lists are instance state shared by ReadSections and the
 * Read*Section methods, so ReadSections must run first. Icons must follow Files because each
 * shortcut target is looked up among files already added. Write works the other way, emitting the
 * four sections from Data in the same order.
 */
using System;
using System.IO;
using System.Collections;

namespace NorvaVia.InstallBuilder
{
	/// <summary>
	/// Script-style setup project.
	/// </summary>
	internal class InnoProject:InstallProject
	{
        /// <summary>
        /// Raw lines of each known section, filled by ReadSections and consumed by the matching
        /// Read*Section method; they hold each line with comments removed but its case kept.
        /// </summary>
        ArrayList Setup=new ArrayList();
        ArrayList Files=new ArrayList();
        ArrayList Icons=new ArrayList();
        ArrayList Registry=new ArrayList();
        /// <summary>
        /// Holds lines seen before any header and lines of unrecognised sections; nothing in this
        /// class reads them back.
        /// </summary>
        ArrayList Unknown=new ArrayList();

        /// <summary>
        /// Starts as EncodedXml and changes only when a SetupFile= line is read; Read and Write
        /// here never consult it.
        /// </summary>
        public SetupFileType SetupFile = SetupFileType.EncodedXml;

		/// <summary>
		/// Apply default values
		/// </summary>
		public InnoProject():base()
		{
			// A fresh ProjectData gives the Read*Section methods something to fill.
			Data = new ProjectData();
		}

		/// <summary>
		/// Apply data
		/// </summary>
		/// <param name="value"></param>
		public InnoProject(ProjectData value)
		{
			// The read methods add into this object and the write methods read from it.
			Data = value;
		}

        #region Class Helper Functions
        /// <summary>
        /// Determine if current line is a section header
        /// </summary>
        /// <param name="value">Line string</param>
        /// <returns></returns>
        public bool IsSection(String value) {
            // True only when "[" is the very first character and a "]" appears anywhere later,
            // e.g. "[code]" and "[code]x" pass, " [code]" and "[code" do not.
            if (value.IndexOf("[") == 0 &&
                value.IndexOf("]") != -1) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Remove Comments from a string eg: Color = $00008000 // Greenish
        /// would output 'Color = $00008000'; a // inside quotes, as in a URL, is kept
        /// ; prefix line are fully commented
        /// </summary>
        /// <param name="input">Line string</param>
        /// <returns></returns>
        public String RemoveComments(String input) {
            // A line whose first non-blank character is ';' becomes "". ReadSections still stores
            // it, but each section reader skips it because it has no "=" or no key:value pair.
            if (input.Trim().StartsWith(";")) {
                return "";
            }

            int n = input.IndexOf("//");
            while (n != -1 && input.Substring(0, n).Split('"').Length % 2 == 0) n = input.IndexOf("//", n + 2);
            // The result is trimmed in both branches, so the callers get no leading or trailing
            // blanks.
            if (n != -1) {
                return input.Substring(0,n).Trim();
            }
            else {
                return input.Trim();
            }
        }
        #endregion
        #region Read/Write Sections
        /// <summary>
        /// Split the script lines into their sections
        /// </summary>
        /// <param name="reader">Input file stream</param>
        public void ReadSections(StreamReader reader) {

            // Lines before the first header go to Unknown.
            ArrayList CurrentSection = Unknown;

            //clear list
            Setup.Clear();
            // Clearing every list makes a second Read start from empty lists rather than append to
            // the previous script's lines.
            Files.Clear();
            Icons.Clear();
            Registry.Clear();
            Unknown.Clear();

            // Reads line by line until the stream ends.
            while (reader.EndOfStream == false) {
                // The stored line keeps its case; only the lowercased sValue is used to match
                // headers, so "[FILES]" selects Files.
                String value = RemoveComments(reader.ReadLine());
                String sValue = value.ToLower().Trim();

                //Select List
                if (sValue== "[setup]" ) {
                    CurrentSection = Setup;
                } else
                    if (sValue == "[files]" ) {
                        CurrentSection = Files;
                    } else
                        if (sValue== "[icons]" ) {
                            CurrentSection = Icons;
                        } else
                            if (sValue== "[registry]" ) {
                                CurrentSection = Registry;
                            } else
                                //Create new pathway when it's a new section
                                if (IsSection(sValue)) {
                                    // Any other bracketed line switches to Unknown, so its body is
                                    // not mixed into the previous known section.
                                    CurrentSection = Unknown;
                                } else {
                                    //Add
                                    CurrentSection.Add(value);
                                }
            }
        }

        /// <summary>
        /// Read Setup Section lines
        /// </summary>
        public void ReadSetupSection() {
            // Each line is split at its first "=", so "AppName = A=B" gives key "AppName" and
            // value "A=B". Keys are compared case-insensitively, and lines with no "=" or an
            // unknown key are ignored. A repeated key is applied again, so the last one wins.
            for (int index = 0; index < Setup.Count; index++) {
                String setupLine = (String)Setup[index];

                if (setupLine.IndexOf("=") != -1) {
                    String prefix = setupLine.Substring(0, setupLine.IndexOf("=")).Trim();
                    String suffix = setupLine.Substring(setupLine.IndexOf("=") + 1).Trim();

                    if (prefix.ToLower() == "appname") {
                        // AppName and Author fill the Value of AppName and Provider, which
                        // RecalculateOffset later measures.
                        Data.AppName.Value = suffix;
                    } else
                        if (prefix.ToLower() == "author") {
                            Data.Provider.Value = suffix;
                        } else
                            if (prefix.ToLower() == "defaultdirname") {
                                // DefaultDirName is kept as written, and later paths are encoded
                                // and decoded against it.
                                Data.InstallDir = suffix;
                            } else
                                if (prefix.ToLower() == "description") {
                                    Data.Description = suffix;
                                } else
                                    if (prefix.ToLower() == "targetplatform") {
                                        Data.TargetArchitecture = Tools.Str2ProcessorType(suffix);
                                    } else
                                        if (prefix.ToLower() == "setupfile") {
                                            SetupFile = Tools.Str2SetupFileType(suffix);
                                        }
                }
            }
        }

        /// <summary>
        /// Write Setup Section to script stream
        /// </summary>
        /// <param name="writer">Output file stream</param>
        public void WriteSetupSection(StreamWriter writer) {
            // Writes AppName, Author, TargetPlatform and DefaultDirName; Description and
            // SetupFile, which ReadSetupSection accepts, get no line here.
            writer.Write("[Setup]\r\n");

            writer.WriteLine(String.Format("AppName={0}", Data.AppName.Value));
            writer.WriteLine(String.Format("Author={0}", Data.Provider.Value));
            writer.WriteLine(String.Format("TargetPlatform={0}", Convert.ToString(Data.TargetArchitecture)));
            // When string ID 1 exists, DecodeDirectory2 derives the directory text from it and
            // InstallDir. Otherwise the name is built from AppName, e.g. "Foo" gives "{pf}\Foo".
            StringEntry InstallPath = Data.Strings.ID(1);
            //If (%InstallDirKey%) found, decode
            string InstallDirName;
            if (InstallPath != null)
                InstallDirName = DirEntry.DecodeDirectory2(InstallPath.Value, Data.InstallDir);
            else
                InstallDirName = "{pf}\\" + Data.AppName.Value;

            writer.WriteLine(String.Format("DefaultDirName={0}", InstallDirName));
            // A blank line ends each section.
            writer.WriteLine("");
        }

        /// <summary>
        /// Common function to read 'Key : Value' string into a hashtable
        /// </summary>
        /// <param name="line">Current input stream</param>
        /// <returns>Hashtable</returns>
        public static Hashtable ReadEntry(String line) {
            // Splits a line on ';' into properties, then each property at its first ':' only, so
            // "C:\x" keeps its colon. For `Source: "C:\a.txt"; DestDir: "{app}"` the result is
            // source=C:\a.txt and destdir={app}. Keys are lowercased and trimmed.
            Hashtable Entry = new Hashtable();

            string [] Properity = line.Split(';');
            foreach (String p in Properity) {
                String[] t = p.Split(new char[] { ':' }, 2);
                if (t.Length >=2) {
                    String tName = t[0].Trim().ToLower();
                    String tValue = t[1].Trim();
                    // A value starting with a quote loses its first and last characters whatever
                    // the last one is. `"abc"` gives abc, and a lone `"` gives an empty string
                    // because Math.Max turns the length −1 into 0.
                    if (tValue.StartsWith("\"")) {
                        tValue = tValue.Substring(1, Math.Max(tValue.Length - 2, 0));
                    }
                    // Hashtable.Add throws ArgumentException on a duplicate key, so repeating a
                    // property on one line stops the read.
                    Entry.Add(tName, tValue);
                }
            }
            return Entry;
        }

        /// <summary>
        /// Read Files Section lines
        /// </summary>
        public void ReadFilesSection() {
            for (int index = 0; index < Files.Count; index++) {
                String FileValue = (String)Files[index];
                String Source = "";
                String DestDir = "";
                String DestFile = "";
                String Flags = "";
                Hashtable Entry = ReadEntry(FileValue);

                // Each key is matched on its own, so Hashtable's unordered enumeration makes no
                // difference.
                foreach (System.Collections.DictionaryEntry tEntry in Entry) {
                    if ((string)tEntry.Key == "source") {
                        Source = (string)tEntry.Value;
                    } else if ((string)tEntry.Key == "destdir") {
                        DestDir = (string)tEntry.Value;
                    } else if ((string)tEntry.Key == "destfile") {
                        DestFile = (string)tEntry.Value;
                    } else if ((string)tEntry.Key == "flags") {
                        // Flags are lowercased and later matched as substrings, so the flag words
                        // are case-insensitive.
                        Flags = ((string)tEntry.Value).ToLower();
                    }
                }

                // A line lacking Source or DestDir is skipped without error.
                if (Source != "" && DestDir != "") {
                    // Source is split into a folder and a file pattern, and GetFiles expands any
                    // wildcards in the pattern. DirectoryInfo.GetFiles throws when the folder does
                    // not exist.
                    System.IO.DirectoryInfo inputFolder = new System.IO.DirectoryInfo(Tools.ExtractFilePath(Source));
                    System.IO.FileInfo[] fi = inputFolder.GetFiles(Tools.ExtractFileName(Source));
                    // Exactly one overwrite mode is chosen, the first match in the order below.
                    // "nooverwrite" is excluded when "nooverwriteifnewer" is present, because the
                    // longer word contains the shorter. For example, "nooverwriteifnewer shared"
                    // gives NoOverwriteIfNewer plus Shared.
                    UInt32 InnoFlags = 0;


                    //Note: Encoded inno does not support full inno flags
                    if (Flags.IndexOf("noskip") > -1) {
                        InnoFlags = (uint)FileEntry.FileEntryType.NoSkip;
                    } else if (Flags.IndexOf("nooverwrite") > -1 && Flags.IndexOf("nooverwriteifnewer") == -1) {
                        InnoFlags = (uint)FileEntry.FileEntryType.NoOverwrite;
                    } else if (Flags.IndexOf("overwriteifexists") > -1) {
                        InnoFlags = (uint)FileEntry.FileEntryType.OverwriteIfExists;
                    } else if (Flags.IndexOf("nooverwriteifnewer") > -1) {
                        InnoFlags = (uint)FileEntry.FileEntryType.NoOverwriteIfNewer;
                    } else if (Flags.IndexOf("nodatecheck") > -1) {
                        InnoFlags = (uint)FileEntry.FileEntryType.NoDateCheck;
                    }

                    if (Flags.IndexOf("selfregister") > -1) {
                        // SelfRegister and Shared are added on top of whichever mode was chosen.
                        InnoFlags += FileEntry.SelfRegister;
                    }

                    if (Flags.IndexOf("shared") > -1) {
                        InnoFlags += FileEntry.Shared;
                    }

                    //At least one file found
                    if (fi.Length == 0) {
                        // A pattern matching nothing raises FileNotFoundException carrying Source,
                        // before any file is added.
                        throw new FileNotFoundException(Source + " Not Found!", Source);
                    }

                    if (DestFile != "" && fi.Length > 1) {
                        // A pattern matching several files cannot share one DestFile name; a
                        // wildcard matching a single file may still be renamed.
                        throw new Exception("DestFile not supported for Source with Wildcards!");
                    }

                    foreach (System.IO.FileInfo file in fi) {
                        String FileNameOnly = Tools.ExtractFileName(file.FullName);
                        String DestFileOnly = "";

                        if (DestFile != "") {
                            DestFileOnly = DestFile;
                        } else {
                            DestFileOnly = FileNameOnly;
                        }

                        // The destination name is passed by ref, so AddFile can change it; it is
                        // reset to the script's name right after.
                        Data.Files.AddFile(DestDir, ref DestFileOnly, file.FullName, InnoFlags);
                        if (DestFile != "") {
                            DestFileOnly = DestFile;
                        } else {
                            DestFileOnly = FileNameOnly;
                        }

                        FileNameOnly = DestDir + "\\" + DestFileOnly;
                        //modify installation path '{app}' string
                        FileNameOnly = DirEntry.EncodeDirectory(FileNameOnly, Data.InstallDir);
                    }
                }
            }
        }
        
        /// <summary>
        /// Write Files Section to script stream
        /// </summary>
        /// <param name="writer">Output file stream</param>
        public void WriteFilesSection(StreamWriter writer) {
            writer.WriteLine("[Files]");
            // Files are walked by position, with the index cast to short.
            for (int index = 0; index < Data.Files.Count; index++) {
                FileEntry item = Data.Files.File((short)index);
                DirEntry DestDirEntry = Data.Dirs.ID(item.DirID);
                // The destination folder is the file's directory entry, expanded by
                // Strings.ParseString and decoded against InstallDir.
                String DestDir = DirEntry.DecodeDirectory(Data.Strings.ParseString(DestDirEntry.Value), Data.InstallDir);
                String Source = item.SourcePath;
                String Flags = "";

                // Flag words are built from the overwrite mode's enum name (unless Normal), then
                // Shared and SelfRegister. For example, "NoOverwrite" lowercases to the word
                // ReadFilesSection looks for.
                if (item.Type != FileEntry.FileEntryType.Normal) {
                    Flags = Convert.ToString(item.Type)+" ";
                }

                if (item.IsShared) {
                    Flags+="Shared ";
                }
                if (item.IsSelfRegister) {
                    Flags+="SelfRegister";
                }
                Flags=Flags.Trim();

                // The Flags property is left off when nothing was collected or the text is "0";
                // DestFile is written every time.
                if (Flags != "" && Flags != "0")
                    writer.WriteLine(String.Format("Source: \"{0}\"; DestDir: \"{1}\"; DestFile:\"{2}\"; Flags: \"{3}\"",
                        Source, DestDir, item.Value, Flags));
                else
                    writer.WriteLine(String.Format("Source: \"{0}\"; DestDir: \"{1}\"; DestFile:\"{2}\"",
                        Source, DestDir, item.Value));

            }
            writer.WriteLine("");
        }
        
        /// <summary>
        /// Read Icons Section lines
        /// </summary>
        public void ReadIconsSection() {
            // Every Icons line needs Name and Filename properties; other keys are ignored.
            for (int index = 0; index < Icons.Count; index++) {
                String IconValue = (String)Icons[index];
                String IconName = "";
                String FileName= "";
                Hashtable Entry = ReadEntry(IconValue);

                foreach (System.Collections.DictionaryEntry tEntry in Entry) {
                    if ((string)tEntry.Key == "name") {
                        IconName = (string)tEntry.Value;
                        // ".lnk" is appended unless the name already ends with it in any case,
                        // e.g. "{Programs}\Foo" becomes "{Programs}\Foo.lnk".
                        if(!IconName.ToLower().EndsWith(".lnk"))
                            IconName=IconName+".lnk";

                    } else if ((string)tEntry.Key == "filename") {
                        FileName = (string)tEntry.Value;
                    }

                }

                // A line missing either property is skipped.
                if (IconName != "" && FileName != "") {
                    string TargetFile = DirEntry.EncodeDirectory(FileName, Data.InstallDir);
                    //modify installation path '{app}' string
                    TargetFile = DirEntry.EncodeDirectory(TargetFile, Data.InstallDir);
                    // The target is looked up by its encoded path among files the Files section
                    // added. An ID of 0 counts as not found and raises FormatException.
                    short TargetFileID = Data.Files.File(TargetFile).FileID;

                    if (TargetFileID != 0) {
                        String IconPath;   
                        PPC30 IconBaseDir;
                        // The name is split into its base folder, returned as a PPC30 value, and
                        // the remaining link path.
                        IconPath = DirEntry.DecodeDirectory(IconName, "!@#$", out IconBaseDir);
                        // Script shortcuts are always registered as links to files.
                        Data.Links.AddLink(IconBaseDir, LinkType.file, TargetFileID, IconPath);
                    } else {
                        throw new FormatException(FileName + " Not found in file section.");
                    }
                }
            }
        }
        
        /// <summary>
        /// Write Icons Section to script stream
        /// </summary>
        /// <param name="writer">Output file stream</param>
        public void WriteIconsSection(StreamWriter writer) {
            // Each link's target text depends on its type: a directory target uses the directory's
            // path, a file target that path plus the file name.
            writer.WriteLine("[Icons]");
            for (int index = 0; index < Data.Links.Count; index++) {
                LinkEntry item = Data.Links.Link((short)index);

                string ItemFilename;
                if (item.LinkTargetType == LinkType.dir) {
                    DirEntry ItemDirEntry = Data.Dirs.ID(item.LinkTargetID);

                    ItemFilename = Data.Strings.ParseString(ItemDirEntry.Value);
                } else {
                    FileEntry ItemFileEntry = Data.Files.ID(item.LinkTargetID);
                    DirEntry ItemDirEntry = Data.Dirs.ID(ItemFileEntry.DirID);

                    ItemFilename = Data.Strings.ParseString(ItemDirEntry.Value) + "\\" + ItemFileEntry.Value;
                }
                // The name is rebuilt in the script's brace form from the PPC30 enum name, e.g.
                // Programs gives "{Programs}\Foo.lnk".
                string ItemName = "{" + Convert.ToString(item.LinkBaseDir) + "}\\" + Data.Strings.ParseString(item.Value);

                // Both texts are decoded against InstallDir, as file destinations are.
                ItemFilename = DirEntry.DecodeDirectory(ItemFilename, Data.InstallDir);
                ItemName = DirEntry.DecodeDirectory(ItemName, Data.InstallDir);

                writer.WriteLine(String.Format("Name: \"{0}\"; Filename: \"{1}\"", ItemName, ItemFilename));
            }
            writer.WriteLine("");
        }
        /// <summary>
        /// Read Registry Section lines
        /// </summary>
        public void ReadRegistrySection() {
            // Registry lines are read with defaults Root HKCU and ValueType 0, which is REG_SZ.
            for (int index = 0; index < Registry.Count; index++) {
                String RegValue = (String)Registry[index];
                RegistryRoot RootKey = RegistryRoot.HKCU;
                String SubKey = "";
                int ValueType = 0;
                String Valuename = "";
                String Valuedata = "";
                Hashtable Entry = ReadEntry(RegValue);

				foreach (System.Collections.DictionaryEntry tEntry in Entry) {
                    if ((string)tEntry.Key == "root") {
                        RootKey = Tools.Str2RegistryRoot((string)tEntry.Value);
                    } else if ((string)tEntry.Key == "subkey") {
                        SubKey = (string)tEntry.Value;
                    } else if ((string)tEntry.Key == "valuetype") {
                        // The type word becomes the raw flag value; see KeyDataType.
                        ValueType= Tools.Str2KeyDataType((string)tEntry.Value);
                    } else if ((string)tEntry.Key == "valuename") {
                        Valuename = (string)tEntry.Value;
                    } else if ((string)tEntry.Key == "valuedata") {
                        Valuedata = (string)tEntry.Value;
                    }
                }

                // A line with no Subkey is skipped.
                if (SubKey != "") {
                    // Only the exact lowercase "{app}" is replaced, before any parsing of the
                    // data.
                    Valuedata = Valuedata.Replace("{app}", "%InstallDir%");

                    int ValueDword = 0;
                    // The value kinds not in use keep these defaults: 0, a one-element string
                    // array or a one-byte array. REG_SZ uses Valuedata directly.
                    String[] ValueMulti = new String[1];
                    Byte[] ValueBinary = new Byte[1];
                    switch ((RegistryDataType)ValueType) {
                            //REG_MULTI_SZ
                        case RegistryDataType.REG_MULTI_SZ:
                            // "a{break}b" gives the strings a and b.
                            ValueMulti = FileTools.String2MultiString(Valuedata);
                            break;
                            //REG_DWORD
                        case RegistryDataType.REG_DWORD:
                            // The number is read as decimal. A non-number such as "0x10" throws
                            // FormatException, and "4294967295" throws OverflowException.
                            ValueDword = System.Convert.ToInt32(Valuedata);
                            break;
                            //REG_BINARY
                        case RegistryDataType.REG_BINARY:
                            // Hex pairs with spaces ignored; an odd last digit is dropped because
                            // the length is halved, so "ABC" gives 0xAB.
                            ValueBinary = FileTools.String2ByteArray(Valuedata);
                            break;
                    }         
                    // A type that matched no case is passed on as-is with the default values.
                    Data.RegKeys.AddRegKey(RootKey, SubKey, Valuename, ValueType, ValueDword, Valuedata, ValueMulti, ValueBinary);
                }
            }
        }
        /// <summary>
        /// Write Registry Section to script stream
        /// </summary>
        /// <param name="writer">Output file stream</param>
        public void WriteRegistrySection(StreamWriter writer) {
            // Each key's hive supplies the Root name and Subkey, and the key itself supplies the
            // name, type and data.
            writer.WriteLine("[Registry]");
            for (int index = 0; index < Data.RegKeys.Count; index++) {
                RegKeyEntry item = Data.RegKeys.RegKey((short)index);
                RegHiveEntry HiveEntry = Data.RegHives.ID(item.HiveID);

                string Root = Convert.ToString(HiveEntry.HiveRoot);
                // The type word is the KeyDataType name without its first letter, so vdword gives
                // "dword". An unnamed value such as 5 prints "5" and leaves "".
                string ValueType = Convert.ToString((KeyDataType)item.KeyDataType).Substring(1);
                string Valuename = item.KeyName;
                string Subkey = Data.Strings.ParseString(HiveEntry.Value);
                string Valuedata;
                switch ((RegistryDataType)item.KeyDataType) {
                        //REG_SZ
                    case RegistryDataType.REG_SZ:
                        Valuedata = item.Value_String;
                        break;
                        //REG_MULTI_SZ
                    case RegistryDataType.REG_MULTI_SZ:
                        Valuedata = FileTools.MultiString2String(item.Value_Multi_String);
                        break;
                        //REG_BINARY
                    case RegistryDataType.REG_BINARY:
                        // Each byte becomes one or two uppercase hex digits. When the running text
                        // turns odd, a "0" is inserted before the last digit, so 0x1A, 0x05 go
                        // "1A" → "1A5" → "1A05", which String2ByteArray reads back.
                        Valuedata = "";
                        foreach (Byte b in item.Value_Binary) {
                            Valuedata += Convert.ToString(b, 16).ToUpper();
                            if (Valuedata.Length % 2 == 1) {
                                Valuedata = Valuedata.Insert(Valuedata.Length - 1, "0");
                            }
                        }
                        break;
                    default://REG_DWORD
                        // The default branch covers REG_DWORD and any unknown type, which gets
                        // empty data.
                        if ((RegistryDataType)item.KeyDataType ==
                            RegistryDataType.REG_DWORD) {
                            Valuedata = Convert.ToString(item.Value_DWORD);
                        } else {
                            Valuedata = "";
                        }
                        break;
                }

                // Value data of every type is decoded against InstallDir, as paths are.
                Valuedata = DirEntry.DecodeDirectory(Valuedata, Data.InstallDir);

                // ValueName is written unquoted while Subkey and ValueData are quoted; ReadEntry
                // strips quotes only when present, so both forms read back.
                writer.WriteLine(String.Format("Root: {0}; Subkey: \"{1}\"; ValueType: {2}; ValueName: {3}; ValueData: \"{4}\"",
                    Root, Subkey, ValueType, Valuename, Valuedata));
            }
            writer.WriteLine("");
        }

        #endregion
		#region Read/Write INF File
		/// <summary>
		/// Read script file into the ProjectData Object
		/// </summary>
		/// <param name="reader">Input file stream</param>
		public void Read(StreamReader reader) {

            //Read Sections into arraylist
            ReadSections(reader);

            //Decode values
            ReadSetupSection();
            // Files must come before Icons, since ReadIconsSection throws when a shortcut's target
            // file is not yet in Data.Files.
            ReadFilesSection();
            ReadIconsSection();
            // Registry comes last; RecalculateOffset then lays out the binary file from the filled
            // data, so it must follow every addition.
            ReadRegistrySection();

            //Fix HeaderLength 
			Data.HeaderLength=RecalculateOffset();
		}

		/// <summary>
		/// Write script file from a ProjectData Object
		/// </summary>
		/// <param name="writer">Output file stream</param>
        public void Write(StreamWriter writer) {
            //Generate Sections
            WriteSetupSection(writer);
            // Sections are written in the order Read decodes them, though ReadSections accepts
            // them in any order.
            WriteFilesSection(writer);
            WriteIconsSection(writer);
            WriteRegistrySection(writer);
        }

        /// <summary>
        /// For the file at a position: its source path, its ShortPath as the rename name, its
        /// destination directory expanded by Strings.ParseString (not decoded against InstallDir,
        /// unlike WriteFilesSection), and its destination file name.
        /// </summary>
        public void FileInfo(short index, out string SourceFileName, out string RenameFileName, out string DestDir, out string DestFileName) {
            SourceFileName = Data.Files.File(index).SourcePath;
            RenameFileName = Data.Files.File(index).ShortPath;
            
            FileEntry FileItem = Data.Files.File(index);
            DirEntry DirItem = Data.Dirs.ID(FileItem.DirID);
            
            DestDir = Data.Strings.ParseString(DirItem.Value);
            DestFileName = FileItem.Value; 
        }

		#endregion
	}
}
