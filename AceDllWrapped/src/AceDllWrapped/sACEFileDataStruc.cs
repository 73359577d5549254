/*
 * Byte-packed description of one archived file: source and destination names as ANSI pointers,
 * uint metadata, 64-bit compressed and uncompressed sizes, and 64 reserved bytes.
 */
namespace AceDllWrapped {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct sACEFileDataStruc {
        public string SourceFileName;
        public string DestinationFileName;
        public uint Flags;
        public uint CRC32;
        public uint Method;
        public uint Dictionary;
        public ulong CompressedSize;
        public ulong Size;
        public uint Time;
        public uint Attributes;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x40)]
        public byte[] Reserved;
    }
}
