/*
 * Draws a horizontal bar whose fill is Value percent of the control width. Its color depends on
 * which critical-point band Value falls into, and a hatched overlay is drawn SecondaryValue
 * percent wide. Colors are added in order through Color1 to Color3 and pair by index with
 * CriticalPoints. When the two counts differ, painting draws nothing, and the Load handler throws
 * outside design mode. The Value, SecondaryValue and HatchStyle setters invalidate the control
 * only when the value changes, which leads to a fresh OnPaint.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace LanroTia
{
	public class MultiColorProgressBar : UserControl
	{
		private System.ComponentModel.IContainer components = null;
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
			this.SuspendLayout();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Name = "MultiColorProgressBar";
			this.Size = new System.Drawing.Size(184, 17);
			this.Load += new System.EventHandler(MultiColorProgressBar_Load);
			this.ResumeLayout(false);
		}

        #region Fields

        private List<Color> colors = new List<Color>();

        /// <summary>
        /// Thresholds paired by index with colors. OnPaint uses the color of the lowest index whose
        /// threshold exceeds Value.
        /// </summary>
        private int[] criticalPoints;
        private int value;
        private int secondaryValue;

        private SolidBrush br = new SolidBrush(Color.Transparent);
        private Color c = Color.Transparent;
        private HatchBrush hatchBrush = new HatchBrush(System.Drawing.Drawing2D.HatchStyle.LargeConfetti, Color.Transparent);

        #endregion

        public MultiColorProgressBar()
		{
			InitializeComponent();
		}

        [Browsable(false)]
        public List<Color> Colors
        {
            get { return colors; }
        }

        public Color Color1
        {
            get { return colors.Count > 0 ? colors[0] : Color.Empty; }
            set 
            {
                if (colors.Count == 0)
                    colors.Add(value);
                else
                    colors[0] = value;
            }
        }

        public Color Color2
        {
            get { return colors.Count > 1 ? colors[1] : Color.Empty; }
            set
            {
                // Colors fill in order, so Color2 is ignored until Color1 exists. The same rule
                // gates Color3 on Color2, which means the list never has gaps.
                if (colors.Count < 1)
                    return;
                if (colors.Count == 1)
                    colors.Add(value);
                else
                    colors[1] = value;
            }
        }

        public Color Color3
        {
            get { return colors.Count > 2 ? colors[2] : Color.Empty; }
            set
            {
                if (colors.Count < 2)
                    return;
                if (colors.Count == 2)
                    colors.Add(value);
                else
                    colors[2] = value;
            }
        }

        public int[] CriticalPoints
        {
            get { return criticalPoints; }
            set { criticalPoints = value; }
        }

        [DefaultValue(typeof(HatchStyle), "LargeConfetti")]
        public HatchStyle HatchStyle
        {
            get { return hatchBrush.HatchStyle; }
            set
            {
                if (hatchBrush.HatchStyle == value)
                    return;
                // The field is the only reference to the old brush, so it is disposed before being
                // replaced.
                hatchBrush.Dispose();
                hatchBrush = new HatchBrush(value, Color.Transparent);
                Invalidate();
            }
        }

        public int Value { 
            get { return value; }
            set
            {
                if (this.value == value)
                    return;

                this.value = value;
                Invalidate();
            }
        }

        public int SecondaryValue
        {
            get { return secondaryValue; }
            set
            {
                if (secondaryValue == value)
                    return;

                secondaryValue = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (criticalPoints == null || criticalPoints.Length != colors.Count)
                return;

            // The last color is the fallback when Value reaches no threshold. Example: points
            // {30,70,100}, colors {Green,Yellow,Red}, Value 50: i=2 gives Red, i=1 gives Yellow,
            // i=0 fails (50<30 is false), so the result is Yellow. Value 120 stays Red.
            c = colors[colors.Count - 1];
            for (int i = criticalPoints.Length - 1; i >= 0; --i)
            {
                if (value < criticalPoints[i])
                    c = colors[i];
            }

            br.Color = c;

            // Width is computed in floating point, so partial pixels are kept, e.g. Width 184 and
            // Value 50 give 92.
            e.Graphics.FillRectangle(
                br,
                0f, 0f, 
                Width * value / 100f,
                Height
            );

            // Integer arithmetic truncates here, e.g. Width 184 and SecondaryValue 33 give
            // 6072/100 = 60 pixels.
            e.Graphics.FillRectangle(hatchBrush, new Rectangle(0, 0, Width * secondaryValue / 100, Height)); 
        }

        void MultiColorProgressBar_Load(object sender, EventArgs e)
        {
            if (DesignMode == false)
            {
                // At run time a count mismatch fails at load. In the designer it only suppresses
                // painting.
                if (criticalPoints.Length != colors.Count)
                    throw new ApplicationException("Critical points doesn't match color count.");
            }
        }
    }
}
