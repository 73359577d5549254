/*
 * Reads and writes the binary setup file. Its layout is a 100-byte header, three header strings
 * (app name, provider, multi-string) and six sections: strings, dirs, files, reg hives, reg keys
 * and links. Read parses the header first because it holds each section's entry count and offset.
 * Each Read* method then seeks to its section's Offset and appends EntriesCount entries to Data.
 * Write puts out the header and strings, then calls each Write* in section order with no seeking.
 * Each Write* throws FormatException unless the stream already stands at the Offset stored for its
 * section, so the stored offsets must match the bytes written before them.
 */
using System;
using System.IO;
using System.Collections;
using NorvaVia.InstallBuilder;

namespace NorvaVia.InstallBuilder
{
	internal class Encoded_INF:InstallProject
	{
		/// <summary>
		/// Starts from empty project data for Read to fill.
		/// </summary>
		public Encoded_INF():base()
		{
            Data=new ProjectData();
		}
		
        /// <summary>
        /// Construct Object from existing project data
        /// </summary>
        /// <param name="value">project data</param>
		public Encoded_INF(ProjectData value)
		{
            Data=value;
		}

        /// <summary>
        /// Read Strings Section from INF file Stream
        /// </summary>
        /// <param name="reader">Input file stream</param>
        public void ReadStrings(BinaryReader reader) {
            //goto where strings begin
            reader.BaseStream.Position = Data.Strings.Offset;

            //loop through the items
            for (int index = 0; index < Data.Strings.EntriesCount; index++) {
                // Each entry is a 16-bit id, a 16-bit length and the text; the header's
                // EntriesCount, not anything in the stream, decides how many are read.
                StringEntry s = new StringEntry();

                s.StringID =FileTools.ReadInt16 (reader);
                s.ValueLength = FileTools.ReadInt16(reader);
                // ValueLength is kept on the entry so WriteStrings writes the same length back.
                s.Value = FileTools.ReadString(reader, s.ValueLength);

                // Entries are appended in file order, which is the order the Write* methods walk
                // them by position.
                Data.Strings.Add(s);
            }
        }

        /// <summary>
        /// Write Strings Section to INF file Stream
        /// </summary>
        /// <param name="writer">Output file stream</param>
        public void WriteStrings(BinaryWriter writer) {
            // Sections are written back to back, so the stream must already stand at the header's
            // offset; e.g. a Strings.Offset of 140 needs exactly 40 bytes of header strings after
            // the 100-byte header.
            if (writer.BaseStream.Position != Data.Strings.Offset) {
                throw new FormatException("Strings.Offset dont match Writer's position!");
            }

            //loop through the items
            for (int index = 0; index < Data.Strings.Count; index++) {
                // This writes Count entries while the header holds EntriesCount, so the two must
                // agree for Read to get the same entries back.
                StringEntry item = Data.Strings.String((short)index);
                // Fields go out in the order ReadStrings reads them.
                FileTools.WriteInt16(writer, item.StringID);
                FileTools.WriteInt16(writer, item.ValueLength);
                FileTools.WriteString(writer, item.Value);
            }
        }

        /// <summary>
        /// Read Dir Section from INF file Stream
        /// </summary>
        /// <param name="reader">Input file stream</param>
        public void ReadDirs(BinaryReader reader) {
            //goto where dirs begin
            reader.BaseStream.Position = Data.Dirs.Offset;

            //loop through the items
            for (int index = 0; index < Data.Dirs.EntriesCount; index++) {
                DirEntry item = new DirEntry();

                item.DirID = FileTools.ReadInt16(reader);
                item.ValueLength = FileTools.ReadInt16(reader);
                // Value is the folder path as 16-bit string ids and ValueLength its size in bytes,
                // so ValueLength 6 gives three ids; integer division drops an odd byte.
                item.Value = new short[item.ValueLength / 2];
                for (int i = 0; i < item.ValueLength / 2; i++) {
                    item.Value[i] = FileTools.ReadInt16(reader);
                }

                Data.Dirs.Add(item);
            }
        }


