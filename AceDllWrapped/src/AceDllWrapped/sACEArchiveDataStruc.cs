/*
 * Sequential, byte-packed layout describing an archive for native interop; field order and types
 * fix the unmanaged offsets, so reordering breaks marshalling.
 */
namespace AceDllWrapped {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct sACEArchiveDataStruc {
        [MarshalAs(UnmanagedType.LPStr)]
        public string ArchiveName;
        public uint VolumeNumber;
        public uint Flags;
        public uint HostCreated;
        public uint TimeCreated;
        public uint VersionCreated;
        public uint VersionExtract;
        private string AV;
        /// <summary>
        /// Marshalled inline as exactly 64 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x40)]
        public byte[] Reserved;
    }
}
