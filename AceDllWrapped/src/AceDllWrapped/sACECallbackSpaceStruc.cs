/*
 * Byte-packed callback record: common header, two uint fields, a directory string marshalled as an
 * ANSI pointer, then a 64-bit size.
 */
namespace AceDllWrapped {
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct sACECallbackSpaceStruc {
        public uint StructureType;
        public uint Code;
        public uint Operation;
        public uint GlobalData;
        public uint ArchiveData;
        public string Directory;
        public ulong ArchiveSize;
    }
}
