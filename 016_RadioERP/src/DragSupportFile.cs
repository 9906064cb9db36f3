/*
 * A label that starts a file-copy drag when the mouse moves with a button held, carrying the paths
 * that OnGetFilename returns.
 */
using System.Windows.Forms;
using Radio_ERP;

namespace Radio_ERP
{
    public class DragSupportFile:Label
    {
        private bool IsMouseDown=false;
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            IsMouseDown = true;
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            IsMouseDown = false;
        }
        /// <summary>
        /// Subclasses override this to supply the paths; the base returns an empty array.
        /// </summary>
        protected virtual string [] OnGetFilename()
        {
            return new string[]{};
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (IsMouseDown)
            {
                // DoDragDrop blocks until the drop ends, so the label cannot accept its own drag
                // meanwhile.
                this.AllowDrop = false;
                DoDragDrop(new DataObject(DataFormats.FileDrop,OnGetFilename()), DragDropEffects.Copy);
                this.AllowDrop = true;

            }
            // Cleared after every move, so each press starts at most one drag.
            IsMouseDown = false;
            
        }
    }
}
