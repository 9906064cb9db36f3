/*
 * Turns a MessageBoxIcon into a bitmap of the matching system icon. Each icon is converted once,
 * and later calls get the cached bitmap back. Values with no matching icon, such as None, return
 * null and are never cached.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CustomDialogs
{
    static class IconFactory
    {
        /// <summary>
        /// Shared by every caller, so repeated requests for one icon return the same Bitmap
        /// instance.
        /// </summary>
        static readonly Dictionary<MessageBoxIcon, Bitmap> imageCache = new Dictionary<MessageBoxIcon, Bitmap>(8);

        public static Image GetIconImage(MessageBoxIcon msgIcon)
        {
            Bitmap result;
            // Enum aliases such as Stop and Error have the same underlying value, so they share
            // one entry.
            if (imageCache.TryGetValue(msgIcon, out result))
                return result;

            Icon icon;
            if (msgIcon == MessageBoxIcon.Asterisk)
                icon = SystemIcons.Asterisk;
            else if (msgIcon == MessageBoxIcon.Stop)
                icon = SystemIcons.Error;
            else if (msgIcon == MessageBoxIcon.Exclamation)
                icon = SystemIcons.Exclamation;
            else if (msgIcon == MessageBoxIcon.Hand)
                icon = SystemIcons.Hand;
            else if (msgIcon == MessageBoxIcon.Information)
                icon = SystemIcons.Information;
            else if (msgIcon == MessageBoxIcon.Question)
                icon = SystemIcons.Question;
            else if (msgIcon == MessageBoxIcon.Error)
                icon = SystemIcons.Error;
            else if (msgIcon == MessageBoxIcon.Warning)
                icon = SystemIcons.Warning;
            else
                icon = null;

            if (icon != null)
            {
                result = icon.ToBitmap();
                // Only non-null conversions are stored, so a miss for an unmapped value is
                // recomputed each call.
                imageCache.Add(msgIcon, result);
                return result;
            }
            return null;
        }
    }
}
