/*
 * Declares the ItemDelete handler signature and keeps it hidden from COM.
 */
namespace AxArchiveOCX

{
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IArchiveOCXEvents_ItemDeleteEventHandler(object sender, IArchiveOCXEvents_ItemDeleteEvent e);

}
