/*
 * Smallest callback record: the common three-uint header plus one unmanaged GlobalData pointer.
 */
namespace AceDllWrapped {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct sACECallbackGlobalStruc {
        public uint StructureType;
        public uint Code;
        public uint Operation;
        public IntPtr GlobalData;
    }
}