        /// <summary>
        /// Write Dir Section to INF file Stream
        /// </summary>
        /// <param name="writer">Output file stream</param>
        public void WriteDirs(BinaryWriter writer) {
            // The dirs section starts right where the last string ended.
            if (writer.BaseStream.Position != Data.Dirs.Offset) {
                throw new FormatException("Dirs.Offset dont match Writer's position!");
            }

            //loop through the items
            for (int index = 0; index < Data.Dirs.Count; index++) {
                DirEntry item = Data.Dirs.Dir((short)index);
                FileTools.WriteInt16(writer, item.DirID);
                FileTools.WriteInt16(writer, item.ValueLength);
                // ValueLength / 2 ids are taken from Value, so ValueLength must not exceed twice
                // Value's length.
                for (int i = 0; i < item.ValueLength / 2; i++) {
                    FileTools.WriteInt16(writer, item.Value[i]);
                }
            }
        }

        /// <summary>
        /// Read Files Section from INF file Stream
        /// </summary>
        /// <param name="reader">Input file stream</param>
        public void ReadFiles(BinaryReader reader) {
            //goto where files begin
            reader.BaseStream.Position = Data.Files.Offset;

            //loop through the items
            for (int index = 0; index < Data.Files.EntriesCount; index++) {
                // A file entry is id, folder id, stored number, 32-bit flags, then the name's
                // length and the name.
                FileEntry item = new FileEntry();

                item.FileID=FileTools.ReadInt16(reader);
                item.DirID=FileTools.ReadInt16(reader);
                item.FileNumber=FileTools.ReadInt16(reader);
                // Flags combine a FileEntryType value with the Shared and SelfRegister bits, which
                // the entry's properties split apart.
                item.Flags=FileTools.ReadUInt32(reader);
                item.ValueLength = reader.ReadInt16();
                item.Value = FileTools.ReadString(reader, item.ValueLength);

                Data.Files.Add(item);
            }
        }

        /// <summary>
        /// Write Files Section to INF file Stream
        /// </summary>
        /// <param name="writer">Output file stream</param>
        public void WriteFiles(BinaryWriter writer) {
            // The files section must follow the last dir entry directly.
            if (writer.BaseStream.Position != Data.Files.Offset) {
                throw new FormatException("Files.Offset dont match Writer's position!");
            }

            //loop through the items
            for (int index = 0; index < Data.Files.Count; index++) {
                FileEntry item = Data.Files.File((short)index);
                FileTools.WriteInt16(writer, item.FileID);
                FileTools.WriteInt16(writer, item.DirID);
                FileTools.WriteInt16(writer, item.FileNumber);
                FileTools.WriteUInt32(writer, item.Flags);
                FileTools.WriteInt16(writer, item.ValueLength);
                FileTools.WriteString(writer, item.Value);
            }
        }

        /// <summary>
        /// Read RegHives Section from INF file Stream
        /// </summary>
        /// <param name="reader">Input file stream</param>
        public void ReadRegHives(BinaryReader reader) {
            //goto where reg hives begin
            reader.BaseStream.Position = Data.RegHives.Offset;

            //loop through the items
            for (int index = 0; index < Data.RegHives.EntriesCount; index++) {
                RegHiveEntry item = new RegHiveEntry();

                item.HiveID=FileTools.ReadInt16(reader);
                // The 16-bit root is cast to RegistryRoot; a number with no member keeps its value
                // and WriteRegHives writes it back the same.
                item.HiveRoot =(RegistryRoot) FileTools.ReadInt16(reader);
                // HiveUnknown is kept only so it is written back unchanged.
                item.HiveUnknown=FileTools.ReadInt16(reader);
                item.ValueLength =FileTools.ReadInt16(reader);
                // The key path is a list of string ids, laid out like a dir entry's.
                item.Value = new short[item.ValueLength / 2];
                for (int i = 0; i < item.ValueLength / 2; i++) {
                    item.Value[i] = FileTools.ReadInt16(reader);
                }

                Data.RegHives.Add(item);
            }
        }

