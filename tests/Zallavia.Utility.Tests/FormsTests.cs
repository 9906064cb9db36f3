/*
 * Tests the licence-gated utilities: the list view sorter, BaseForm's window menu and stored
 * bounds, and two ungated ones, GradiantPanel's border drawing and file size formatting.
 * Licence.Behind runs the gated checks with the licence in place, while other tests check the
 * refusals without it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Xunit;
using Zallavia.Utility;
using Zallavia.Utility.Windows.Forms;

public class FormsTests
{
    /// <summary>
    /// Every item has "x" in column 0, so the value under test is in column 1.
    /// </summary>
    static ListView List(params string[] cells)
    {
        var list = new ListView();
        foreach (string cell in cells)
            list.Items.Add(new ListViewItem(new[] { "x", cell }));
        return list;
    }

    [Fact]
    public void SorterRefusesWhileUnregisteredAndSortsByTypeBehindTheLicence()
    {
        // Building a sorter without the licence throws, with the message "License!".
        Assert.Equal("License!", Assert.Throws<Exception>(() => new ListViewItemSorter(1, null, typeof(string))).Message);

        Licence.Behind(() =>
        {
            // Sorted as decimals, the empty cell comes first and the numbers follow by value: "",
            // 9, 10, 100.
            var list = List("10", "", "9", "100");
            var asc = new ListViewItemSorter(1, null, typeof(decimal));
            var items = new ListViewItem[4];
            list.Items.CopyTo(items, 0);
            Array.Sort(items, asc);
            Assert.Equal(new[] { "", "9", "10", "100" }, Array.ConvertAll(items, i => i.SubItems[1].Text));
            Assert.Equal(0, asc.Compare(items[0], items[0]));

            // Passing the previous sorter for the same column flips the order to descending.
            var desc = new ListViewItemSorter(1, asc, typeof(decimal));
            Assert.True(desc.Desc);
            Array.Sort(items, desc);
            Assert.Equal(new[] { "100", "10", "9", "" }, Array.ConvertAll(items, i => i.SubItems[1].Text));

            // Passing the descending sorter flips back to ascending, now as text, so "100" sorts
            // before "9".
            Array.Sort(items, new ListViewItemSorter(1, desc, typeof(string)));
            Assert.Equal(new[] { "", "10", "100", "9" }, Array.ConvertAll(items, i => i.SubItems[1].Text));
            // A sorter on a different column starts ascending, whatever the previous one was.
            Assert.False(new ListViewItemSorter(0, desc, typeof(string)).Desc);
        });
    }

    [Fact]
    public void GradiantPanelDrawsExactlyTheSidesOfItsBorderStyle()
    {
        // Each style draws a white panel to a bitmap and checks the middle pixel of each side. The
        // letters L, T, R and B in the style name say which sides must be red, and None gives an
        // empty name.
        foreach (BorderLineStyle style in Enum.GetValues(typeof(BorderLineStyle)))
        {
            var panel = new GradiantPanel { Size = new Size(40, 30), BorderColor = Color.Red, GradiantColor1 = Color.White, GradiantColor2 = Color.White, BorderLineStyle = style };
            using (var bitmap = new Bitmap(40, 30))
            {
                panel.DrawToBitmap(bitmap, new Rectangle(0, 0, 40, 30));
                string name = style == BorderLineStyle.None ? "" : style.ToString();
                Func<int, int, bool> red = (x, y) => bitmap.GetPixel(x, y).ToArgb() == Color.Red.ToArgb();
                Assert.Equal(name.Contains("L"), red(0, 15));
                Assert.Equal(name.Contains("T"), red(20, 0));
                Assert.Equal(name.Contains("R"), red(39, 15));
                Assert.Equal(name.Contains("B"), red(20, 29));
                Assert.Equal(style != BorderLineStyle.None, panel.Border);
            }
        }
    }

    [Fact]
    public void BaseFormRefusesWhileUnregistered()
    {
        var menu = new ToolStripMenuItem("Window");
        var form = new BaseForm();
        // Without the licence, the window menu does not stick, and Close returns false with the
        // form still visible.
        form.WindowMenu = menu;
        Assert.Null(form.WindowMenu);
        form.Show();
        Assert.False(form.Close());
        Assert.True(form.Visible);
        form.Dispose();
    }

    [Fact]
    public void BaseFormKeepsItsPlaceInTheSettingsAndItsWindowMenuEntryBehindTheLicence()
    {
        Licence.Behind(() =>
        {
            var settings = new XmlDocument();
            settings.LoadXml("<Settings/>");
            var menu = new ToolStripMenuItem("Window");

            // Forms with the same Name share stored bounds in the settings. A manual start
            // position lets the stored bounds apply.
            var form = new BaseForm { Name = "JobsForm", StartPosition = FormStartPosition.Manual };
            form.InitSettings(settings);
            form.WindowMenu = menu;
            // The form adds one entry to the window menu. Closing removes it and disposes the
            // form.
            Assert.Equal(1, menu.DropDownItems.Count);
            form.Show();
            form.SetBounds(30, 40, 300, 200);
            Assert.True(form.Close());
            Assert.Equal(0, menu.DropDownItems.Count);
            Assert.True(form.IsDisposed);

            var again = new BaseForm { Name = "JobsForm", StartPosition = FormStartPosition.Manual };
            again.InitSettings(settings);
            Assert.Equal(new Rectangle(30, 40, 300, 200), again.Bounds);
            again.Dispose();
        });
    }

    [Fact]
    public void FileSizesAreWrittenInTheLargestWholeUnit()
    {
        // 1536 is 1.5 × 1024, giving "1.5 KB", and 3 << 30 is exactly 3 GB.
        Assert.Equal("512 Bytes", Misc.FormatFileSize(512));
        Assert.Equal("1.5 KB", Misc.FormatFileSize(1536));
        Assert.Equal("3 GB", Misc.FormatFileSize(3ul << 30));
    }
}
