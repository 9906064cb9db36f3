/*
 * Declares the CopyPaste handler signature and keeps it hidden from COM.
 */
namespace AxArchiveOCX

{
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IArchiveOCXEvents_CopyPasteEventHandler(object sender, IArchiveOCXEvents_CopyPasteEvent e);

}
