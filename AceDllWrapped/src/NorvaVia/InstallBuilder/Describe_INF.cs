/*
 * Walks each section of a ProjectData in order and resolves every entry's references. Folder and
 * name id lists become text through the string table, and files are looked up by their folder id.
 * Registry values are looked up by their key id, and shortcuts by their target file and that
 * file's folder. The resolved values are kept only in locals and nothing is returned.
 */
using System;
using System.IO;

namespace NorvaVia.InstallBuilder
{
	internal class Describe_INF:InstallProject
	{
		/// <summary>
		/// Starts from empty project data.
		/// </summary>
		public Describe_INF()
		{
			Data=new ProjectData();
		}
		
		public Describe_INF(ProjectData value)
		{
			Data=value;
		}

        /// <summary>
        /// Debug use function, go though every item and get values from ProjectData Object
        /// </summary>
        public override void DebugClass() {
            //dirs
            for (int index = 0; index < Data.Dirs.Count; index++) {
                // Entries are walked by position; the cross-references below go through ID(...)
                // with the ids the entries store.
                DirEntry item = Data.Dirs.Dir((short)index);
                string dir = Data.Strings.ParseString(item.Value);
            }

            //files
            for (int index = 0; index < Data.Files.Count; index++) {
                FileEntry item = Data.Files.File((short)index);
                // A file's DirID leads to its folder entry, whose Value of string ids ParseString
                // turns into the path text.
                DirEntry dirItem = Data.Dirs.ID(item.DirID);
                string DirName = Data.Strings.ParseString(dirItem.Value);
                string FileName = item.Value;
                //Flags
                bool SelfRegister = item.IsSelfRegister;
                bool Shared = item.IsShared;
            }

            //Registry
            for (int index = 0; index < Data.RegKeys.Count; index++) {
                RegKeyEntry item = Data.RegKeys.RegKey((short)index);
                RegHiveEntry hiveItem = Data.RegHives.ID(item.HiveID);
                // HiveRoot gives its enum member name, or the number when no member matches.
                string HiveRoot = Convert.ToString(hiveItem.HiveRoot);
                string HiveName = Data.Strings.ParseString(hiveItem.Value);
                string KeyName = item.KeyName;
                string KeyValue = item.DebugValue;
                // KeyDataType is a plain int, so it is cast to RegistryDataType to give a name
                // such as REG_DWORD.
                string KeyType = Convert.ToString((RegistryDataType)item.KeyDataType);
            }

            //Links
            for (int index = 0; index < Data.Links.Count; index++) {
                LinkEntry item = Data.Links.Link((short)index);
                // LinkTargetID is looked up as a file id, and the target's path is that file's
                // folder, a backslash and its name.
                FileEntry iconFile = Data.Files.ID(item.LinkTargetID);
                DirEntry iconDir = Data.Dirs.ID(iconFile.DirID);

                string BaseDir = Convert.ToString(item.LinkBaseDir);
                string IconName = Data.Strings.ParseString(item.Value);
                string IconDir = Data.Strings.ParseString(iconDir.Value) + "\\" + iconFile.Value;
                string IconType = Convert.ToString(item.LinkTargetType);
            }
        }
	}
}
