namespace NorvaVia.InstallBuilder
{
    /// <summary>
    /// Base of the setup project formats: the project data they read and write.
    /// </summary>
    internal class InstallProject
    {
        public ProjectData Data;

        /// <summary>
        /// Lays out the setup file as Encoded_INF.Write puts it down: the 100-byte header, AppName,
        /// Provider and MultiString, then the six sections. Sets their offsets, counts and lengths.
        /// </summary>
        /// <returns>Length of the file</returns>
        public int RecalculateOffset() {
            int offset = 100;
            foreach (StringInfo s in new StringInfo[] { Data.AppName, Data.Provider, Data.MultiString }) {
                s.Offset = (short)offset;
                s.ValueLength = FileTools.StringLength(s.Value);
                offset += s.ValueLength;
            }
            offset = Data.Strings.Layout(offset);
            offset = Data.Dirs.Layout(offset);
            offset = Data.Files.Layout(offset);
            offset = Data.RegHives.Layout(offset);
            offset = Data.RegKeys.Layout(offset);
            return Data.Links.Layout(offset);
        }

        /// <summary>
        /// Debug use function, walks the project data.
        /// </summary>
        public virtual void DebugClass() {
        }
    }
}
