using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

/// <summary>Drives windows as a user would: answers modal windows and message boxes, finds controls.</summary>
static class Ui
{
    /// <summary>Answers each showing of a modal window that matches, while the result is not disposed.</summary>
    public static IDisposable Answer(Func<Form, bool> match, Action<Form> answer)
    {
        var timer = new Timer { Interval = 100 };
        timer.Tick += delegate
        {
            Form shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal && match(f));
            if (shown != null)
                answer(shown);
        };
        timer.Start();
        return timer;
    }

    public static IDisposable Answer(string name, Action<Form> answer)
    {
        return Answer(f => f.Name == name, answer);
    }

    /// <summary>Answers each message box with Yes where it asks, else OK, keeping its message.</summary>
    public static IDisposable AnswerMessages(System.Collections.Generic.List<string> messages)
    {
        return Answer(f => f.GetType().Name == "MessageBoxForm", box =>
        {
            messages.Add(Message(box));
            Button[] buttons = box.Controls.OfType<Button>().ToArray();
            (buttons.FirstOrDefault(b => b.Text.Replace("&", "") == "Yes") ?? buttons.First(b => b.Text == "OK")).PerformClick();
        });
    }

    public static System.Collections.Generic.IEnumerable<Control> AllControls(Control parent)
    {
        foreach (Control control in parent.Controls)
        {
            yield return control;
            foreach (Control child in AllControls(control))
                yield return child;
        }
    }

    public static string Message(Form box)
    {
        FieldInfo text = box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).First(f => f.FieldType == typeof(string) && f.Name.Contains("text"));
        return (string)text.GetValue(box);
    }

    /// <summary>A private field of the window, such as a menu item.</summary>
    public static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }

    /// <summary>Logs on as user/password in the Login window that shows next.</summary>
    public static IDisposable LogOn(string user, string password)
    {
        return Answer("Login", login =>
        {
            Find<TextBox>(login, "txtUsername").Text = user;
            Find<TextBox>(login, "txtPassword").Text = password;
            Find<Button>(login, "btnOK").PerformClick();
        });
    }

    /// <summary>Types into a bound box and leaves it, which writes the text to what it is bound to.</summary>
    public static void Type(Form form, string box, string text)
    {
        TextBox textBox = Find<TextBox>(form, box);
        textBox.Text = text;
        textBox.DataBindings[0].WriteValue();
    }

    public static T Find<T>(Control parent, string name) where T : Control
    {
        return (T)parent.Controls.Find(name, true)[0];
    }

    public static void Click(Control control)
    {
        control.GetType().GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
    }
}
