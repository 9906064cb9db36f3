/*
 * Draws a vertical level meter for a MeterOutput on a nonlinear dB scale. A 20 ms timer reads the
 * RMS and maximum peak, turns each into a distance from the meter's top, and feeds three
 * FreeFallNumber animators: the bar level, a slow delay marker and a peak line. A second timer
 * repaints only the meter rectangle, while full repaints also redraw the scale. GetPoint and
 * GetInversePoint map between dB fractions and height fractions so that CriticalRange lands at
 * mid-height, where the brushes switch colour. Initialize must be called before the timers start.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DaldaRa
{
	public partial class Meter : UserControl
	{
		const double pincushion = 2;
		/// <summary>
		/// This is the height fraction the critical level maps to. GetPoint also uses 1 - y0 as its
		/// exponent, and the square in GetInversePoint holds only because that exponent is 0.5.
		/// </summary>
		const double y0 = 0.5;

		/// <summary>
		/// The animators hold negated pixel distances from the top, so -totalHeight is the bottom
		/// of the meter; OnPaint negates them back.
		/// </summary>
		FreeFallNumber vNum = new FreeFallNumber(-120);
		FreeFallNumber vSlowNum = new FreeFallNumber(-120);
		FreeFallNumber pickNum = new FreeFallNumber(-120);

		int tickCount = 5;
		int scaleNumberPositionOffset = -7;
		int criticalRange = -20;

		Color normalRangeColor = Color.Lime;
		Color criticalRangeColor = Color.Red;

		Color normalRangeBackColor = Color.FromArgb(121, 141, 121);
		Color criticalRangeBackColor = Color.FromArgb(141, 121, 121);

		Color pickDelayColor = Color.FromArgb(176, 166, 3);

		int range = -120;

		MeterOutput output;
		/// <summary>
		/// Sample magnitude of digital full scale, set from the output's sample size.
		/// </summary>
		double fullRange;
		float h;
		float totalHeight;
		bool tickOnLeft;

		LinearGradientBrush br;
		LinearGradientBrush br2;

		string[] rightToLeftMarkers;
		string[] leftToRightMarkers;

		Pen p;
		Brush scaleBrush;
		Brush pickDelayBrush;

		Rectangle meterRect;

		/// <summary>
		/// CriticalRange as a fraction of Range, e.g. -20 / -120 = 1/6; GetPoint maps this point to
		/// y0.
		/// </summary>
		double x0;

		public Meter()
		{
			InitializeComponent();

			p = new Pen(ForeColor);
			scaleBrush = new SolidBrush(ForeColor);
			pickDelayBrush = new SolidBrush(pickDelayColor);

			UpdateMarkers();

			UpdateBrush();
			UpdateGravities();

			CalculateX0();
		}

		private void UpdateMarkers()
		{
			// init RightToLeft markers
			rightToLeftMarkers = new string[range * -1 + 1];
			// Index i holds the label for -i dB, so the arrays cover 0 to -range; the Range
			// setter rebuilds them. Right-to-left labels put the minus after the digits.
			leftToRightMarkers = new string[range * -1 + 1];
			leftToRightMarkers[0] = rightToLeftMarkers[0] = "0";
			for (int i = 1; i <= -range; ++i)
			{
				leftToRightMarkers[i] = (-i).ToString();
				rightToLeftMarkers[i] = i.ToString() + "-";
			}
		}

		public void Initialize(MeterOutput output)
		{
			if (output == null)
				throw new NullReferenceException("Meter Connot be initialized with a null MeterOutput.");

			// Detaching first keeps the handler from being attached twice when a meter is
			// initialised again or moved to another output.
			if (this.output != null)
				this.output.ParametersChanged -= new EventHandler(output_ParametersChanged);

			this.output = output;
			this.output.ParametersChanged += new EventHandler(output_ParametersChanged);
			MeterOutputParametersChanged();

			// A disabled meter keeps its timers off; OnEnabledChanged starts them later once an
			// output is set.
			if (this.Enabled)
				tmrUIUpdate.Enabled = tmrDestinationUpdate.Enabled = true;
		}
		public void UnInitialize()
		{
			if (output != null)
				output.ParametersChanged -= new EventHandler(output_ParametersChanged);
			tmrUIUpdate.Enabled = tmrDestinationUpdate.Enabled = false;
			output = null;
			// Because output is cleared first, the Enabled change below leaves the timers off.
			this.Enabled = false;
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			p = new Pen(this.ForeColor);
			scaleBrush = new SolidBrush(this.ForeColor);
			this.Invalidate();
		}
		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			if (output != null)
				tmrUIUpdate.Enabled = tmrDestinationUpdate.Enabled = this.Enabled;
			this.Invalidate();
			
		}
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			float y;

			Padding marg = Margin;
			// This local shadows the curve constant and holds the top margin used to offset tick
			// positions.
			float y0 = marg.Top;
			// timer1_Tick invalidates only meterRect, so the scale is cleared and redrawn only
			// when the clip reaches outside the bar area.
			if (!meterRect.Contains(e.ClipRectangle))
			{
				g.Clear(BackColor);

				float tickDistance = totalHeight / tickCount;

				// draw scale
				string[] labelMarkers;
				StringFormat sf = new StringFormat();
				if (RightToLeft == RightToLeft.Yes)
				{
					sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
					labelMarkers = rightToLeftMarkers;
					if (!tickOnLeft)
						sf.Alignment = StringAlignment.Far;
				}
				else
				{
					labelMarkers = leftToRightMarkers;
					if (tickOnLeft)
						sf.Alignment = StringAlignment.Far;
				}
				if (tickOnLeft)
				{
					float xPos = Margin.Left - 3;
					RectangleF rect = new RectangleF(0, 0, Margin.Left - 8, Font.Height);
					// Each even step down the height is mapped back to dB, rounded to a whole
					// label, then mapped forward again so the tick sits exactly at that value.
					// With the defaults and 5 ticks, step 0.6 gives fraction 0.2, which is 24 of
					// 120, so the label is "-24".
					for (float yPos = 0; yPos <= totalHeight; yPos += tickDistance)
					{
						int labelValue = (int)Math.Round(-range*GetInversePoint(yPos/totalHeight));
						y = totalHeight*GetPoint(-labelValue / (float)range) + y0;

						rect.Y = y +	scaleNumberPositionOffset;
						g.DrawLine(p, xPos - 3, y, xPos, y);
						g.DrawString(labelMarkers[labelValue], Font, scaleBrush, rect, sf);
					}
				}
				else
				{
					float xPos = Width - Margin.Right + 3;
					RectangleF rect = new RectangleF(xPos + 5, 0, Margin.Right, Font.Height);
					for (float yPos = 0; yPos <= totalHeight; yPos += tickDistance)
					{
						int labelValue = (int)Math.Round(-range * GetInversePoint(yPos / totalHeight));
						y = totalHeight * GetPoint(-labelValue / (float)range) + y0;
						rect.Y = y + scaleNumberPositionOffset;
						g.DrawLine(p, xPos, y, xPos + 3, y);
						g.DrawString(labelMarkers[labelValue], Font, scaleBrush, rect, sf);
					}
				}
			}

			// With the UI timer off, as when the meter is disabled or uninitialised, only the
			// unlit background is painted.
			if (!tmrUIUpdate.Enabled)
			{
				g.FillRectangle(br2, meterRect);
				return;
			}
			
			h = (float)(-vNum.GetCurrentNumber());
			// The dim brush fills from the top down to the level and the bright brush from the
			// level to the bottom, so the lit part grows upward.
			g.FillRectangle(br2, Margin.Left, Margin.Top, Width - Margin.Horizontal, h);
			g.FillRectangle(br, Margin.Left, Margin.Top + h, Width - Margin.Horizontal, totalHeight-h);

			h = (float)(-pickNum.GetCurrentNumber());
			// The peak line is drawn one pixel above the peak position.
			g.DrawLine(Pens.Black, Margin.Left, h + Margin.Top - 1, meterRect.Right - 1, h + Margin.Top - 1);

			h = (float)(-vSlowNum.GetCurrentNumber());
			// A 5-pixel strip ends at the slow level and is kept from starting above the control's
			// top edge.
			g.FillRectangle(pickDelayBrush, Margin.Left, Math.Max(0, h + Margin.Top - 5), Width - Margin.Horizontal, 5);

		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			UpdateBrush();
			UpdateMeterRectangle();
			this.Invalidate();
		}
		protected override void OnMarginChanged(EventArgs e)
		{
			UpdateBrush();
			UpdateMeterRectangle();
			this.Invalidate();
		}
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			base.OnRightToLeftChanged(e);
			this.Invalidate();
		}
		/// <summary>
		/// Left empty so the background is not erased before each paint; the fills in OnPaint cover
		/// the meter area themselves.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}
		#region Handlers
		void tmrDistanceUpdate_Tick(object sender, EventArgs e)
		{
			// RMS drives both the bar and the slow marker; the maximum peak drives the peak line.
			float pp = -GetPointPixelBySampleValue(output.GetRmsValue());
			vNum.SetValue(pp);
			vSlowNum.SetValue(pp);
			pp = -GetPointPixelBySampleValue(output.GetMaxPeak());
			pickNum.SetValue(pp);
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			this.Invalidate(meterRect, false);
		}

		private void Meter_Load(object sender, EventArgs e)
		{
			UpdateBrush();
		}
		void output_ParametersChanged(object sender, EventArgs e)
		{
			MeterOutputParametersChanged();
		}
		#endregion
		#region Utilities
		/// <summary>
		/// Converts a sample magnitude to pixels from the top: dBFS = 20·log10(value / fullRange),
		/// divided by Range to give a fraction, then curved. For 16-bit output, 3277 / 32768 is
		/// about -20 dB, fraction 1/6, which lands at half height. Zero and values below Range
		/// clamp to totalHeight.
		/// </summary>
		float GetPointPixelBySampleValue(float sampleValue)
		{
			if (sampleValue < 0)
			{
				return totalHeight;
			}
			return (float)Math.Min(GetPoint((float)(20 * Math.Log10(sampleValue / fullRange) / Range)) * totalHeight, totalHeight);
		}
		void CalculateX0()
		{
			x0 = (float)CriticalRange / (float)Range;
		}
		/// <summary>
		/// Square-root curve through (0,0), (x0,y0) and (1,1): fractions up to x0 fill the top half
		/// and the rest fill the bottom half. With x0 = 1/6, fraction 0.5 (-60 dB) gives 0.5 +
		/// 0.5·sqrt(1/3)/sqrt(5/6), about 0.82.
		/// </summary>
		float GetPoint(float linear)
		{
			double y0m = 1 - y0;
			if (linear >= x0)
			{
				return (float)(y0 * Math.Pow(linear - x0, y0m) / Math.Pow(1 - x0, y0m) + y0);
			}
			return (float)(-y0 * Math.Pow(x0 - linear, y0m) / Math.Pow(x0, y0m) + y0);
		}

		/// <summary>
		/// Inverts GetPoint for y0 = 0.5 by squaring where GetPoint takes the square root.
		/// </summary>
		float GetInversePoint(float nonLinear)
		{
			if (nonLinear >= y0)
        	{
				return (float)(Math.Pow((nonLinear - y0) / y0, 2) * (1 - x0) + x0);
        	}
			return (float)(x0 - Math.Pow((y0 - nonLinear) / y0, 2) * x0);
		}
		void MeterOutputParametersChanged()
		{
			// For example, 2 bytes per sample gives 2^15 = 32768.
			fullRange = Math.Pow(2, output.BytesPerSample * 8 - 1);
		}

		void UpdateBrush()
		{
			if (br != null)
			{
				br.Dispose();
				br2.Dispose();
			}
			// totalHeight is set only here, so every resize or margin change must pass through
			// UpdateBrush before painting.
			totalHeight = 
				Height

				- Margin.Vertical
				;
			pickNum.InitialNumber = vSlowNum.InitialNumber = vNum.InitialNumber = -totalHeight;
			UpdateGravities();

			// Factors 0,0,1,1 at positions 0,tmp,tmp,1 make a hard switch: the critical colour
			// above tmp and the normal colour below it, with no gradient between them.
			Blend blend = new Blend(4);
			blend.Factors = new float[] { 0F, 0.0f, 1f, 1f };

			// CriticalRange / Range equals x0 once CalculateX0 has run, so this is GetPoint(x0),
			// which is y0.
			float tmp = GetPoint(CriticalRange / (float)Range);

			blend.Positions = new float[] { 0, tmp, tmp, 1f };

			br = new LinearGradientBrush(
				new Rectangle(
					Margin.Left,
					Margin.Top,
					Width - Margin.Horizontal,
					(int)totalHeight),
					criticalRangeColor, normalRangeColor, LinearGradientMode.Vertical);
			br2 = new LinearGradientBrush(
				new Rectangle(
					Margin.Left,
					Margin.Top,
					Width - Margin.Horizontal,
					(int)totalHeight),
					criticalRangeBackColor, normalRangeBackColor, LinearGradientMode.Vertical);

			br.Blend = blend;
			br2.Blend = blend;
			br2.GammaCorrection = true;
		}
		void UpdateMeterRectangle()
		{
			meterRect = new Rectangle(Margin.Left, Margin.Top, Width - Margin.Horizontal, Height - Margin.Vertical);

		}
		void UpdateGravities()
		{
			// Fall rates scale with meter height. A 463-pixel meter gives 0.03 for the bar, a
			// third of that for the peak line and a sixth for the slow marker.
			float hpp = totalHeight * 0.03f / 463;
			vNum.G = hpp;
			pickNum.G = hpp / 3;
			pickNum.FastRiseFactor = 3;
			vSlowNum.G = hpp / 6;
			vSlowNum.FastRiseFactor = 20;
		}
		#endregion
		#region Properties
		[System.ComponentModel.Browsable(false)]
		public MeterOutput MeterOutput
		{
			get { return output; }
		}
		[System.ComponentModel.DefaultValue(false)]
		public bool TickOnLeft
		{
			get { return tickOnLeft; }
			set
			{
				if (value == tickOnLeft)
					return;
				tickOnLeft = value;
				this.Invalidate();
			}
		}
		[System.ComponentModel.DefaultValue(5)]
		public int TickCount
		{
			get { return tickCount; }
			set
			{
				if (tickCount == value)
					return;
				tickCount = value;
				this.Invalidate();
			}
		}
		[System.ComponentModel.DefaultValue(-7)]
		public int ScaleNumberPositionOffset
		{
			get { return scaleNumberPositionOffset; }
			set
			{
				if (value == scaleNumberPositionOffset)
					return;
				scaleNumberPositionOffset = value;
				this.Invalidate();
			}
		}
		[System.ComponentModel.DefaultValue(-120)]
		public int Range
		{
			get { return range; }
			set
			{
				if (range == value)
					return;
				// Range must be -10 dB or lower. The markers, x0 and brushes all depend on it, and
				// CalculateX0 runs before UpdateBrush so the colour split uses the new x0.
				if (value > -10)
					throw new ArgumentException("Range cannot be larger than -10;");
				range = value;
				UpdateMarkers();
				CalculateX0();
				UpdateBrush();
				this.Invalidate();
			}
		}
		[System.ComponentModel.DefaultValue(-20)]
		public int CriticalRange
		{
			get { return criticalRange; }
			set
			{
				if (criticalRange == value)
					return;
				// CriticalRange must be -5 dB or lower.
				if (value > -5)
					throw new ArgumentException("Redrange cannot be larger than -5");
				criticalRange = value;
				CalculateX0();
				UpdateBrush();
				this.Invalidate();
			}
		}
		[System.ComponentModel.DefaultValue(0.008f)]
		public float Acceleration
		{
			get { return vNum.G; }
			set { vNum.G = value; }
		}
		[System.ComponentModel.DefaultValue(typeof(Color), "Lime")]
		public Color NormalRangeColor
		{
			set
			{
				if(value.Equals(normalRangeColor))
					return;
				normalRangeColor = value;
				UpdateBrush();
			}
			get { return normalRangeColor; }
		}
		[System.ComponentModel.DefaultValue(typeof(Color), "Red")]
		public Color CriticalRangeColor
		{
			set 
			{
				if (value.Equals(criticalRangeColor))
					return;
				criticalRangeColor = value;
				UpdateBrush();
			}
			get { return criticalRangeColor; }
		}
		[System.ComponentModel.DefaultValue(typeof(Color), "141,121,121")]
		public Color CriticalRangeBackColor
		{
			set
			{
				if (value.Equals(criticalRangeBackColor))
					return;
				criticalRangeBackColor = value;
				UpdateBrush();
				this.Invalidate();
			}
			get { return criticalRangeBackColor; }
		}
		[System.ComponentModel.DefaultValue(typeof(Color), "121,141,121")]
		public Color NormalRangeBackColor
		{
			set
			{
				if (value.Equals(normalRangeBackColor))
					return;
				normalRangeBackColor = value;
				UpdateBrush();
				this.Invalidate();
			}
			get { return normalRangeBackColor; }
		}
		[System.ComponentModel.DefaultValue(typeof(Color), "176,166,0")]
		public Color PickDelayColor
		{
			get { return pickDelayColor; }
			set
			{
				if (pickDelayColor == value)
					return;
				pickDelayColor = value;
				// The old brush is disposed before it is replaced.
				if(pickDelayBrush!=null)
					pickDelayBrush.Dispose();
				pickDelayBrush = new SolidBrush(value);
				this.Invalidate();
			}
		}
		#endregion
	}
}
