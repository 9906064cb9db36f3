// Example: the Zallavia.Utility parts that Radio_ERP's main window does not use, on one window.
using System;
using System.Drawing;
using System.Windows.Forms;
using Zallavia.Utility.Date;
using Zallavia.Utility.Windows.Forms;

static class Program
{
    [STAThread]
    static void Main()
    {
        var form = new Form { Text = "Zallavia.Utility", ClientSize = new Size(420, 260) };

        var file = new Zallavia.Utility.Windows.Forms.MenuItem { Text = "&File", OwnerDraw = true };
        var exit = new Zallavia.Utility.Windows.Forms.MenuItem { Text = "E&xit", OwnerDraw = true };
        file.MenuItems.Add(exit);
        // OwnerDraw items take their size only from MeasureItem, so each item sets its own width
        // and height: the top-level item is narrow and the drop-down item is wider.
        file.MeasureItem += (s, e) => { e.ItemWidth = 40; e.ItemHeight = 20; };
        exit.MeasureItem += (s, e) => { e.ItemWidth = 120; e.ItemHeight = 22; };
        // The top-level item is drawn by MainMenuItemDrawing and the drop-down item by
        // MenuItemDrawing.
        file.DrawItem += (s, e) => MainMenuItemDrawing.DrawMenuItem(e, file);
        exit.DrawItem += (s, e) => MenuItemDrawing.DrawMenuItem(e, exit);
        exit.Click += delegate { form.Close(); };
        // Only File goes into the MainMenu; Exit reaches the menu as File's child.
        form.Menu = new MainMenu(new System.Windows.Forms.MenuItem[] { file });

        var caption = new CaptionPanel { Caption = "Caption panel with a border on every side", Dock = DockStyle.Top, Height = 32, BorderLineStyle = BorderLineStyle.LTRB };
        var dates = new AutoSizePanel { Dock = DockStyle.Top, AutoSize = true, BackColor = Color.WhiteSmoke };
        var multi = new MultiTypeDatePanel { Location = new Point(10, 10), Width = 200, DateType = DateType.Shamsi };
        var input = new ShamsiDateInput { Location = new Point(10, 44), Width = 200 };
        input.Date = DateTime.Today;
        dates.Controls.Add(multi);
        dates.Controls.Add(input);
        var gradient = new GradiantPanel { Dock = DockStyle.Fill, GradiantColor1 = Color.White, GradiantColor2 = Color.SteelBlue, BorderLineStyle = BorderLineStyle.TB };
        // The fill control is added first and the Top-docked ones after it. WinForms docks the
        // last-added control outermost, so caption ends up on top, dates below it, and gradient
        // fills the rest.
        form.Controls.Add(gradient);
        form.Controls.Add(dates);
        form.Controls.Add(caption);
        Application.Run(form);
    }
}
