// Example: the LanroTia controls that no program of the suite uses: the date picker, a blinking led, the
// multi-colour progress bar and the small preview player, playing the WAV file given as the first argument on the
// stand-in waveOut device.
using System;
using System.Drawing;
using System.Windows.Forms;
using LanroTia;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var form = new Form { Text = "LanroTia", ClientSize = new Size(420, 280) };
        var date = new DatePicker { Location = new Point(10, 10), Width = 200, CultureMode = DatePicker.DatePickerCulture.Persian };
        var led = new Led { Location = new Point(220, 10), Size = new Size(24, 24), Status = LedStatus.Green, Blink = true };
        var bar = new MultiColorProgressBar { Location = new Point(250, 10), Size = new Size(160, 20), Color1 = Color.Green, Color2 = Color.Orange, Color3 = Color.Red, CriticalPoints = new[] { 60, 85, 100 }, Value = 70, SecondaryValue = 90 };
        var player = new SmallPlayer { Location = new Point(6, 110) };
        form.Controls.AddRange(new Control[] { date, led, bar, player });
        form.Shown += delegate
        {
            player.Channel = DaldaRa.WMPlayer.GetOutputChannels(false)[0];
            if (args.Length > 0 && player.Open(args[0]))
                player.Play();
        };
        Application.Run(form);
    }
}
