/*
 * Opens the user manager from the presenter and drives it and its user details dialog with two
 * step sequences. Each step runs on a separate showing of its window. The manager steps open the
 * new-user and edit dialogs, toggle and delete a user, and record the selected row's cells into
 * rows. The details steps answer those dialogs in order: the first tries the existing user name
 * admin and is refused, so the same dialog gets the second step. Afterwards the recorded rows and
 * the captured messages are compared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Witness.Common;
using Witness.WitnessPresenter;
using Xunit;

[Collection("Witness")]
public class UserTests
{
    /// <summary>Runs each step once on the window, one per showing of the timer, never while a step runs.</summary>
    static IDisposable Steps(string name, params Action<Form>[] steps)
    {
        // next and busy are captured by each handler, so every Steps call keeps its own counter.
        // Once all steps have run, later showings are ignored.
        int next = 0;
        bool busy = false;
        return Ui.Answer(name, form =>
        {
            if (busy || next == steps.Length)
                return;
            busy = true;
            steps[next++](form);
            busy = false;
        });
    }

    /// <summary>
    /// Returns a step that fills every field of the details dialog, ticks Radio 1 in the radio list
    /// and presses OK.
    /// </summary>
    static Action<Form> Details(string name, string userName, UserType role)
    {
        return details =>
        {
            Ui.Type(details, "txtName", name);
            Ui.Type(details, "txtFamily", "Ahmadi");
            Ui.Type(details, "txtUsername", userName);
            Ui.Type(details, "txtPassword", "secret");
            Ui.Find<ComboBox>(details, "cmbRole").SelectedValue = role;
            Ui.Find<ListView>(details, "lstRadios").Items.Cast<ListViewItem>().First(i => i.Text == "Radio 1").Checked = true;
            Ui.Find<Button>(details, "btnOK").PerformClick();
        };
    }

    [Fact]
    public void UsersAreAddedEditedDisabledAndDeletedAndADuplicateUserNameIsRefused()
    {
        WitnessPresentorUI presenter = PresenterTests.Open();
        var messages = new List<string>();
        var rows = new List<string[]>();
        // Reads the text of every cell in the selected row of the users list. It fails if no row
        // is selected.
        Func<Form, string[]> row = form => Ui.Find<ListView>(form, "lstUsers").SelectedItems[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
        using (Ui.AnswerMessages(messages))
        using (Steps("UserDetails",
            Details("Sara", "admin", UserType.Operator),
            Details("Sara", "sara", UserType.Operator),
            details => { Ui.Type(details, "txtName", "Sarah"); Ui.Find<Button>(details, "btnOK").PerformClick(); },
            // The default admin, who has no radios of his own, is edited too.
            details => { Ui.Type(details, "txtName", "Root"); Ui.Find<Button>(details, "btnOK").PerformClick(); },
            details => Ui.Find<Button>(details, "btnCancel").PerformClick()))
        using (Steps("UserManager",
            form => Ui.Find<Button>(form, "btnNewUser").PerformClick(),
            form => { rows.Add(row(form)); Ui.Find<Button>(form, "btnEditUser").PerformClick(); },
            form => { rows.Add(row(form)); Ui.Find<Button>(form, "btnEnabled").PerformClick(); },
            form => { rows.Add(row(form)); Ui.Find<Button>(form, "btnDeleteUser").PerformClick(); },
            form => { rows.Add(Ui.Find<ListView>(form, "lstUsers").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray()); Ui.Find<Button>(form, "btnEditUser").PerformClick(); },
            form => { rows.Add(row(form)); form.Close(); }))
            Ui.Field<ToolStripMenuItem>(presenter, "mnuUserManagement").PerformClick();
        presenter.FindForm().Close();

        // rows[0] is taken after the add, rows[1] after the rename, and rows[2] after the toggle.
        // rows[3] lists all user names after the delete, where only admin is left. rows[4] is the
        // admin's row after his edit.
        Assert.Equal(new[] { "sara", "Sara", "Ahmadi", "اپراتور", "فعال" }, rows[0]);
        Assert.Equal("Sarah", rows[1][1]);
        Assert.Equal("غير\u200Cفعال", rows[2][4]);
        Assert.Equal(new[] { "admin" }, rows[3]);
        Assert.Equal("Root", rows[4][1]);
        Assert.Equal(new[] { "نام كاربري وارد شده قبلاً به كاربر ديگري اختصاص داده شده است", "آيا از تغيير وضعيت كاربر انتخاب شده اطمينان داريد؟", "آيا از حذف كاربر انتخاب شده اطمينان داريد؟" }, messages);
    }
}
