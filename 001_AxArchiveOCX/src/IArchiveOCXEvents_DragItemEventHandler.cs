/*
 * Declares the DragItem handler signature and keeps it hidden from COM.
 */
namespace AxArchiveOCX

{
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IArchiveOCXEvents_DragItemEventHandler(object sender, IArchiveOCXEvents_DragItemEvent e);

}
