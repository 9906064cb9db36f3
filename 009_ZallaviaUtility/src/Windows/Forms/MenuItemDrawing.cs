/*
 * Owner-draws one item of a dropdown menu. DrawMenuItem paints in a fixed order: the background (a
 * selection box, or the menu colour plus a gradient strip on the left), then a check box if the
 * item is checked, then the caption or separator with its shortcut, and finally the icon, so an
 * icon covers the check box.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using System.Drawing.Imaging;

namespace Zallavia.Utility.Windows.Forms
{
    /// <summary>
    /// This module contains functions for drawing menu items.
    /// </summary>

    public class MenuItemDrawing
    {
        #region Menu Item
        /// Draws the specified menu item. 
        /// Comments: The DrawItemEventArgs object and Menu item must be passed. 
        public static void DrawMenuItem(System.Windows.Forms.DrawItemEventArgs e, System.Windows.Forms.MenuItem mi)
        {
            // A selected item skips the plain background and the left strip; if it is also
            // disabled, BorderOnSelected fills nothing either.
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                BorderOnSelected(e, mi);
            else
            {
                e.Graphics.FillRectangle(new SolidBrush(Globals.MenuBgColor), e.Bounds);
                DrawLeftAra(e, mi);
            }
            if ((e.State & DrawItemState.Checked) == DrawItemState.Checked)
                DrawCheck(e, mi);
            DrawTexts(e, mi);
            DrawIcons(e, mi);

        }

        private static void DrawTexts(DrawItemEventArgs e, System.Windows.Forms.MenuItem mi)
        {
            Brush cl = new SolidBrush(Globals.TextColor);
            // A caption of exactly "-" is drawn as a separator line across the text area, with no
            // text or shortcut.
            if (mi.Text == "-")
            {
                e.Graphics.DrawLine(new Pen(Globals.MenuLightColor), e.Bounds.X + Globals.PIC_AREA_SIZE + 3, e.Bounds.Y + 2, e.Bounds.Width, e.Bounds.Y + 2);
                return;
            }
            StringFormat ff = new StringFormat();
            ff.LineAlignment = StringAlignment.Center;
            // The text rectangle starts PIC_AREA_SIZE + 2 pixels from the left, leaving the icon
            // strip clear.
            RectangleF rectf = new Rectangle(Globals.PIC_AREA_SIZE + 2, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
            // Every ampersand is removed, so "Save &As" prints as "Save As".
            string t = mi.Text.Replace("&", "");
            if (mi.Enabled)
                cl = new SolidBrush(Globals.TextColor);
            else
                cl = new SolidBrush(Globals.TextDisabledColor);
            e.Graphics.DrawString(t, Globals.menuFont, cl, rectf, ff);
            DrawAccess(e, mi);

        }

        private static void DrawAccess(DrawItemEventArgs e, System.Windows.Forms.MenuItem mi)
        {
            // Shortcut.None is zero, so items without a shortcut skip this; the label is the enum
            // name, such as CtrlS.
            if ((int)mi.Shortcut != 0 && mi.ShowShortcut)
            {
                SizeF sz = e.Graphics.MeasureString(mi.Shortcut.ToString(), Globals.menuFont);
                // The box ends PIC_AREA_SIZE - 5 pixels short of Bounds.Width, and right-to-left
                // layout pushes the text against that end.
                Rectangle rectAcc = new Rectangle(e.Bounds.Width - Convert.ToInt32(sz.Width) - Globals.PIC_AREA_SIZE, e.Bounds.Y, Convert.ToInt32(sz.Width) + 5, e.Bounds.Height);
                StringFormat ssss = new StringFormat();
                ssss.FormatFlags = StringFormatFlags.DirectionRightToLeft;
                ssss.LineAlignment = StringAlignment.Center;
                if (mi.Enabled)
                    e.Graphics.DrawString(mi.Shortcut.ToString(), Globals.menuFont, new SolidBrush(Globals.TextColor), rectAcc, ssss);
                else
                    e.Graphics.DrawString(mi.Shortcut.ToString(), Globals.menuFont, new SolidBrush(Globals.TextDisabledColor), rectAcc, ssss);
            }
        }
        private static void DrawLeftAra(DrawItemEventArgs e, System.Windows.Forms.MenuItem mi)
        {
            Rectangle lvSubItemRect = new Rectangle(e.Bounds.X - 1, e.Bounds.Y, Globals.PIC_AREA_SIZE, e.Bounds.Height);
            // An angle of 180 reverses the default left-to-right direction, so MenuDarkColor2
            // starts at the strip's right side.
            Brush br = new LinearGradientBrush(lvSubItemRect, Globals.MenuDarkColor2, Globals.MenuLightColor2, 180, false);
            e.Graphics.FillRectangle(br, lvSubItemRect);
        }
        private static void DrawIcons(DrawItemEventArgs e, System.Windows.Forms.MenuItem mi)
        {
            // Only this library's MenuItem subclass carries an icon; any other item draws none.
            Image img = mi is MenuItem ? ((mi as MenuItem)).Icon : null;
            if (img != null)
            {
                // Icons are limited to 16 by 16 and centred vertically: a 12 by 20 image becomes
                // 12 by 16, and in a 22-pixel row it starts 3 pixels down.
                int w = img.Width > 16 ? 16 : img.Width;
                int h = img.Height > 16 ? 16 : img.Height;
                int x = e.Bounds.X + 2;
                int y = e.Bounds.Y + (e.Bounds.Height - h) / 2;
                Rectangle rt = new Rectangle(x, y, w, h);
                if (mi.Enabled)
                    e.Graphics.DrawImage(img, x, y, w, h);
                else
                {
                    // The matrix keeps red, green and blue unchanged and scales alpha by 1.3,
                    // clamped at full opacity; the source rectangle takes the top-left w by h
                    // pixels of the image rather than scaling the whole image.
                    ColorMatrix matrx = new ColorMatrix();
                    matrx.Matrix00 = 1f;
                    matrx.Matrix11 = 1f;
                    matrx.Matrix22 = 1f;
                    matrx.Matrix33 = 1.3f;
                    matrx.Matrix44 = 1f;
                    ImageAttributes att = new ImageAttributes();
                    att.SetColorMatrix(matrx);
                    e.Graphics.DrawImage(img, rt, 0, 0, w, h, GraphicsUnit.Pixel, att);
                }
            }

        }

        private static void BorderOnSelected(DrawItemEventArgs e, System.Windows.Forms.MenuItem mi)
        {
            if (mi.Enabled)
            {
                e.Graphics.FillRectangle(new SolidBrush(Globals.SelectionColor), e.Bounds);
                e.Graphics.DrawRectangle(new Pen(Globals.MenuDarkColor), e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1);
            }

        }

        private static void DrawCheck(DrawItemEventArgs e, System.Windows.Forms.MenuItem mi)
        {
            int pw = Globals.PIC_AREA_SIZE - 5;
            // Antialiasing set here stays on e.Graphics for the text and icon drawn afterwards.
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // The box is PIC_AREA_SIZE - 5 pixels square, one pixel in from the left and centred
            // vertically.
            Rectangle Rect = new Rectangle(e.Bounds.X + 1, e.Bounds.Y + (e.Bounds.Height - pw) / 2, pw, pw);
            Pen checkPen = new Pen(Color.Black, 1.7f);


            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                e.Graphics.FillRectangle(new SolidBrush(Globals.DarkCheckBoxColor), Rect);
            }
            else
            {
                e.Graphics.FillRectangle(new SolidBrush(Globals.CheckBoxColor), Rect);
            }
            e.Graphics.DrawRectangle(new Pen(Globals.MenuDarkColor), Rect);
            Image img = mi is MenuItem ? ((mi as MenuItem)).Icon : null;
            // When the item has an icon, no tick is drawn and the icon painted later sits on this
            // box; the tick's fixed offsets from the bounds do not follow PIC_AREA_SIZE.
            if (img== null)
            {
                e.Graphics.DrawLine(checkPen, e.Bounds.X + 7, e.Bounds.Y + 10, e.Bounds.X + 10, e.Bounds.Y + 14);
                e.Graphics.DrawLine(checkPen, e.Bounds.X + 10, e.Bounds.Y + 14, e.Bounds.X + 15, e.Bounds.Y + 9);
            }
        }


        #endregion
    }
}
