using System;
using System.Windows.Forms;
using Galrovel.Common.Dialogs;
using Witness.WitnessPresenter;

namespace Microsoft.Module.Forms
{
    /// <summary>
    /// The witness (recorded broadcast) window: the WitnessPresenter, which logs its user on to
    /// the witness server itself, closed when it asks to exit.
    /// </summary>
    public static class Witness
    {
        public static void ShowWitness()
        {
            using (Form form = new Form())
            {
                WitnessPresentorUI presenter = new WitnessPresentorUI();
                presenter.Dock = DockStyle.Fill;
                form.Text = "Witness";
                form.ClientSize = presenter.Size;
                form.Controls.Add(presenter);
                presenter.ExitRequested += delegate(object sender, ExitRequestedEventArgs e)
                {
                    e.ExitConfirmed = true;
                    form.Close();
                };
                form.Shown += delegate
                {
                    if (!presenter.Initialize(null, null, null, "fa-IR"))
                    {
                        form.Close();
                    }
                };
                form.ShowDialog();
            }
        }
    }
}
