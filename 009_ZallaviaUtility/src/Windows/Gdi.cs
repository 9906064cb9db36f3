using System;
using System.Runtime.InteropServices;
using Zallavia.Utility.Windows.Common;

namespace Zallavia.Utility.Windows
{
    /// <summary>
    /// gdi32 functions.
    /// </summary>
    public static class Gdi
    {
        [DllImport("gdi32.dll")]
        public static extern int GetClipBox(IntPtr hdc, out RECT lprc);
    }

    /// <summary>
    /// The kinds of region GDI reports.
    /// </summary>
    public enum RegionValue
    {
        ERROR = 0,
        NULLREGION = 1,
        SIMPLEREGION = 2,
        COMPLEXREGION = 3
    }
}
