/*
 * Declares the GetFileName handler signature and keeps it hidden from COM.
 */
namespace AxArchiveOCX

{
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IArchiveOCXEvents_GetFileNameEventHandler(object sender, IArchiveOCXEvents_GetFileNameEvent e);

}
