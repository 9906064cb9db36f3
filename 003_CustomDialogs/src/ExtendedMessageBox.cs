/*
 * Wraps a message dialog form that shows text, a caption, details and an icon, and returns the
 * user's DialogResult. The instance methods keep the form and the last answer across calls, so one
 * instance can be shown repeatedly and can replay an earlier answer. The static Show overloads
 * build a throwaway instance with auto-answer turned off, show it once and dispose it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CustomDialogs
{
    public class ExtendedMessageBox : IDisposable
    {
        private ExtendedMessageBoxForm form;

        /// <summary>
        /// Starts as DialogResult.None, the default enum value, which ShowDialog reads as "no
        /// answer given yet".
        /// </summary>
        private DialogResult lastUserChoice;


        public ExtendedMessageBox(
            MessageBoxButtons buttons,
            MessageBoxIcon msgIcon,
            MessageBoxDefaultButton defaultButton,
            SendReportCallback sendReportCallback,
            bool enableAutoAnswer)
        {
            this.form = new ExtendedMessageBoxForm(
                buttons, msgIcon, defaultButton,
                sendReportCallback,
                enableAutoAnswer, false, false);

            // Creates the form's control at construction, so the setters below have a created form
            // to write to before the first ShowDialog.
            this.form.CreateControl();
        }

        public static DialogResult Show(
            string text, string caption, string details,
            MessageBoxButtons buttons, MessageBoxIcon msgIcon,
            MessageBoxDefaultButton defaultButton,
            SendReportCallback sendReportCallback)
        {
            return ExtendedMessageBox.Show(
                null, text, caption, details, buttons, msgIcon, defaultButton, sendReportCallback);
        }

        public static DialogResult Show(
            IWin32Window owner, string text, string caption, string details,
            MessageBoxButtons buttons, MessageBoxIcon msgIcon,
            MessageBoxDefaultButton defaultButton,
            SendReportCallback sendReportCallback)
        {
            // The using block disposes the form once the result has been returned. Because
            // enableAutoAnswer is false here, the dialog is always displayed.
            using (ExtendedMessageBox messageBoxEx =
                new ExtendedMessageBox(
                buttons, msgIcon, defaultButton,
                sendReportCallback,
                false))
            {
                messageBoxEx.Text = text;
                messageBoxEx.Caption = caption;
                messageBoxEx.Details = details;
                if (owner != null)
                {
                    return messageBoxEx.ShowDialog(owner);
                }
                else
                {
                    return messageBoxEx.ShowDialog();
                }
            }
        }

        public string Text
        {
            get { return this.form.MessageText; }
            set { this.form.MessageText = value; }
        }

        public string Caption
        {
            get { return this.form.MessageCaption; }
            set { this.form.MessageCaption = value; }
        }

        public string Details
        {
            get { return this.form.MessageDetails; }
            set { this.form.MessageDetails = value; }
        }

        public MessageBoxIcon Icon
        {
            get { return this.form.MessageIcon; }
            set { this.form.MessageIcon = value; }
        }

        public bool AutoAnswerEnabled
        {
            get { return this.form.AutoAnswerEnabled; }
        }

        public bool AutoAnswerChecked
        {
            get { return this.form.AutoAnswerChecked; }
        }

        public DialogResult LastUserChoice
        {
            get { return this.lastUserChoice; }
        }

        public DialogResult ShowDialog()
        {
            return ShowDialog(null);
        }

        /// <summary>
        /// Throws InvalidOperationException after Dispose, since Dispose sets the form to null.
        /// </summary>
        public DialogResult ShowDialog(IWin32Window owner)
        {
            if (this.form == null)
            {
                throw new System.InvalidOperationException("Disposed!");
            }
            // The stored answer is replayed without showing the form only when all three hold:
            // auto-answer is enabled, its option is checked, and an earlier answer exists. For
            // example, the first call shows the form. If the user picks Yes with the option
            // checked, later calls return Yes without showing anything.
            if (!this.AutoAnswerEnabled
                || !this.AutoAnswerChecked
                || this.LastUserChoice == DialogResult.None)
            {
                // The reset runs only on the path that actually displays the form.
                this.form.ResetFormControls();
                if (owner != null)
                {
                    this.lastUserChoice = this.form.ShowDialog(owner);
                }
                else
                {
                    this.lastUserChoice = this.form.ShowDialog();
                }
            }
            return this.LastUserChoice;
        }

        public void Dispose()
        {
            if (this.form != null)
            {
                form.Dispose();
                // Clearing the field makes a second Dispose call do nothing and makes ShowDialog
                // throw.
                form = null;
            }
        }
    }
}
