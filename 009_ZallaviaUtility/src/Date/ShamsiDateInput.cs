/*
 * Shows a Shamsi date in a right-to-left text box and keeps it paired with a DateTime. Clicking
 * the box opens a DateForm pop-up, created on the first click. Picking a date in the pop-up
 * updates the box and raises OnDateChanged. Leaving the box parses the typed text, fills in
 * missing parts from the current date, and either stores the result or asks the user what to do.
 * Each handler returns early when Register.Registered is false.
 */
namespace Zallavia.Utility.Date
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;


	public class ShamsiDateInput : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Holds the Gregorian value behind the box; the Date setter updates it together with the
		/// text.
		/// </summary>
		protected System.DateTime date;
		/// <summary>
		/// Created lazily by text_Click and reused afterwards; Dispose closes it whatever the
		/// disposing flag is.
		/// </summary>
		protected DateForm f;
		// The steps are kept here until the pop-up is made on the first click.
		private int nextDayStep = 1, prevDayStep = 1;
		private System.Windows.Forms.TextBox text;
		private System.EventHandler onDateChanged;
		private System.ComponentModel.Container components;
		

        public ShamsiDateInput()
		{
			InitializeComponent();
		}


		public event EventHandler OnDateChanged
		{	// OnDateChanged
			add
			{	// add
				onDateChanged += value;
			}	// add

			remove
			{	// remove
				onDateChanged -= value;
			}	// remove
		}	// OnDateChanged

		
		/// <summary>
		/// The pop-up is closed and disposed even on the finalizer path, not only when disposing is
		/// true.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(f != null)
			{	// if
				f.Close();
				f.Dispose();
			}	// if

			if( disposing )
				if(components != null)
					components.Dispose();
				
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.text = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
			// 
			// text
			// 
			this.text.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.text.Dock = System.Windows.Forms.DockStyle.Fill;
			this.text.Location = new System.Drawing.Point(0, 0);
			this.text.Name = (((char)43) - ((char)43 - ((char)(0 >> 8))) + ((char)0) + ((char)98) 
                + ((char)(5 + 8)) +((char)97) + ((char)(11 | 0)) +((char)109) + ((char)101) 
                +((char)(65-18))+((char)0)).ToString();
			this.text.Size = new System.Drawing.Size(480, 20);
			this.text.TabIndex = 0;
			this.text.Click += new System.EventHandler(this.text_Click);
			this.text.Leave += new System.EventHandler(this.text_Leave);
			this.text.Enter += new System.EventHandler(this.text_Enter);
			// 
			// ShamsiDateInput
			// 
			this.Controls.Add(this.text);
			this.Cursor = System.Windows.Forms.Cursors.Hand;
			this.Name = (((char)(2310 / 77)) + ((char)0) + ((char)88) +((char)(1100 / 125)) 
                +((char)58) +((char)(850 / 100)) + ((char)113) +((char)(17 | (6 << 2))) +((char)(80 - 67)) 
                +((char)101) +((char)0) +((char)105) +((char)(8 | 11)) +((char)111) 
                +((char)(70 + 10)) +((char)20 | 16) + ((char)(6266/79))+((char)98)).ToString();
			this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.Size = new System.Drawing.Size(480, 24);
            this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

        private void text_Click(object sender, System.EventArgs e)
        {	// text_Click
			// The pop-up only opens when Register.Registered is true.
			if(!Register.Registered)
				return;


			if(f == null)
            {	// if
                // The form starts from the current date and copies the steps that were stored
                // before it existed.
                f = new DateForm(date);
				f.BackColor = this.BackColor;
				f.NextDayStep = nextDayStep;
				f.PrevDayStep = prevDayStep;
                f.OnDateChanged += new EventHandler(f_OnDateChanged);

				// Takes the control's bottom-right corner in screen coordinates and shifts it left
				// by the form width, so the pop-up's right edge lines up with the box.
				Point loc = this.PointToScreen(new Point(this.Width, this.Height));

				loc.Offset(- f.Width, 0);

				// Keeps the pop-up from going past the left or top of the screen; a negative X
				// after the offset is clamped to 0.
				if(loc.X < 0)
					loc.X = 0;

				if(loc.Y < 0)
					loc.Y = 0;

				f.Location = loc;
				f.Height = 28;
            }	// if


			f.Show();
        }	// text_Click

        private void f_OnDateChanged(object sender, System.EventArgs e)
        {	// f_OnDateChanged
			if(!Register.Registered)
				return;


			// Goes through the Date setter, so the text box shows the new Shamsi string.
			this.Date = ((DateForm) sender).Date;

			// Raised with null EventArgs, so handlers must not read e.
			if(onDateChanged != null)
				onDateChanged(this, null);
        }	// f_OnDateChanged

        private void text_Enter(object sender, System.EventArgs e)
        {	// text_Enter
			if(!Register.Registered)
				return;


            text.SelectAll();
        }	// text_Enter

        private void text_Leave(object sender, System.EventArgs e)
        {	// text_Leave
			if(!Register.Registered)
				return;


            // Partial input is completed from the current value, assuming it is in year/month/day
            // form. With the current date 1390/05/12: "7" becomes 1390/05/7, "5/7" becomes
            // 1390/5/7, and "90/5/7" becomes 1390/5/7 by taking the century from the first two
            // characters.
            string s = text.Text;
            System.DateTime result = new DateTime();
            string[] p = s.Split('/');

            // This local string hides the date field within the method.
            string date = DateConvert.DateToSolar(this.Date);

            if(p.Length == 1)	// Day only
                s = date.Split('/')[0] + "/" + date.Split('/')[1] + "/" + s;

            if(p.Length == 2)	// Day and month
                s = date.Split('/')[0] + "/" + s;

            if(p.Length == 3 && p[0].Length == 2)
                s = date.Substring(0, 2) + p[0] + "/" + p[1] + "/" + p[2];

            try 
            {	// try
                p = s.Split('/');
                int month = Int32.Parse(p[1]),
                    day = Int32.Parse(p[2]);
                
                // A month outside 1-12 or a day outside 1-31 is rejected without calling
                // SolarToDate; a parse failure is caught the same way.
                if(month > 12 || month <= 0 || day > 31 || day <= 0)
                    result = new DateTime();
                else
                    result = DateConvert.SolarToDate(s);
            }	// try
            catch
            {	// catch
                result = new DateTime();
            }	// catch


            // A default DateTime marks invalid input; OK puts focus back in the box, and Cancel
            // restores the text from the stored date.
            if(result == new DateTime())
            {	// if
				if(MessageBox.Show("", "", MessageBoxButtons.OKCancel, 
					MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RtlReading) == DialogResult.OK)
					text.Focus();
				else
					text.Text = date;
            }	// if
            else
                this.Date = result;
        }	// text_Leave


		public System.DateTime Date
		{	// Date
			get
			{	// get
				return date;
			}	// get
			
			set
			{	// set
				date = value;
				text.Text = DateConvert.DateToSolar(value);
			}	// set
		}	// Date


		public string SolarDate
		{	// SolarDate
			get
			{	// get
				// Returns the raw text, which may be an edit that has not yet been checked by
				// text_Leave.
				return text.Text;
			}	// get
		}	// SolarDate

		
		[System.ComponentModel.DefaultValue(1)]
		public int NextDayStep
		{	// NextDayStep
			get
			{	// get
				return nextDayStep;
			}	// get
			
			set
			{	// set
				// The value is stored for a pop-up not yet created, and also pushed to the pop-up
				// if it already exists.
				nextDayStep = value;
				if(f != null)
					f.NextDayStep = value;
			}	// set
		}	// NextDayStep

		
		[System.ComponentModel.DefaultValue(1)]
		public int PrevDayStep
		{	// PrevDayStep
			get
			{	// get
				return prevDayStep;
			}	// get
			
			set
			{	// set
				prevDayStep = value;
				if(f != null)
					f.PrevDayStep = value;
			}	// set
		}	// PrevDayStep
	}
}