        /// <summary>
        /// Write RegHives Section to INF file Stream
        /// </summary>
        /// <param name="writer">Output file stream</param>
        public void WriteRegHives(BinaryWriter writer) {
            // The reg hives section must follow the last file entry directly.
            if (writer.BaseStream.Position != Data.RegHives.Offset) {
                throw new FormatException("RegHives.Offset dont match Writer's position!");
            }

            //loop through the items
            for (int index = 0; index < Data.RegHives.Count; index++) {
                RegHiveEntry item = Data.RegHives.RegHive((short)index);
                FileTools.WriteInt16(writer, item.HiveID);
                FileTools.WriteInt16(writer, (short)item.HiveRoot);
                FileTools.WriteInt16(writer, item.HiveUnknown);
                FileTools.WriteInt16(writer, item.ValueLength);
                for (int i = 0; i < item.ValueLength / 2; i++) {
                    FileTools.WriteInt16(writer, item.Value[i]);
                }
            }
        }

        /// <summary>
        /// Read RegKeys Section from INF file Stream
        /// </summary>
        /// <param name="reader">Input file stream</param>
        public void ReadRegKeys(BinaryReader reader) {
            //goto where reg keys begin
            reader.BaseStream.Position = Data.RegKeys.Offset;

            //loop through the items
            for (int index = 0; index < Data.RegKeys.EntriesCount; index++) {
                // The fixed part is id, hive id, an unknown short, a 32-bit data type and
                // ValueLength; the key name and the value follow.
                RegKeyEntry item = new RegKeyEntry();

                item.KeyID=FileTools.ReadInt16(reader);
                item.HiveID=FileTools.ReadInt16(reader);
                item.KeyUnknown=FileTools.ReadInt16(reader);
                item.KeyDataType=FileTools.ReadInt32(reader);
                item.ValueLength=FileTools.ReadInt16(reader);
                // The key name has no length of its own and is read with the ReadString overload
                // that takes none; the value's length is derived from ValueLength after it.
                item.KeyName=FileTools.ReadString(reader);

                ArrayList arrList;
                string tempStr;
                // Only these four types have a value read; for any other KeyDataType nothing more
                // is read, and the next entry starts right after the key name.
                switch ((RegistryDataType)item.KeyDataType) {

                        //REG_SZ
                    case RegistryDataType.REG_SZ:
                        // ValueLength counts the name, one more for its terminator and the value,
                        // e.g. 12 with name Path passes 12 - 4 - 1 = 7 for the value.
                        item.Value_String=FileTools.ReadString(reader, item.ValueLength - item.KeyName.Length - 1);
                        break;
                        //REG_MULTI_SZ
                    case RegistryDataType.REG_MULTI_SZ:
                        arrList = new ArrayList();
                        // Strings are read until ReadString returns the empty string that ends the
                        // list; that empty string is not added here.
                        for (tempStr = FileTools.ReadString(reader);
                        tempStr != "";
                        tempStr = FileTools.ReadString(reader)) {
                            arrList.Add(tempStr);
                        }
                        // The Value_Multi_String setter appends the ending empty string again, so
                        // the array written back ends with it.
                        item.Value_Multi_String = (string[])arrList.ToArray(typeof(string));
                        break;
                        //REG_BINARY
                    case RegistryDataType.REG_BINARY:
                        // The byte count is derived from ValueLength the same way as for REG_SZ.
                        item.Value_Binary=FileTools.ReadBytes(reader, item.ValueLength - item.KeyName.Length - 1);
                        break;
                        //REG_DWORD
                    case RegistryDataType.REG_DWORD:
                        // A DWORD is always 4 bytes; ValueLength is not used to read it.
                        item.Value_DWORD=FileTools.ReadInt32(reader);
                        break;
                }

                Data.RegKeys.Add(item);
            }
        }
        /// <summary>
        /// Write RegKeys Section to INF file Stream
        /// </summary>
        /// <param name="writer">Output file stream</param>
        public void WriteRegKeys(BinaryWriter writer) {
            // The reg keys section must follow the last hive entry directly.
            if (writer.BaseStream.Position != Data.RegKeys.Offset) {
                throw new FormatException("RegKeys.Offset dont match Writer's position!");
            }

            //loop through the items
            for (int index = 0; index < Data.RegKeys.Count; index++) {
                RegKeyEntry item = Data.RegKeys.RegKey((short)index);
                FileTools.WriteInt16(writer, item.KeyID);
                FileTools.WriteInt16(writer, item.HiveID);
                FileTools.WriteInt16(writer, item.KeyUnknown);
                // KeyDataType is written as 32 bits, matching the read, and picks which Value_
                // member is written below.
                FileTools.WriteInt32(writer, item.KeyDataType);
                FileTools.WriteInt16(writer, item.ValueLength);
                FileTools.WriteString(writer, item.KeyName);

                switch ((RegistryDataType)item.KeyDataType) {
                        //REG_SZ
                    case RegistryDataType.REG_SZ:
                        FileTools.WriteString(writer, item.Value_String);
                        break;
                        //REG_MULTI_SZ
                    case RegistryDataType.REG_MULTI_SZ:
                        // Value_Multi_String always ends with an empty string, so the last string
                        // written is the one ReadRegKeys stops at.
                        for (int i = 0; i < item.Value_Multi_String.Length; i++) {
                            FileTools.WriteString(writer, item.Value_Multi_String[i]);
                        }
                        break;
                        //REG_BINARY
                    case RegistryDataType.REG_BINARY:
                        FileTools.WriteBytes(writer, item.Value_Binary);
                        break;
                        //REG_DWORD
                    case RegistryDataType.REG_DWORD:
                        // Writes 4 bytes whatever ValueLength says, matching the read.
                        FileTools.WriteInt32(writer, item.Value_DWORD);
                        break;
                }
            }
        }

