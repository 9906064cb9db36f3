/*
 * Draws progress as a bar filled from the left, either solid or clipped to a row of equal blocks.
 * UpdateRectangles splits the width into blockCount rectangles and builds a clip path from them.
 * Resize only sets a dirty flag, so that rebuild happens later in OnPaint or in a Maximum, Minimum
 * or Value set. OnPaint fills the optional dark background, then scales value between minimum and
 * maximum to a width, which blocked mode snaps down to whole blocks.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace LanroTia
{
    public class ProgressBar : UserControl
    {
        int blockCount = 20;
        int maximum = 100;
        const int blockDistance = 2;

        [DefaultValue(typeof(Color), "Transparent")]
        public Color DarkBackColor
        {
            get { return darkBrush.Color; }
            set
            {
                if (value == darkBrush.Color)
                {
                    return;
                }
                // The getter reads the color back from this brush, so the brush is the only place
                // the dark color is kept.
                darkBrush = new SolidBrush(value);
                Invalidate();
            }
        }

        [DefaultValue(100)]
        public int Maximum
        {
            get { return maximum; }
            set
            {
                // Resize only marks the rectangles dirty; they are rebuilt on the next paint or
                // the next Maximum, Minimum or Value set.
                if (rectanglesAreDirty) UpdateRectangles();
                if (value == maximum)
                {
                    return;
                }
                maximum = value;
                Invalidate();
            }
        }

        [DefaultValue(0)]
        public int Minimum
        {
            get { return minimum; }
            set
            {
                if (rectanglesAreDirty) UpdateRectangles();
                if (value == minimum)
                {
                    return;
                }
                minimum = value;
                Invalidate();
            }
        }
        public int Value
        {
            get { return value; }
            set
            {
                if (rectanglesAreDirty) UpdateRectangles();
                if (value == this.value)
                {
                    return;
                }
                this.value = value;
                Invalidate();
            }
        }

        SolidBrush darkBrush = new SolidBrush(Color.Transparent);

        public int BlockCount
        {
            get { return blockCount; }
            set
            {
                if (blockCount == value)
                {
                    return;
                }
                blockCount = value;
                // Rects and path depend on blockCount, so they are rebuilt at once rather than
                // marked dirty.
                UpdateRectangles();
                Invalidate();
            }
        }

        ProgressStyle style;
        public ProgressStyle Style
        {
            get { return style; }
            set
            {
                // Unlike the other setters, this one has no equality check and always repaints.
                style = value;
                Invalidate();
            }
        }

        int value;
        int minimum;
        float blockWidth;
        SolidBrush brush;
        RectangleF[] rects;
        bool rectanglesAreDirty;
        GraphicsPath path;
        IContainer components;

        public ProgressBar()
        {
            InitializeComponent();
            // OnPaint fills the bar with this brush, and the ForeColorChanged handler replaces it.
            brush = new SolidBrush(ForeColor);
            UpdateRectangles();
        }

        void UpdateRectangles()
        {
            // Each block gets an equal share of the width, for example 150 pixels and 20 blocks
            // give 7.5 pixels per block.
            blockWidth = (float)Width / (float)blockCount;
            path = new GraphicsPath();
            rects = new RectangleF[blockCount];
            for (int i = 0; i < blockCount; i++)
            {
                // Subtracting blockDistance leaves a 2-pixel gap after each block, so a 7.5-pixel
                // slot draws 5.5 pixels.
                rects[i] = new RectangleF
                (
                    i * blockWidth,
                    0f,
                    blockWidth - blockDistance,
                    Height
                );
            }
            path.AddRectangles(rects);

            rectanglesAreDirty = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            if (rectanglesAreDirty) UpdateRectangles();
            // Clipping to the block path makes both fills below show only inside the blocks,
            // leaving the gaps unpainted.
            if (style == ProgressStyle.Blocked)
                g.SetClip(path);

            // Only e.ClipRectangle, the area being repainted, is filled, and a Transparent color
            // skips the fill.
            if (darkBrush.Color != Color.Transparent)
                g.FillRectangle(darkBrush, e.ClipRectangle);

            // For example, value 50 in 0..100 on a 150-pixel control gives 75; float division by
            // zero here does not throw.
            float newWidth = (float)(value - minimum) / (float)(maximum - minimum) * Width;
            if (style == ProgressStyle.Blocked)
            {
                // Removing the remainder rounds down to whole blocks: with 7.5-pixel blocks, 80
                // becomes 75 (ten blocks) and 75 stays 75.
                newWidth = newWidth - (newWidth % blockWidth);
            }
            if (maximum - minimum != 0) //Protect for Divide by zero
    
                g.FillRectangle(brush, 0f, 0f, newWidth, Height);
        }

        private void ProgressBar_ForeColorChanged(object sender, System.EventArgs e)
        {
            // Keeps the fill brush in step with ForeColor.
            brush = new SolidBrush(ForeColor);
        }

        private void ProgressBar_Resize(object sender, System.EventArgs e)
        {
            // Rebuilding is deferred until the next paint or value change, so repeated resizes do
            // not each rebuild the path.
            rectanglesAreDirty = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ProgressBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "ProgressBar";
            this.Size = new System.Drawing.Size(150, 16);
            this.Resize += new System.EventHandler(this.ProgressBar_Resize);
            this.ForeColorChanged += new System.EventHandler(this.ProgressBar_ForeColorChanged);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
