/*
 * An exception type that other assemblies can catch, but only code in this assembly can create.
 */
using System;

namespace Playout.Kernel
{
    public class SyncKernelException : Exception
    {
        internal SyncKernelException(string message, Exception inner) : base(message, inner) { }
        internal SyncKernelException(string message) : base(message) { }
    }
}
