/*
 * Checks that once the licence check is registered the way ProgramStartup does it, a login is
 * refused. The login window stays open with a message after OK, and Cancel disposes it. The check
 * delegate is built by reflection from the private static CheckProgramId.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Module.Forms;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoginIsRefusedAtTheLicence()
    {
        // As ProgramStartup.StartApplication does before it shows the login window.
        MethodInfo check = typeof(Radio_ERP.ProgramStartup).GetMethod("CheckProgramId", BindingFlags.NonPublic | BindingFlags.Static);
        // The private method is wrapped in DataModule's handler type and registered; afterwards
        // Register reports the program as unregistered.
        DataModule.DoRegister((DataModule.CheckProgramIdHandler)Delegate.CreateDelegate(typeof(DataModule.CheckProgramIdHandler), check));
        Assert.False(Zallavia.Data.Register.Registered);

        using (var form = new UserLoginForm())
        {
            form.Show();
            form.Controls["txtUserName"].Text = "admin";
            form.Controls["txtPassword"].Text = "admin";
            ((Button)form.Controls["btnOK"]).PerformClick();
            // OK does not close the window with an OK result; the refusal appears in its message
            // label.
            Assert.NotEqual(DialogResult.OK, form.DialogResult);
            Assert.True(form.Visible);
            Assert.NotEqual("", form.Controls["lblMessage"].Text);

            // Cancel (which Escape presses) closes the window, and so ends the program.
            ((Button)form.Controls["btnCancel"]).PerformClick();
            // Cancel disposes the form rather than just hiding it.
            Assert.True(form.IsDisposed);
        }
    }
}