        /// <summary>
        /// Read links Section from INF file Stream
        /// </summary>
        /// <param name="reader">Input file stream</param>
        public void ReadLinks(BinaryReader reader) {
            //goto where links begin
            reader.BaseStream.Position = Data.Links.Offset;

            //loop through the items
            for (int index = 0; index < Data.Links.EntriesCount; index++) {
                LinkEntry item = new LinkEntry();

                item.LinkID=FileTools.ReadInt16(reader);
                item.LinkUnknown = FileTools.ReadInt16(reader);
                // The shortcut's base folder is a 16-bit number cast to PPC30.
                item.LinkBaseDir=(PPC30) FileTools.ReadInt16(reader);
                // LinkTargetID refers to a file entry's id.
                item.LinkTargetID=FileTools.ReadInt16(reader);
                item.LinkTargetType=(LinkType) FileTools.ReadInt16(reader);
                item.ValueLength = FileTools.ReadInt16(reader);
                // The shortcut's name is a list of string ids, sized like a dir entry's.
                item.Value = new short[item.ValueLength / 2];
                for (int i = 0; i < item.ValueLength / 2; i++) {
                    item.Value[i] = FileTools.ReadInt16(reader);
                }

                Data.Links.Add(item);
            }
        }

        /// <summary>
        /// Write Links Section to INF file Stream
        /// </summary>
        /// <param name="writer">Output file stream</param>
        public void WriteLinks(BinaryWriter writer) {
            // The links section must follow the last reg key directly.
            if (writer.BaseStream.Position != Data.Links.Offset) {
                throw new FormatException("Links.Offset dont match Writer's position!");
            }

            //loop through the items
            for (int index = 0; index < Data.Links.Count; index++) {
                LinkEntry item = Data.Links.Link((short)index);
                FileTools.WriteInt16(writer, item.LinkID);
                FileTools.WriteInt16(writer, item.LinkUnknown);
                FileTools.WriteInt16(writer, (short)item.LinkBaseDir);
                FileTools.WriteInt16(writer, item.LinkTargetID);
                FileTools.WriteInt16(writer, (short)item.LinkTargetType);
                FileTools.WriteInt16(writer, item.ValueLength);
                for (int i = 0; i < item.ValueLength / 2; i++) {
                    FileTools.WriteInt16(writer, item.Value[i]);
                }
            }
        }

