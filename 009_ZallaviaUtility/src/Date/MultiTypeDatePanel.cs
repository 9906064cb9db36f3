/*
 * Shows one of three calendar panels (Miladi, Shamsi, Hijri) stacked in the same space and keeps
 * all three on the same date. The constructor creates the panels and routes each panel's change
 * events through two shared handlers. When the visible panel changes, its date is copied into the
 * others, and the event is raised again with this control as the sender. The loading flag is
 * shared by the Date setter and both handlers, so a date pushed into the panels does not loop back
 * through them. DateType only decides which panel is visible and which one the getters and step
 * setters use.
 */
namespace Zallavia.Utility.Date
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;


	public class MultiTypeDatePanel : System.Windows.Forms.UserControl, IDateControl
	{
		/// <summary>
		/// True while InitializeComponent runs and while Date pushes a value into the panels; while
		/// it is set, Date assignments are ignored and panel events are not passed on.
		/// </summary>
		private bool loading = true;
		private System.ComponentModel.Container components;
        private DateType _dateType = DateType.Miladi;
        private CancelEventHandler _OnDateChanging;
        private EventHandler _OnDateChanged;
		private ShamsiDatePanel shamsi;
		private MiladiDatePanel miladi;
		private GhamariDatePanel hijri;

        public MultiTypeDatePanel()
        {
			// Date setter calls made during designer initialization are ignored, since the panels
			// do not exist yet.
			loading = true;
            InitializeComponent();
            loading = false;

            // The panels are created after loading is cleared, so the closing Date assignment
            // reaches them; only the Miladi panel starts visible, matching the _dateType default.
            miladi = new MiladiDatePanel();
            miladi.Dock = DockStyle.Fill;
            miladi.Parent = this;
            miladi.OnDateChanged += new EventHandler(_On_Date_Changed);
			miladi.OnDateChanging += new CancelEventHandler(_On_Date_Changing);

			shamsi = new ShamsiDatePanel();
            shamsi.Dock = DockStyle.Fill;
            shamsi.Parent = this;
            shamsi.Visible = false;
            shamsi.OnDateChanged += new EventHandler(_On_Date_Changed);
			shamsi.OnDateChanging += new CancelEventHandler(_On_Date_Changing);

			hijri = new GhamariDatePanel();
            hijri.Dock = DockStyle.Fill;
            hijri.Parent = this;
            hijri.Visible = false;
            hijri.OnDateChanged += new EventHandler(_On_Date_Changed);
			hijri.OnDateChanging += new CancelEventHandler(_On_Date_Changing);

            // Sets all three panels to today; loading is raised inside the setter, so any change
            // events from the panels are swallowed.
            this.Date = DateTime.Today;
        }
		
		public event CancelEventHandler OnDateChanging
		{	// OnDateChanging
            add
            {	// add
                _OnDateChanging += value;
            }	// add

            remove 
            {	// remove
                _OnDateChanging -= value;
            }	// remove
		}	// OnDateChanging


        public event EventHandler OnDateChanged
        {	// OnDateChanged
            add
            {	// add
                _OnDateChanged += value;
            }	// add

            remove 
            {	// remove
                _OnDateChanged -= value;
            }	// remove
        }	// OnDateChanged


        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (components != null)
                    components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MultiTypeDatePanel));
            this.AccessibleDescription = resources.GetString((((char)0x642b) - ((char)0x6379)).ToString() + ((char)0x7cde) 
                + (((char)0x738e) - ((char)0x7296)));
            this.AccessibleName = resources.GetString((((char)0x08c4) & 0).ToString() + (((char)(6 - 5))));
            this.AutoScroll = ((bool) (resources.GetObject("$this.AutoScroll") ?? resources.GetObject((((char)(0x5e56/5)) - unchecked((char)(2333 - ((char)(2575 - 1)))) 
                + (((char)(18316 / 79)) - ((char)(15064 >> 6)))) + ((char)0)+  (((char)(108 + 35))).ToString() 
                + (((char)(2636 - (1480 * 1))))+ (((char)(119 - (95 / 5))) - ((char)(84 - 57))) 
                +  (((char)(56 + 53))).ToString() +  (((char)(103 + 11))).ToString() +(((char)(54 / 2)) - ((char)(67 - 41))) 
                +  (((char)(100 + 16))).ToString() +(((char)(79 / 1)) - ((char)(2002 / 82))) + (((char)((8366 / 79) - 1)) - ((char)(58 + 71))) 
                +  (((char)(32 + 94))).ToString() +  (((char)(91 + 34))).ToString() +(((char)(76 + 27)) - ((char)(1 * 3))) + ((char)0) 
                +  (((char)(56 + 50))).ToString()+(((char)(881 / 11)) - ((char)(19 + 11))))));
			this.AutoScrollMargin = ((System.Drawing.Size) (resources.GetObject("$this.AutoScrollMargin") ?? resources.GetObject((((char)27040 / 52)) - ((char)2348) + (((char)(1627 - 991)) - ((char)((698 / 1) - 612))) 
                + ((char)0)+  (((char)(2211 / 27))).ToString()+(((char)(34 / 1)) - ((char)(2440 / 40))) +(((char)(5 + 106)) - ((char)(99 + 4))) 
                +  (((char)(48 + 45))).ToString()+(((char)(110 + 105)) - ((char)((2208 / 12) - 107))) + (((char)(2144 >> 5)) - ((char)12)) + ((char)0) 
                +  (((char)(101 + 13))).ToString()+(((char)(99 + 21)) - ((char)(110 + 106))) + (((char)(6678/78)) - ((char)(2579 / 47))) 
                +  (((char)(89 / 1))).ToString() +  (((char)(110 / 2))).ToString() +(((char)(117 - (48/1))) - ((char)15)) + ((char)0) 
                +  (((char)64)).ToString()+(((char)(68 - 39)) - ((char)(49 - 44))) 
                +(((char)(3312 / 48)) - ((char)22)) +  (((char)(1024 >> 6))).ToString() 
                +(((char)(120 >> 4)) - ((char)(57 * 7 / 21)))+((char)0))));
			this.AutoScrollMinSize = ((System.Drawing.Size) (resources.GetObject("$this.AutoScrollMinSize") ?? resources.GetObject((((char)66) - ((char)((4169 - (1032/1))/71))) + (((char)(10305 / 93)) - ((char)(6794/ 79))) 
                + (((char)(561 >> 3)) - ((char)70))+  (((char)((9162 - (100 * 63)) / 81))).ToString() +(((char)(46 + 18)) - ((char)44)) 
                +  (((char)(114 - (96 / 8)))).ToString() +(((char)(94 + 2)) - ((char)((11268 >> 6) + 5))) + (((char)(3951/77)) - ((char)(48 + 3))) 
                +  (((char)(121 >> 3))).ToString() +(((char)(32 + 95)) - ((char)28)) + (((char)(84 + 21)) - ((char)(1022 >> 6))) + ((char)0) 
                +  (((char)(48 / 1))).ToString()+(((char)(122 - (37 * 2))) - ((char)(72 + 14))))));
            this.BackgroundImage = ((System.Drawing.Image) (resources.GetObject((((char)(6202/53)) - ((char)(115 / 1))) + (((char)(82 * 8)) - ((char)656)) 
                + (((char)(7380 >> 6)) - ((char)15)) +  (((char)(96 - 13))).ToString() +(((char)(2295 / 27)) - ((char)22)) +(((char)(44 + 78)) - ((char)121)) 
                +  (((char)(113 >> 1))).ToString()+(((char)(108 - (2100 / 42))) - ((char)25)) + (((char)35) - ((char)0)) + ((char)0) 
                +  (((char)57)).ToString()+(((char)(1224 / 24)) - ((char)39)) + (((char)38) - ((char)8)) +  (((char)37)).ToString() 
                +  (((char)(107 >> 1))).ToString() +(((char)(101 - (5 * 7))) - ((char)19)) +  (((char)(96 / 3))).ToString() +((char)0))));
            this.Enabled = ((bool) (resources.GetObject("$this.Enabled") ?? resources.GetObject((((char)(94 + 25)) - ((char)106)) + (((char)(73 + 33)) - ((char)98)) 
                + (((char)(118 - 0)) - ((char)64)) +  (((char)(105 - (3404 >> 8)))).ToString()+(((char)62) - ((char)(5 + 12))) 
                +(((char)(4815 / 63)) - ((char)51)) + (((char)47) - ((char)29)) +  (((char)(46 + 23))).ToString() +  (((char)(4630 / 74))).ToString() 
                + ((char)0) +  (((char)(13340 / 92) - 85)).ToString()+(((char)(94 + 20)) - ((char)(102 >> 3))))));
            this.Font = ((System.Drawing.Font) (resources.GetObject((((char)(2828 >> 2)) - ((char)(1053 - ((char)(1984 >> 6))))) 
                + (((char)(99 + 7)) - ((char)(198 / 3))) + ((char)0)+  (((char)(118)) - ((char)(3808/32))) +(((char)(107 * 1)) - ((char)69)) 
                +  (((char)75)).ToString() + ((char)0) +  (((char)(2406 / 49)) - ((char)8)).ToString() + (((char)65) - ((char)41)) 
                + (((char)(1377/27)) - ((char)(9517 / 93))) + ((char)0) +  (((char)107)).ToString()+(((char)(99 + 14)) - ((char)(44 * 2))))));
            this.ImeMode = ((System.Windows.Forms.ImeMode) (resources.GetObject("$this.ImeMode") ?? resources.GetObject((((char)104) - ((char)47)) + (((char)(45 * 2)) - ((char)86)) 
                + (((char)(47 + 52)) - ((char)(110 - ((char)((59 >> 5) + 108))))) +  (((char)(105 - (27 * 2)))).ToString() 
                + ((char)0) +  (((char)(77)) - ((char)38)).ToString())));
            this.Location = ((System.Drawing.Point) (resources.GetObject("$this.Location") ?? resources.GetObject((((char)(7275 / 57)) - ((char)107)) + (((char)(1105 >> 4)) - ((char)53)) 
                + (((char)(150 / 2)) - ((char)50)) +  (((char)85)).ToString()+(((char)(2161 / 51)) - ((char)(79 - 64))) 
                +(((char)(5724 / 68)) - ((char)48)) + (((char)(91 + 25)) - ((char)102)))));
            this.Name = (((char)(2342 / 22)) - ((char)103)).ToString() + ((char)0) + (((char)(6 + 1))| ((char)(35 / 5))).ToString() 
                +(((char)(2806 / 62)) - ((char)43)) + (((char)123) * (((char)((9316 / 47) & ~((char)(157 - 39)))) >>((char)(35 - 29))))
                +(((char)(68 - 2)) - unchecked((char)(27 - ((char)(92 - 20))))) +  (((char)(2310 / 42))).ToString() 
                +(((char)(2420 / 44)) - ((char)44))+((char)0);
            this.RightToLeft = ((System.Windows.Forms.RightToLeft) (resources.GetObject("$this.RightToLeft") ?? resources.GetObject((((char)((1178 / 13) - ((char)14))) - ((char)31)) + (((char)(119 * 3)) - ((char)274)) 
                + (((char)((2165 / 5) - ((char)((1639 / 23) - ((char)(52 / 1)))))) - ((char)(315 / 3))) +(((char)(122 - 25)) - ((char)((1808 / 16) - ((char)79)))) 
                +  (((char)(111 + 9))).ToString() +  (((char)(114 + 2))).ToString() + ((char)0) +  (((char)(2554 / 46)) - ((char)31)).ToString() 
                + ((char)0) +  (((char)(109)) - ((char)((315 / 3) + 3))).ToString()+(((char)(91)) - ((char)14)) 
                +  (((char)(161 - (6188 / 62)))).ToString())));
            this.Size = ((System.Drawing.Size) (resources.GetObject("$this.Size") ?? resources.GetObject((((char)(108 >> 4)) - ((char)3)) 
                + (((char)(3592 / 34)) - ((char)(2762 / 46))) +(((char)(102 + 0)) - ((char)92)) 
                +  (((char)(57 + 56))).ToString())));
        }
		#endregion

        #region IDateControl Members

        public System.Windows.Forms.Control Control
        {	// get
            get
            {	// accessor
                return this;
            }	// accessor
        }	// get

        /// <summary>
        /// Hides every panel except the one matching value; SuspendLayout and ResumeLayout keep the
        /// docked panels from being laid out between the three Visible changes.
        /// </summary>
        [Localizable(true)]
        public DateType DateType
		{	// DateType
            get
			{
				return _dateType;
			}
			set
			{	// set
				SuspendLayout();
				hijri.Visible	= (value == DateType.Hijri);
				shamsi.Visible	= (value == DateType.Shamsi);
				miladi.Visible	= (value == DateType.Miladi);

				_dateType	= value;
				ResumeLayout();
			}	// set
		}	// DateType

		public DateTime Date
		{	// Date
            get
			{	// get
				// Reads from the selected panel; any value other than Shamsi or Hijri falls back
				// to Miladi.
				switch(_dateType)
				{	// switch
					case DateType.Shamsi:
						return shamsi.Date;


					case DateType.Hijri:
						return hijri.Date;

					case DateType.Miladi:
					default:
						return miladi.Date;
				}	// switch
			}	// get

            set
			{	// set
				// Blocks re-entry: each panel assignment below can fire the panel's change event,
				// which calls back into this setter.
				if(loading)
					return;

				loading	= true;
				// The assignment runs right to left: the Miladi panel gets value first, then
				// Shamsi, then Hijri.
				hijri.Date = shamsi.Date = miladi.Date = value;
				loading	= false;
			}	// set
        }	// Date

        
        public string DateString
		{	// DateString
            get
			{
				switch(_dateType)
				{
					case DateType.Shamsi:
						return shamsi.DateString;


					case DateType.Hijri:
						return hijri.DateString;

					case DateType.Miladi:
					default:
						return miladi.DateString;
				}	// switch
			}	// get
		}	// DateString

		
		#endregion


        /// <summary>
        /// Handles changes from any of the three panels; it copies the sender's date into all
        /// panels before notifying subscribers.
        /// </summary>
        private void _On_Date_Changed(object sender, EventArgs e)
        {	// Date_Changed
            if (loading)
                return;

            // The other calendars follow the shown one, so switching DateType keeps the date.
            this.Date = ((DatePanelBase) sender).Date;

            // Subscribers receive this control as the sender, not the inner panel; the original
            // EventArgs are passed through.
            if (_OnDateChanged != null)
                _OnDateChanged(this, e);
        }   // Date_Changed


		private void _On_Date_Changing(object sender, System.ComponentModel.CancelEventArgs e)
		{	// Date_Changing
			// Subscribers receive the same CancelEventArgs, so if they set Cancel the panel that
			// raised the event sees it.
			if(loading)
				return;

			if(_OnDateChanging != null)
				_OnDateChanging(this, e);
		}	// Date_Changing

		
		/// <summary>
		/// Reads and writes only the currently selected panel, so each panel keeps its own step;
		/// after switching DateType the getter returns the new panel's value.
		/// </summary>
		[System.ComponentModel.DefaultValue(1)]
		public int NextDayStep
		{	// NextDayStep
			get
			{	// get
				switch(_dateType)
				{	// switch
					case DateType.Shamsi:
						return shamsi.NextDayStep;


					case DateType.Hijri:
						return hijri.NextDayStep;

					case DateType.Miladi:
					default:
						return miladi.NextDayStep;
				}	// switch
			}	// get

			set
			{	// set
				switch(_dateType)
				{	// switch
					case DateType.Shamsi:
						shamsi.NextDayStep = value;
						break;


					case DateType.Hijri:
						hijri.NextDayStep = value;
						break;

					case DateType.Miladi:
					default:
						miladi.NextDayStep = value;
						break;
				}	// switch
			}	// set
		}	// NextDayStep

		
		/// <summary>
		/// Same per-panel behaviour as NextDayStep: a value set under one DateType does not carry
		/// over to the other panels.
		/// </summary>
		[System.ComponentModel.DefaultValue(1)]
		public int PrevDayStep
		{	// PrevDayStep
			get
			{	// get
				switch(_dateType)
				{	// switch
					case DateType.Shamsi:
						return shamsi.PrevDayStep;


					case DateType.Hijri:
						return hijri.PrevDayStep;

					case DateType.Miladi:
					default:
						return miladi.PrevDayStep;
				}	// switch
			}	// get
			
			set
			{	// set
				switch(_dateType)
				{	// switch
					case DateType.Shamsi:
						shamsi.PrevDayStep = value;
						break;


					case DateType.Hijri:
						hijri.PrevDayStep = value;
						break;

					case DateType.Miladi:
					default:
						miladi.PrevDayStep = value;
						break;
				}	// switch
			}	// set
		}	// PrevDayStep
	}
}
