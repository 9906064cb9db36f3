/*
 * Enumerations for the control's properties; each member is sent as its declaration position,
 * starting at 0.
 */
using System;
using System.Runtime.InteropServices;
namespace PlayOutX
{
	[Guid("DEA6604F-9B2C-4C7A-827C-464B0D742F15")]
	public enum TxActiveFormBorderStyle
	{
		afbNone,
		afbSingle,
		afbSunken,
		afbRaised
	}

	[Guid("4D6F505D-405F-40F1-AC31-3DED3D797494")]
	public enum TxMouseButton
	{
		mbLeft,
		mbRight,
		mbMiddle
	}

	[Guid("269849FE-E386-4C2F-B4A7-2D21755F4093")]
	public enum TxPrintScale
	{
		poNone,
		poProportional,
		poPrintToFit
	}
}