        /// <summary>
        /// Read Strings from BinarReader stream
        /// </summary>
        /// <param name="s">String Details</param>
        /// <param name="reader">Input file stream</param>
        public void ReadStringInfo(StringInfo s, BinaryReader reader) {
            reader.BaseStream.Position = s.Offset;
            // ValueLength counts one terminator, so the text is one shorter, e.g. ValueLength 8
            // reads 7.
            s.Value = FileTools.ReadString(reader, s.ValueLength - 1);
        }

        /// <summary>
        /// Read INF file into the ProjectData Object
        /// </summary>
        /// <param name="reader">Input file stream</param>
        public void Read(BinaryReader reader) {
            //Header pack
            Data.Signature = FileTools.ReadString(reader, 4);
            // The Unknown_ fields are kept only so Write puts them back unchanged.
            Data.Unknown_Offset_4 = FileTools.ReadInt32(reader);
            // Write does not use this value; it writes RecalculateOffset() in its place.
            Data.HeaderLength = FileTools.ReadInt32(reader);
            Data.Unknown_Offset_12 = FileTools.ReadInt32(reader);
            Data.Unknown_Offset_16 = FileTools.ReadInt32(reader);
            Data.TargetArchitecture = (Processor)FileTools.ReadInt32(reader);
            Data.MinMajorVersion = FileTools.ReadInt32(reader);
            Data.MinMinorVersion = FileTools.ReadInt32(reader);
            Data.MaxMajorVersion = FileTools.ReadInt32(reader);
            Data.MaxMinorVersion = FileTools.ReadInt32(reader);
            Data.MinBuild = FileTools.ReadInt32(reader);
            Data.MaxBuild = FileTools.ReadInt32(reader);
            // Counts are 16-bit; a zero or negative count makes that section's read loop add
            // nothing.
            Data.Strings.EntriesCount = FileTools.ReadInt16(reader);
            Data.Dirs.EntriesCount = FileTools.ReadInt16(reader);
            Data.Files.EntriesCount = FileTools.ReadInt16(reader);
            Data.RegHives.EntriesCount = FileTools.ReadInt16(reader);
            Data.RegKeys.EntriesCount = FileTools.ReadInt16(reader);
            Data.Links.EntriesCount = FileTools.ReadInt16(reader);
            // Offsets are absolute stream positions, used by the Read* methods to seek.
            Data.Strings.Offset = FileTools.ReadInt32(reader);
            Data.Dirs.Offset = FileTools.ReadInt32(reader);
            Data.Files.Offset = FileTools.ReadInt32(reader);
            Data.RegHives.Offset = FileTools.ReadInt32(reader);
            Data.RegKeys.Offset = FileTools.ReadInt32(reader);
            Data.Links.Offset = FileTools.ReadInt32(reader);
            // The three header strings have 16-bit offsets and lengths, and ReadStringInfo uses
            // them after the header.
            Data.AppName.Offset = FileTools.ReadInt16(reader);
            Data.AppName.ValueLength = FileTools.ReadInt16(reader);
            Data.Provider.Offset = FileTools.ReadInt16(reader);
            Data.Provider.ValueLength = FileTools.ReadInt16(reader);
            Data.MultiString.Offset = FileTools.ReadInt16(reader);
            Data.MultiString.ValueLength = FileTools.ReadInt16(reader);
            Data.Unknown_Offset_96 = FileTools.ReadInt16(reader);
            Data.Unknown_Offset_98 = FileTools.ReadInt16(reader);

            //read regions
            ReadStringInfo(Data.AppName, reader);
            ReadStringInfo(Data.Provider, reader);
            ReadStringInfo(Data.MultiString, reader);

            // Every section seeks to its own offset, so these reads do not depend on where the
            // previous one stopped.
            ReadStrings(reader);
            ReadDirs(reader);
            ReadFiles(reader);
            ReadRegHives(reader);
            ReadRegKeys(reader);
            ReadLinks(reader);
        }

