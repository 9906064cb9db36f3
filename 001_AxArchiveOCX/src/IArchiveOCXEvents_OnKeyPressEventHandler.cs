/*
 * Declares the OnKeyPress handler signature and keeps it hidden from COM.
 */
namespace AxArchiveOCX

{
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IArchiveOCXEvents_OnKeyPressEventHandler(object sender, IArchiveOCXEvents_OnKeyPressEvent e);

}
