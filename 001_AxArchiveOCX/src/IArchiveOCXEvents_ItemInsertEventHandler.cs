/*
 * Declares the ItemInsert handler signature and keeps it hidden from COM.
 */
namespace AxArchiveOCX

{
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IArchiveOCXEvents_ItemInsertEventHandler(object sender, IArchiveOCXEvents_ItemInsertEvent e);

}