        /// <summary>
        /// Write INF file from a ProjectData Object
        /// </summary>
        /// <param name="writer">Output file stream</param>
        public void Write(BinaryWriter writer) {
            //Header pack
            FileTools.WriteString(writer, Data.Signature, 4);
            // Header fields go out in the same order and widths Read takes them in.
            FileTools.WriteInt32(writer, Data.Unknown_Offset_4);
            // The HeaderLength slot gets RecalculateOffset()'s result, called before the section
            // offsets below are written.
            FileTools.WriteInt32(writer, RecalculateOffset());
            FileTools.WriteInt32(writer, Data.Unknown_Offset_12);
            FileTools.WriteInt32(writer, Data.Unknown_Offset_16);
            FileTools.WriteInt32(writer, (int)Data.TargetArchitecture);
            FileTools.WriteInt32(writer, Data.MinMajorVersion);
            FileTools.WriteInt32(writer, Data.MinMinorVersion);
            FileTools.WriteInt32(writer, Data.MaxMajorVersion);
            FileTools.WriteInt32(writer, Data.MaxMinorVersion);
            FileTools.WriteInt32(writer, Data.MinBuild);
            FileTools.WriteInt32(writer, Data.MaxBuild);
            FileTools.WriteInt16(writer, Data.Strings.EntriesCount);
            FileTools.WriteInt16(writer, Data.Dirs.EntriesCount);
            FileTools.WriteInt16(writer, Data.Files.EntriesCount);
            FileTools.WriteInt16(writer, Data.RegHives.EntriesCount);
            FileTools.WriteInt16(writer, Data.RegKeys.EntriesCount);
            FileTools.WriteInt16(writer, Data.Links.EntriesCount);
            // Offsets are written as stored in Data; each Write* method later checks that the
            // stream really reaches its offset.
            FileTools.WriteInt32(writer, Data.Strings.Offset);
            FileTools.WriteInt32(writer, Data.Dirs.Offset);
            FileTools.WriteInt32(writer, Data.Files.Offset);
            FileTools.WriteInt32(writer, Data.RegHives.Offset);
            FileTools.WriteInt32(writer, Data.RegKeys.Offset);
            FileTools.WriteInt32(writer, Data.Links.Offset);
            FileTools.WriteInt16(writer, Data.AppName.Offset);
            FileTools.WriteInt16(writer, Data.AppName.ValueLength);
            FileTools.WriteInt16(writer, Data.Provider.Offset);
            FileTools.WriteInt16(writer, Data.Provider.ValueLength);
            FileTools.WriteInt16(writer, Data.MultiString.Offset);
            FileTools.WriteInt16(writer, Data.MultiString.ValueLength);
            FileTools.WriteInt16(writer, Data.Unknown_Offset_96);
            FileTools.WriteInt16(writer, Data.Unknown_Offset_98);

            //Write 3 Fields
            if (writer.BaseStream.Position != 100) {
                // The header is 4 + 11×4 + 6×2 + 6×4 + 8×2 = 100 bytes, so this fails when the
                // writer did not start at position 0 or the field list changes.
                throw new FormatException("Something goes wrong, Position != 100!");
            }
            // The three header strings follow the header directly, before the strings section.
            FileTools.WriteString(writer, Data.AppName.Value);
            FileTools.WriteString(writer, Data.Provider.Value);
            FileTools.WriteString(writer, Data.MultiString.Value);

            //Write rest parts of the INF file
            WriteStrings(writer);
            // Each Write* checks its start position, so this order must match the order of the
            // section offsets in the header.
            WriteDirs(writer);
            WriteFiles(writer);
            WriteRegHives(writer);
            WriteRegKeys(writer);
            WriteLinks(writer);
        }
    }
}
