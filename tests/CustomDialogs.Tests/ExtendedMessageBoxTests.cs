/*
 * Drives ExtendedMessageBox's modal dialog from inside itself. A Windows Forms timer polls the
 * open forms while the dialog's modal loop runs on the test thread, and it acts on the box by
 * reading its buttons, ticking its check box and clicking. The tests cover which buttons each
 * button set shows and what clicking returns, which answers the remembered-answer check box keeps,
 * and how the details pane and the report callback behave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CustomDialogs;
using Xunit;

public class ExtendedMessageBoxTests
{
    /// <summary>Runs answer on the message box window once it is shown; counts the windows it saw.</summary>
    static int AnswerWith(Action<Form> answer, Func<DialogResult> show, out DialogResult result)
    {
        // Counts the ticks that found the box. Each answer closes the box, so a box that was shown
        // gives 1, and a box answered without ever becoming visible gives 0.
        int seen = 0;
        // This is the Windows Forms timer, whose Tick is raised by the message loop on this
        // thread, so it keeps firing inside the modal loop that show() runs.
        var timer = new Timer { Interval = 50 };
        timer.Tick += delegate
        {
            // Requiring Visible skips a box that has been created but not yet shown, and a later
            // tick picks it up.
            Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "ExtendedMessageBoxForm" && f.Visible);
            if (box == null) return;
            seen++;
            answer(box);
        };
        timer.Start();
        // Blocks until the box closes, so by the time it returns every tick that did any work has
        // run.
        result = show();
        // Disposing the timer stops it, so no leftover tick acts on a box opened later by another
        // test.
        timer.Dispose();
        return seen;
    }

    static Button Find(Form box, string name)
    {
        // The search includes nested controls, and [0] throws when no control has that name.
        return (Button)box.Controls.Find(name, true)[0];
    }

    [Fact]
    public void EachButtonSetShowsItsButtonsAndAnswersWithTheirResults()
    {
        // Each set lists its buttons' results in button order, and the test relies on that order
        // when it clicks the last one.
        var sets = new Dictionary<MessageBoxButtons, DialogResult[]>
        {
            { MessageBoxButtons.OK, new[] { DialogResult.OK } },
            { MessageBoxButtons.OKCancel, new[] { DialogResult.OK, DialogResult.Cancel } },
            { MessageBoxButtons.YesNo, new[] { DialogResult.Yes, DialogResult.No } },
            { MessageBoxButtons.YesNoCancel, new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel } },
            { MessageBoxButtons.RetryCancel, new[] { DialogResult.Retry, DialogResult.Cancel } },
            { MessageBoxButtons.AbortRetryIgnore, new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore } },
        };
        foreach (var set in sets)
        {
            string[] texts = null;
            DialogResult result;
            AnswerWith(box =>
            {
                // Only the visible buttons among button1 to button3 are counted, and the
                // assertions check their number but not their text.
                texts = new[] { "button1", "button2", "button3" }.Select(n => Find(box, n)).Where(b => b.Visible).Select(b => b.Text).ToArray();
                // The report button stays hidden because Show is given a null report callback.
                Assert.False(Find(box, "btnReport").Visible);
                // Clicks the set's last button, so YesNoCancel clicks button3 and the assertion
                // below expects its last result, Cancel.
                Find(box, "button" + set.Value.Length).PerformClick();
            }, () => ExtendedMessageBox.Show("text", "caption", null, set.Key, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, null), out result);
            Assert.Equal(set.Value.Length, texts.Length);
            Assert.Equal(set.Value.Last(), result);
        }
    }

    [Fact]
    public void TheRememberedAnswerIsGivenWithoutShowingAndCancelIsNeverRemembered()
    {
        using (var box = new ExtendedMessageBox(MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, null, true))
        {
            DialogResult result;
            Action<Form> checkAndCancel = f => { ((CheckBox)f.Controls.Find("chkDontShow", true)[0]).Checked = true; Find(f, "button3").PerformClick(); };
            // With the check box ticked, Cancel is returned but AutoAnswerChecked stays false, so
            // the next ShowDialog still shows the box.
            Assert.Equal(1, AnswerWith(checkAndCancel, box.ShowDialog, out result));
            Assert.Equal(DialogResult.Cancel, result);
            Assert.False(box.AutoAnswerChecked);

            Action<Form> checkAndNo = f => { ((CheckBox)f.Controls.Find("chkDontShow", true)[0]).Checked = true; Find(f, "button2").PerformClick(); };
            Assert.Equal(1, AnswerWith(checkAndNo, box.ShowDialog, out result));
            Assert.Equal(DialogResult.No, result);
            // The answer No was remembered, so ShowDialog returns No without showing the box and
            // the button1 click never runs, which makes seen 0.
            Assert.Equal(0, AnswerWith(f => Find(f, "button1").PerformClick(), box.ShowDialog, out result));
            Assert.Equal(DialogResult.No, result);
        }
    }

    [Fact]
    public void ReportSendsWhatTheBoxShowsAndDetailsOpenOnRequest()
    {
        SendReportCallbackArgs report = null;
        DialogResult result;
        AnswerWith(box =>
        {
            // The details control starts hidden, and btnDetails reveals it with the details text
            // passed to Show.
            var details = box.Controls.Find("details", true)[0];
            Assert.False(details.Visible);
            Find(box, "btnDetails").PerformClick();
            Assert.True(details.Visible);
            Assert.Equal("stack trace", details.Text);
            // The report button raises the callback with what the box shows, and button1 (OK) then
            // closes the box so that Show returns.
            Find(box, "btnReport").PerformClick();
            Find(box, "button1").PerformClick();
        }, () => ExtendedMessageBox.Show("It failed", "Error", "stack trace", MessageBoxButtons.OK, MessageBoxIcon.Error,
            MessageBoxDefaultButton.Button1, (s, e) => report = e), out result);
        Assert.Equal(DialogResult.OK, result);
        Assert.Equal("stack trace", report.Details);
        Assert.Equal("It failed", report.Text);
        Assert.Equal("Error", report.Caption);
    }
}
