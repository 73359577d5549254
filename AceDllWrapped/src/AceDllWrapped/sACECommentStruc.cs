/*
 * Byte-packed buffer descriptor: an unmanaged pointer, its size as a uint, and a state value.
 */
namespace AceDllWrapped {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct sACECommentStruc {
        public IntPtr Buf;
        public uint BufSize;
        public uint State;
    }
}
