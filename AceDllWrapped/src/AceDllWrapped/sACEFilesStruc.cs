/*
 * Byte-packed file selection input: directory and list strings as ANSI pointers, two 4-byte BOOL
 * flags, then 60 reserved bytes.
 */
namespace AceDllWrapped {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct sACEFilesStruc {
        public string SourceDir;
        public string FileList;
        public string ExcludeList;
        public bool FullMatch;
        public bool RecurseSubDirs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=60)]
        public byte[] Reserved;
    }
}
