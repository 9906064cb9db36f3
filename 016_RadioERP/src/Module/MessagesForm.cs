using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Zallavia.Utility.Windows.Forms;

namespace Microsoft.Module.Forms
{
    /// <summary>
    /// The logged-on character's messages, newest first, new ones in bold; a message opened is
    /// marked read. The main window's messages button shows how many are new.
    /// </summary>
    public class MessagesForm : BaseForm
    {
        private readonly Button messagesButton;
        private readonly string buttonText;
        private ListView lstMessages;
        private TextBox txtBody;

        public MessagesForm(XmlDocument xml, Button messagesButton)
        {
            this.messagesButton = messagesButton;
            buttonText = messagesButton.Text;
            lstMessages = new ListView { Name = "lstMessages", Dock = DockStyle.Top, Height = 200, View = View.Details, FullRowSelect = true, MultiSelect = false };
            lstMessages.Columns.Add("From", 150);
            lstMessages.Columns.Add("Subject", 250);
            lstMessages.Columns.Add("Sent", 130);
            txtBody = new TextBox { Name = "txtBody", Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
            lstMessages.SelectedIndexChanged += new EventHandler(lstMessages_SelectedIndexChanged);
            Controls.AddRange(new Control[] { txtBody, lstMessages });
            Name = "MessagesForm";
            Text = "Messages";
            InitSettings(xml);
            DataModule.the.@global.Message.RowChanged += new DataRowChangeEventHandler(Message_RowChanged);
            Disposed += delegate { DataModule.the.@global.Message.RowChanged -= new DataRowChangeEventHandler(Message_RowChanged); };
            FillMessages();
        }

        private void Message_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            // Accepting a change the list already shows changes nothing.
            if (e.Action != DataRowAction.Commit)
                FillMessages();
        }

        private void FillMessages()
        {
            lstMessages.Items.Clear();
            int unread = 0;
            foreach (DataRow message in DataModule.the.@global.Message.Select("ReceiverId = " + DataModule.UserState.Id, "SentAt DESC"))
            {
                DataRow sender = DataModule.the.@global.Character.Rows.Find(message["SenderId"]);
                ListViewItem item = new ListViewItem(new[] { sender == null ? "" : (string)sender["Name"], (string)message["Subject"], ((DateTime)message["SentAt"]).ToString("g") });
                item.Tag = message;
                if (!(bool)message["IsRead"])
                {
                    item.Font = new Font(lstMessages.Font, FontStyle.Bold);
                    unread++;
                }
                lstMessages.Items.Add(item);
            }
            messagesButton.Text = unread == 0 ? buttonText : buttonText + " (" + unread + ")";
        }

        private void lstMessages_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstMessages.SelectedItems.Count == 0)
                return;
            DataRow message = (DataRow)lstMessages.SelectedItems[0].Tag;
            txtBody.Text = (string)message["Body"];
            if ((bool)message["IsRead"])
                return;
            if (DataModule.Execute("UPDATE Message SET IsRead = 1 WHERE Id = @Id", new[] { "@Id" }, new object[] { message["Id"] }))
            {
                message["IsRead"] = true;
                message.AcceptChanges();
            }
        }
    }
}
