/*
 * Sequential layout with byte packing, matching the Win32 blend-function structure used by
 * alpha-blending GDI calls.
 */
using System.Runtime.InteropServices;

namespace Zallavia.Utility.Windows
{
    #region Structures

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct BLENDFUNCTION 
	{
		public byte BlendOp;
		public byte BlendFlags;
		public byte SourceConstantAlpha;
		public byte AlphaFormat;
    }

    #endregion

}
