/*
 * Shows a status indicator as an icon on an IconUI base, choosing the image from Status and
 * optionally flashing it with a Windows Forms timer. Setting Blink starts or stops the timer. Each
 * tick swaps between the gray image and the status image, and blinkIsOff tracks which one is
 * showing. The colored image is restored by reassigning Status, which sets the icon again from the
 * saved status.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanroTia
{
    public class Led : IconUI
    {
        private LedStatus status = LedStatus.Off;
        private bool blink = false;
        private bool blinkIsOff = false;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer timer1;

        #region Public Properties

        public bool Blink
        {
            get { return blink; }
            set { 
                blink = value;
                timer1.Enabled = value;
                // If blinking stops while the gray phase is showing, the LED would stay dark. So
                // the flag is reset and the status image is applied again.
                if (!value && blinkIsOff)
                {
                    blinkIsOff = false;
                    Status = status;
                }
            }
        }

        public int BlinkDuration
        {
            get { return timer1.Interval; }
            set { timer1.Interval = value; }
        }

        public LedStatus Status
        {
            get { return status; }
            set { 
                status = value;

                // Any status other than these three leaves the current Icon unchanged.
                switch (status)
                {
                    case LedStatus.Green:
                        Icon = global::LanroTia.Properties.Resources.LEDGreen;
                        break;
                    case LedStatus.Off:
                        Icon = global::LanroTia.Properties.Resources.LEDGray;
                        break;
                    case LedStatus.Red:
                        Icon = global::LanroTia.Properties.Resources.LEDRed;
                        break;
                }            
            }
        }

        #endregion

        #region Constructors

        public Led()
        {
            InitializeComponent();
            Icon = Properties.Resources.LEDGray;
        }

        #endregion

        [DefaultValue(500)]
        private void timer1_Tick(object sender, EventArgs e)
        {
            // An Off LED is already gray, so the tick does nothing and blinkIsOff keeps its phase.
            if (status == LedStatus.Off)
                return;

            // Example with Green: blinkIsOff starts false, so the first tick shows gray and sets
            // the flag, and the next tick restores green and clears it.
            if (blinkIsOff)
            {
                Status = status;
            }
            else
            {
                Icon = Properties.Resources.LEDGray;
            }

            blinkIsOff = !blinkIsOff;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "Led";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	}
}
