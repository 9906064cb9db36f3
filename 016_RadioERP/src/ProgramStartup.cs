/*
 * Starts the desktop client: enables visual styles, registers a program-id callback with
 * DataModule, then runs the login form's message loop, showing any escaping exception in an error
 * box.
 */
using System;
using System.Windows.Forms;
using Microsoft.Module.Forms;

namespace Radio_ERP
{
    public class ProgramStartup
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            try
            {
                StartApplication();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, f.t("QQBwAHAAbABpAGMAYQB0AGkAbwBuAA=="), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private static string CheckProgramId(string str)
        {
            // Any non-empty input yields f.t of an empty string; only empty input yields the fixed
            // encoded value.
            if (!(str == "")) return f.t("");
            return f.t("TQBAACoAQABoAFUASgBIAEAAJgA4ACIGOQZABiIGXAAjACYAKgAjACYAKgBoAFUASgBIACMAKgBAAFUAKgAjAGsAagBAAEAAKAAwAEAGIwYnBkcGOQZqAGgAKgBAAA==");
        }
    
public static void StartApplication()
    {
        // Registered before Application.Run, because Run blocks until the login form closes.
        DataModule.DoRegister(new DataModule.CheckProgramIdHandler(CheckProgramId));
        Application.Run(new UserLoginForm());
    }
}
}
