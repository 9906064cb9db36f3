/*
 * Pairs a time span with a ProgramSlice; the constructor stores both unchecked, and both fields
 * stay publicly writable.
 */
using System;

using Zallavia.Utility;
using Microsoft.Module.Forms;

namespace Radio_ERP.VER_3_0
{
    public class DepooItem
    {

        public TimeSpan duration;
        public ProgramSlice ProgramSlice;

        public DepooItem(TimeSpan du, ProgramSlice ps)
        {
            duration = du;
            ProgramSlice = ps;
        }

    }
}
