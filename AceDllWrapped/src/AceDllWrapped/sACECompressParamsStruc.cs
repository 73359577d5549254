/*
 * Byte-packed compression settings; V20Compression is embedded inline, not by pointer, and the
 * Reserved array occupies 64 bytes.
 */
namespace AceDllWrapped {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct sACECompressParamsStruc {
        public uint Level;
        public uint Dictionary;
        public sACEV20CompressionStruc V20Compression;
        public bool TestAfter;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x40)]
        public byte[] Reserved;
    }
}
