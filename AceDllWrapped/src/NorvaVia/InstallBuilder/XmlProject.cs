/*
 * Converts an install project's data to and from a WAP provisioning XML document. Write emits a
 * wap-provisioningdoc root holding three characteristics in order: Install with setup parameters,
 * FileOperation with directories, their files and shortcuts, and Registry with hives and their
 * values. The WriteParam and WriteElement helpers build the parm and characteristic elements for
 * these. Read accepts the same root and passes the Install and FileOperation characteristics to
 * reader methods that fill Data. Registry characteristics are passed over when reading. The
 * readers walk nested elements with ReadSubtree, and every method reads or fills the Data object
 * that a constructor sets.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace NorvaVia.InstallBuilder
{
    /// <summary>
    /// Every read and write method works on the inherited Data object, so Data must be set before
    /// use; both constructors set it.
    /// </summary>
    class XmlProject : InstallProject
    {
        public XmlProject()
        {
            Data = new ProjectData(); 
        }
        public XmlProject(ProjectData value)
        {
            Data = value; 
        }
        /// <summary>
        /// Emits an empty parm element with only a name. It is used for flag parameters such as
        /// WarnIfSkip, where the element's presence alone carries the meaning.
        /// </summary>
        public void WriteParam(XmlWriter writer, string ParamName)
        {
            writer.WriteStartElement("parm");
            writer.WriteAttributeString("name", ParamName);
            writer.WriteEndElement();
        }

        /// <summary>
        /// The overloads add attributes in a fixed order: name, value, then one or two attributes
        /// named by the caller, such as datatype or translation. Each overload closes its element.
        /// </summary>
        public void WriteParam(XmlWriter writer, string ParamName, string ParamValue)
        {
            writer.WriteStartElement("parm");
            writer.WriteAttributeString("name", ParamName);         
            writer.WriteAttributeString("value", ParamValue);

            writer.WriteEndElement();
        }
        public void WriteParam(XmlWriter writer, string ParamName, string ParamValue, string SecondParamKey, string SecondParamValue)
        {
            writer.WriteStartElement("parm");
            writer.WriteAttributeString("name", ParamName);
            writer.WriteAttributeString("value", ParamValue);
            writer.WriteAttributeString(SecondParamKey, SecondParamValue);

            writer.WriteEndElement();
        }
        public void WriteParam(XmlWriter writer, string ParamName, string ParamValue, string SecondParamKey, string SecondParamValue, string ThirdParamKey, string ThirdParamValue)
        {
            writer.WriteStartElement("parm");
            writer.WriteAttributeString("name", ParamName);
            writer.WriteAttributeString("value", ParamValue);
            writer.WriteAttributeString(SecondParamKey, SecondParamValue);
            writer.WriteAttributeString(ThirdParamKey, ThirdParamValue);
            writer.WriteEndElement();
        }
        
        /// <summary>
        /// Pairs ParamNames[i] with ParamValues[i], so ParamValues must be at least as long as
        /// ParamNames. With EndElement false the element stays open for nested content and the
        /// caller must close it; the callers pass true only for the empty MakeDir marker.
        /// </summary>
        public void WriteElement(XmlWriter writer, string ElementName, string[] ParamNames, string[] ParamValues, bool EndElement)
        {
            writer.WriteStartElement(ElementName); 
            for (int i = 0; i < ParamNames.Length; i++)
            {
                writer.WriteAttributeString(ParamNames[i], ParamValues[i]); 
            }

            if (EndElement)
            {
                writer.WriteEndElement();
            }
        }
        public void WriteSetupSection(XmlWriter writer)
        {
            writer.WriteStartElement("characteristic");
            writer.WriteAttributeString("type", "Install");
            WriteParam(writer, "InstallPhase", "Install");
            // Versions are written as major.minor. For example, MinMajorVersion 4 and
            // MinMinorVersion 20 give "4.20", the form SplitOSVersion expects when reading.
            WriteParam(writer, "OSVersionMin", Data.MinMajorVersion.ToString() + "." + Data.MinMinorVersion.ToString());
            WriteParam(writer, "OSVersionMax", Data.MaxMajorVersion.ToString() + "." + Data.MaxMinorVersion.ToString());
            WriteParam(writer, "BuildNumberMin", Data.MinBuild.ToString());
            WriteParam(writer, "BuildNumberMax", Data.MaxBuild.ToString());
            // Provider and application name are joined with a space. ReadSetupSection stores this
            // whole value in AppName and leaves Provider untouched.
            WriteParam(writer, "AppName", Data.Provider.Value + " " + Data.AppName.Value); 
            
            // The translation=install attribute marks the value for install-folder translation; it
            // is the same attribute the readers look for.
            WriteParam(writer, "InstallDir", Data.InstallDir, "translation", "install");
            WriteParam(writer, "NumDirs", Data.Dirs.Count.ToString());
            WriteParam(writer, "NumFiles", Data.Files.Count.ToString());
            // NumRegKeys counts hives, while NumRegVals counts the individual values in RegKeys.
            WriteParam(writer, "NumRegKeys", Data.RegHives.Count.ToString());
            WriteParam(writer, "NumRegVals", Data.RegKeys.Count.ToString());
            WriteParam(writer, "NumShortcuts", Data.Links.Count.ToString());
            writer.WriteEndElement();
        }
        /// <summary>
        /// The version must contain exactly one dot. "4.20" gives major 4 and minor 20, while "4"
        /// or "4.20.1" throws FormatException; a non-numeric part also makes Convert.ToInt32 throw.
        /// </summary>
        private void SplitOSVersion(string version, out int major, out int minor)
        {
            string[] OS  = version.Split('.');
            if (OS.Length != 2)
            {
                throw new FormatException("OSVersionString Format Error!");
            }
            major = Convert.ToInt32(OS[0]);
            minor = Convert.ToInt32(OS[1]); 
        }
        public void ReadSetupSection(XmlReader reader)
        {
                // Reading through the subtree reader advances the same underlying reader, so the
                // checks below read node data from reader and still see the current node. The loop
                // ends at the close of the Install characteristic.
                XmlReader r = reader.ReadSubtree();
                // Cleared first, so a section without InstallDir leaves it empty. An empty
                // InstallDir turns off %InstallDir% substitution when the project is written
                // again.
                Data.InstallDir = ""; 
                while (r.Read())
                {
                    if ((reader.NodeType == XmlNodeType.Element) && (reader.Name == "parm"))
                    {
                        string name = reader.GetAttribute("name");
                        string value = reader.GetAttribute("value");
                        // Only these names are kept; InstallPhase, the Num counts and any other
                        // parm are ignored, since the writer fixes or recomputes them. A missing
                        // value attribute reaches Convert.ToInt32 as null, which gives 0.
                        switch (name)
                        {
                            case "OSVersionMin":
                                {
                                    SplitOSVersion(value, out Data.MinMajorVersion, out Data.MinMinorVersion); 
                                    break;
                                }
                            case "OSVersionMax":
                                {
                                    SplitOSVersion(value, out Data.MaxMajorVersion, out Data.MaxMinorVersion); 
                                    break;
                                }
                            case "BuildNumberMin":
                                {
                                    Data.MinBuild = Convert.ToInt32(value); 
                                    break;
                                }
                            case "BuildNumberMax":
                                {
                                    Data.MaxBuild = Convert.ToInt32(value); 
                                    break;
                                }
                            case "AppName":
                                {
                                    Data.AppName.Value = value; 
                                    break;
                                }
                            case "InstallDir":
                                {
                                    Data.InstallDir = value;
                                    break;
                                }
                        }
                    }
                }
        }
        /// <summary>
        /// For each directory, writes an open element named by the directory path that holds an
        /// empty MakeDir marker and, for each file in that directory, a file element wrapping an
        /// Extract element with a Source parm and flag parms. Shortcuts follow under a %CE11%
        /// element. Every element opened with EndElement false is closed by an explicit
        /// WriteEndElement below, so opens and closes must stay paired when editing.
        /// </summary>
        public void WriteFilesIconsSection(XmlWriter writer)
        {
            writer.WriteStartElement("characteristic");
            writer.WriteAttributeString("type", "FileOperation");

            for (int idir = 0; idir < Data.Dirs.Count; idir++)
            {
                DirEntry dir = Data.Dirs.Dir((short)idir);
                // Every occurrence of the install folder's text becomes the %InstallDir% token,
                // e.g. with InstallDir "\Program Files\App" the folder "\Program Files\App\Data"
                // becomes "%InstallDir%\Data". An empty InstallDir leaves the folder as it is.
                string DirName = Data.Strings.ParseString(dir.Value);
                if (Data.InstallDir != "") DirName = DirName.Replace(Data.InstallDir, "%InstallDir%");
                WriteElement(writer, "characteristic", new string[] { "type", "translation" }, new string[] { DirName, "install" }, false);
                WriteElement(writer, "characteristic", new string[] { "type" }, new string[] { "MakeDir" }, true); 
                // All files are scanned for every directory and matched on DirID. A file whose
                // DirID matches no directory is not written.
                for (int ifile = 0; ifile < Data.Files.Count; ifile++)
                {
                    FileEntry file = Data.Files.File((short)ifile);
                    if (file.DirID == dir.DirID)
                    {
                        WriteElement(writer, "characteristic", new string[] { "type", "translation" }, new string[] { file.Value, "install" }, false);
                        WriteElement(writer, "characteristic", new string[] { "type" }, new string[] { "Extract" }, false);
                        WriteParam(writer, "Source", Tools.GetDosFilename(file.Value, file.FileNumber));
                        // These empty parms encode the file's flags by their presence;
                        // ReadFileIconEntry turns each one back into a flag value.
                        if (file.Type == FileEntry.FileEntryType.Normal)
                        {
                            WriteParam(writer, "WarnIfSkip");
                        }

                        if (file.IsShared)
                        {
                            WriteParam(writer, "Shared");
                        }
                        if (file.IsSelfRegister)
                        {
                            WriteParam(writer, "SelfRegister");
                        }

                        // Closes the Extract element, then the file element on the next line.
                        writer.WriteEndElement();

                        writer.WriteEndElement();
                    }
                    
                }
                // Closes the directory element that was opened without an end above.
                writer.WriteEndElement();
            }

            // Written only when links exist, so a project without links has no %CE11% element.
            if (Data.Links.Count > 0)
            {
                WriteElement(writer, "characteristic", new string[] { "type", "translation" }, new string[] { "%CE11%", "install" }, false);
                WriteElement(writer, "characteristic", new string[] { "type" }, new string[] { "MakeDir" }, true); 
                for (int ilink = 0; ilink < Data.Links.Count; ilink++)
                {
                    LinkEntry link = Data.Links.Link((short)ilink);
                    FileEntry linktarget = Data.Files.ID(link.LinkTargetID);
                    DirEntry linktargetdir = Data.Dirs.ID(linktarget.DirID);
                    WriteElement(writer, "characteristic", new string[] { "type", "translation" }, new string[] { Data.Strings.ParseString(link.Value), "install" }, false);
                    WriteElement(writer, "characteristic", new string[] { "type" }, new string[] { "Shortcut" }, false );              
                    // Source is the target file's directory, a backslash and the file name. For
                    // example, directory "%InstallDir%\Bin" and file "app.exe" give
                    // "%InstallDir%\Bin\app.exe", with the directory tokenised the same way as in
                    // the directory loop.
                    string source = string.Format("{0}\\{1}",
                        Data.InstallDir == "" ? Data.Strings.ParseString(linktargetdir.Value) :
                        Data.Strings.ParseString(linktargetdir.Value).Replace(Data.InstallDir, "%InstallDir%"), linktarget.Value);
                    WriteParam(writer, "Source", source, "translation", "install");

                    // Closes the Shortcut element, then the link element.
                    writer.WriteEndElement();
                    writer.WriteEndElement();

                }

                // Closes the %CE11% element; the final WriteEndElement below closes FileOperation.
                writer.WriteEndElement();         
            }
            

            writer.WriteEndElement();
        }
        /// <summary>
        /// Consumes the whole subtree of the current element. Returns every parm name/value pair in
        /// document order, and in type the last type attribute seen inside the subtree. For a file
        /// element this is the type of its inner Extract or Shortcut element, since parms carry no
        /// type; a missing value attribute gives null in values.
        /// </summary>
        void ReadParam(XmlReader reader, out string type, out string[] names, out string[] values)
        {
            List<string> tnames = new List<string>(); 
            List<string> tvalues = new List<string>();
            XmlReader r = reader.ReadSubtree(); 
            type = "";
            while (r.Read())
            {
                // Only elements have attributes, so end tags and text leave type unchanged.
                if (reader.GetAttribute("type") != null)
                {
                    type = reader.GetAttribute("type");
                }
                if ((reader.NodeType == XmlNodeType.Element) && (reader.Name == "parm"))
                {
                    tnames.Add(reader.GetAttribute("name"));
                    tvalues.Add(reader.GetAttribute("value"));
                }
            }
            names = tnames.ToArray();
            values = tvalues.ToArray();
        }
        /// <summary>
        /// Handles one directory element. The first Read lands on the directory element itself and
        /// skips it; after that, each inner element with translation=install is a file or shortcut
        /// whose type attribute holds its name. Elements without that attribute, such as MakeDir,
        /// are passed over, and the parms inside a file element are consumed by ReadParam before
        /// this loop reaches them.
        /// </summary>
        void ReadFileIconEntry(XmlReader reader, string dir)
        {
            XmlReader r = reader.ReadSubtree();
            r.Read();                    
            while (r.Read())
            {                    
                if ((reader.NodeType == XmlNodeType.Element) && 
                    (reader.GetAttribute("translation") == "install"))
                {
                    string[] names, values;
                    
                    string type = reader.GetAttribute("type");
                    string filename = ""; 
                    string paramType;
                    // Each flag parm found adds its value to flag, and AddFile receives the total.
                    uint flag = 0;
                    {
                        ReadParam(reader, out paramType, out names, out values);
                        for (int iparm = 0; iparm < names.Length; iparm++)
                        {
                            string val, name; 
                            val = values[iparm];
                            name = names[iparm];
                            switch (name)
                            {
                                case "Source":
                                    {
                                        filename = val;                   
                                        break;
                                    }
                                case "WarnIfSkip":
                                    {
                                        flag += (uint)FileEntry.FileEntryType.NoSkip;   
                                        break;
                                    }
                                case "Shared":
                                    {
                                        flag += FileEntry.Shared;   
                                        break;
                                    }
                                case "SelfRegister":
                                    {
                                        flag += FileEntry.SelfRegister;   
                                        break;
                                    }
                            }
                        }

                        // paramType comes from the inner Extract or Shortcut element, while type
                        // still holds the outer element's name.
                        switch (paramType)
                        {
                            case "Extract":
                                {                                              
                                    // An Extract entry without a Source parm is skipped.
                                    if (filename != "")
                                    {
                                        // dir is the directory element's type attribute as
                                        // written, so it may still contain the %InstallDir% token.
                                        Data.Files.AddFile(dir, ref type, filename, flag); 
                                    }
                                    break;            
                                }
                            case "Shortcut":
                                {
                                    // The target file is looked up by the Source value, which for
                                    // shortcuts is the full directory-plus-name path. The writer
                                    // puts shortcuts after all directories, so their target files
                                    // were added earlier in the same read.
                                    short targetFileID = Data.Files.File(filename).FileID; 
                                    PPC30 dest;
                                    // The link element's type attribute is decoded into the link
                                    // path and the destination that AddLink receives.
                                    string linkPath = DirEntry.DecodeDirectory(type, "!@#$", out dest);

                                    Data.Links.AddLink(dest, LinkType.file, targetFileID, linkPath); 

                                    break;
                                }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Takes the directory name from the current element's type attribute and passes the
        /// subtree reader on. ReadFileIconEntry consumes the whole directory element, so no further
        /// nodes of it are left for this loop.
        /// </summary>
        void ReadFileIconSection(XmlReader reader)
        {
            string dir = reader.GetAttribute("type");
            XmlReader r = reader.ReadSubtree();
            while (r.Read())
            {
                this.ReadFileIconEntry(r, dir);
            }
            
        }
        /// <summary>
        /// At this level, each element marked translation=install is a directory or the %CE11%
        /// shortcut folder. Each call consumes that element's subtree, so file elements nested
        /// inside are not met here.
        /// </summary>
        public void ReadFilesIconsSection(XmlReader reader)
        {
            XmlReader r = reader.ReadSubtree();
            while (r.Read())
            {
                if ((reader.NodeType == XmlNodeType.Element) && (reader.GetAttribute("translation") == "install"))
                {
                    this.ReadFileIconSection(r);
                }
  
            }

        }
        /// <summary>
        /// Writes one characteristic per hive, named by the hive root, a backslash and the parsed
        /// key path. Inside it goes one parm per value whose HiveID matches; a value of any type
        /// not listed in the switch produces no parm.
        /// </summary>
        public void WriteRegistrySection(XmlWriter writer)
        {
            writer.WriteStartElement("characteristic");
            writer.WriteAttributeString("type", "Registry");
            for (int i = 0; i < Data.RegHives.Count; i++)
            {
                RegHiveEntry hive = Data.RegHives.RegHive((short) i);
                string hivename = Convert.ToString(hive.HiveRoot) + "\\" + Data.Strings.ParseString(hive.Value);


                WriteElement(writer, "characteristic", new string[] { "type" }, new string[] { hivename }, false);                

                for (int iregkey = 0; iregkey < Data.RegKeys.Count; iregkey++)
                {                    
                    RegKeyEntry regkey = Data.RegKeys.RegKey((short) iregkey);
                    if (regkey.HiveID != hive.HiveID) continue;
                    switch ((RegistryDataType)regkey.KeyDataType)
                    {
                        case RegistryDataType.REG_SZ:
                            {
                                // A string equal to %InstallDir%, in any letter case, gets
                                // translation=install so the install folder is substituted. Other
                                // strings are written as they are.
                                if (regkey.Value_String.ToLower() == "%installdir%")
                                {
                                    WriteParam(writer, regkey.KeyName, regkey.Value_String,
                                        "datatype", "string", "translation", "install");
                                }
                                else
                                {
                                    WriteParam(writer, regkey.KeyName,  regkey.Value_String, 
                                        "datatype", "string");

                                }
                                break; 
                            }
                        case RegistryDataType.REG_MULTI_SZ:
                            {
                    
                                WriteParam(writer, regkey.KeyName, FileTools.MultiString2String(regkey.Value_Multi_String),
                                    "datatype", "multiplestring");
                                break;
                            }
                        case RegistryDataType.REG_BINARY:
                                {
                                    // Binary data is carried as Base64 text.
                                    string b64 = Convert.ToBase64String(regkey.Value_Binary);
                                    WriteParam(writer, regkey.KeyName,b64,
                                        "datatype", "binary");
                                    break;
                                }
                        case RegistryDataType.REG_DWORD:
                            {
                                // DWORD values are written as decimal text.
                                WriteParam(writer, regkey.KeyName, Convert.ToString(
                                   regkey.Value_DWORD), "datatype", "integer");
                                break;
                            }
                    }                

                }

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }
        /// <summary>
        /// The sections go inside the provisioning root in the order Install, FileOperation,
        /// Registry. The caller owns the writer, including any document start and flushing.
        /// </summary>
        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement("wap-provisioningdoc"); //WAP provisioning header tag
            WriteSetupSection(writer);
            WriteFilesIconsSection(writer);
            WriteRegistrySection(writer);
            writer.WriteEndElement();
        }
        public void Read(XmlTextReader reader)
        {
            // The first node read must be the wap-provisioningdoc element, so input that begins
            // with an XML declaration or a comment throws FormatException.
            reader.Read();
            if (reader.Name != "wap-provisioningdoc")
            {
                throw new FormatException("Unrecognized tag in xml");
            }
            while (reader.Read())
            {
                // End tags also carry this name but return a null type, so they match no case.
                // Registry characteristics and the hive elements inside them match no case either,
                // so registry data is not loaded.
                if (reader.Name == "characteristic")
                {
                    switch (reader.GetAttribute("type"))
                    {
                        case "Install":
                            {

                                this.ReadSetupSection(reader);
                                break;
                            }
                        case "FileOperation":
                            {
                                this.ReadFilesIconsSection(reader);
                                break;
                            }
                    }              
                }          
                
            }
        }

    }
}
