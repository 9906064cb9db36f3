/*
 * Mirrors the Win32 DRAWTEXTPARAMS structure; its uint fields are why it is marked as not
 * CLS-compliant.
 */
using System;

namespace Zallavia.Utility.Windows
{
    [CLSCompliant(false)]
	public struct DRAWTEXTPARAMS
	{
		public uint cbSize;
		public int iTabLength;
		public int iLeftMargin;
		public int iRightMargin;
		public uint uiLengthDrawn;
    };

}
