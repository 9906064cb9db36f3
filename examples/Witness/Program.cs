// Example: the Radio_ERP main window's witness button, which the licence keeps out of reach in the program itself.
using System;

static class Program
{
    [STAThread]
    static void Main()
    {
        Microsoft.Module.Forms.Witness.ShowWitness();
    }
}
