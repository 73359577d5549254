/*
 * Byte-packed copy record: two ANSI string pointers, 64-bit copied and total byte counts, then 64
 * reserved bytes.
 */
namespace AceDllWrapped {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct sACECopyInfoStruc {
        public string SourceFileName;
        public string DestinationFileName;
        public ulong CopiedBytes;
        public ulong FileSize;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x40)]
        public byte[] Reserved;
    }
}
