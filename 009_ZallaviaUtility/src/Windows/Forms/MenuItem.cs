/*
 * Adds an icon image to the standard menu item; MenuItemDrawing reads Icon to draw it and to
 * decide whether a check mark is needed.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Drawing.Imaging;
using Zallavia.Utility.Windows.Forms;


namespace Zallavia.Utility.Windows.Forms
{
    public class MenuItem : System.Windows.Forms.MenuItem
    {
        protected Image m_icon;
        protected Image m_disIcon;
        protected Image m_checkedIcon;
        protected Image m_overIcon;

        #region Properties
        /// <summary>
        /// Visible serialization makes the forms designer write an assigned icon into generated
        /// code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public System.Drawing.Image Icon
        {
            set
            {
                m_icon = value;
            }
            get
            {
                return m_icon;
            }
        }

        #endregion

    }
}
