/*
 * Callback type taking one unmanaged pointer and returning an integer result.
 */
namespace AceDllWrapped {
    using System;

    public delegate int dACEStateCallback(IntPtr State);
}
