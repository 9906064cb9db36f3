/*
 * Owner-draws one item of a main menu bar: a gradient box when the item is hot-lit, a different
 * gradient when it is selected, and a flat MainColor fill otherwise, with the caption then centred
 * on top.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using System.Drawing.Imaging;

namespace Zallavia.Utility.Windows.Forms
{
    /// <summary>
    /// This module contains functions for drawing main menu items.
    /// </summary>

    public class MainMenuItemDrawing
    {
        #region Main menu Drawing

        /// Draws the specified menu item of a main menu bar. 
        public static void DrawMenuItem(System.Windows.Forms.DrawItemEventArgs e, System.Windows.Forms.MenuItem mi)
        {
            Rectangle lvSubItemRect;
            // HotLight is tested first, so an item that is both hot-lit and selected gets the
            // hot-lit look.
            if ((e.State & DrawItemState.HotLight) == DrawItemState.HotLight)
            {
                {
                    FillOnLight(e, mi);
                }
            }
            else if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                {
                    FillOpenedBackground(e, mi);
                }
            }
            else
            {
                // One pixel shorter than the bounds, with the fill and the outline in the same
                // colour.
                lvSubItemRect = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height - 1);
                e.Graphics.FillRectangle(new SolidBrush(Globals.MainColor), lvSubItemRect);
                e.Graphics.DrawRectangle(new Pen(Globals.MainColor), lvSubItemRect);
            }
            StringFormat ff = new StringFormat();
            ff.LineAlignment = StringAlignment.Center;
            ff.Alignment = StringAlignment.Center;
            e.Graphics.DrawString(mi.Text, Globals.menuFont, new SolidBrush(Globals.TextColor), e.Bounds, ff);

        }
        /// <summary>
        /// Both gradient fills shrink the bounds by one pixel at the top and the bottom and outline
        /// the result in black.
        /// </summary>
        private static void FillOnLight(DrawItemEventArgs e, System.Windows.Forms.MenuItem mi)
        {
            Rectangle lvSubItemRect = new Rectangle(e.Bounds.X, e.Bounds.Y + 1, e.Bounds.Width, e.Bounds.Height - 2);
            // An angle of 90 runs the gradient from top to bottom: white at the top, CheckBoxColor
            // at the bottom.
            Brush br = new LinearGradientBrush(lvSubItemRect, Color.White, Globals.CheckBoxColor, 90, false);
            e.Graphics.FillRectangle(br, lvSubItemRect);
            e.Graphics.DrawRectangle(new Pen(Color.Black), lvSubItemRect);
        }
        private static void FillOpenedBackground(DrawItemEventArgs e, System.Windows.Forms.MenuItem mi)
        {
            Rectangle lvSubItemRect = new Rectangle(e.Bounds.X, e.Bounds.Y + 1, e.Bounds.Width, e.Bounds.Height - 2);
            // Same shape as FillOnLight, running from MenuBgColor at the top to MenuDarkColor2 at
            // the bottom.
            Brush br = new LinearGradientBrush(lvSubItemRect, Globals.MenuBgColor, Globals.MenuDarkColor2, 90, false);
            e.Graphics.FillRectangle(br, lvSubItemRect);
            e.Graphics.DrawRectangle(new Pen(Color.Black), lvSubItemRect);
        }



        #endregion
    }
}
