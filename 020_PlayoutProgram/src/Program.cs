using System;
using System.Windows.Forms;

namespace Playout
{
    /// <summary>
    /// Starts the Playout program: its window starts the kernel. An APL playlist given as the first argument is
    /// opened once the window is up.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            var main = new Playout.UI.Main();
            if (args.Length > 0)
                main.Shown += delegate { main.Open(args[0]); };
            Application.Run(main);
        }
    }
}
