/*
 * Paints a panel's background as a two-colour linear gradient with optional border lines on chosen
 * edges, and swaps in hover colours while the pointer is over it. OnPaintBackground hands each
 * repaint to the virtual OnDrawBackGround, which picks a colour pair, fills the whole control and
 * then draws one line for each edge that BorderLineStyle names. Property setters store the value
 * and repaint once the control is created. Mouse enter and leave toggle m_mouseEnter and repaint,
 * and every resize repaints so the gradient is rebuilt at the new size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zallavia.Utility.Windows.Forms
{
    public class GradiantPanel : System.Windows.Forms.Panel
    {
        #region Component Designer generated code
        private System.ComponentModel.Container components;
        #endregion

        /// <summary>
        /// Set by OnMouseEnter and cleared by OnMouseLeave, but only while MouseOver is true;
        /// OnDrawBackGround reads it to choose the hover colours.
        /// </summary>
        protected bool m_mouseEnter;
        /// <summary>
        /// Decides which edges get a line; the None value turns the border off entirely through the
        /// Border property.
        /// </summary>
        protected BorderLineStyle m_borderLineStyle;

        private LinearGradientMode linearGradiantMode = LinearGradientMode.Vertical;
        private Color gradiantColor1 = Color.FromArgb(255, 255, 255);
        private Color gradiantColor2 = Color.FromArgb(235, 235, 235);
        private Color borderColor = Color.Gray;

        /// <summary>
        /// When false, hover tracking stops and the plain or selected colours are used.
        /// </summary>
        private bool mouseOver = true;
        private Color mouseOverColor1 = Color.FromArgb(194, 207, 229);
        private Color mouseOverColor2 = Color.FromArgb(194, 207, 229);
        private Color selectedColor1 = Color.FromArgb(226, 229, 238);
        private Color selectedColor2 = Color.FromArgb(226, 229, 238);
        private Color selectedOverColor1 = Color.FromArgb(153, 175, 212);
        private Color selectedOverColor2 = Color.FromArgb(153, 175, 212);
        protected int m_borderWidth = 1;

        public GradiantPanel(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
            // Double buffering composes each full repaint off-screen, which matters because hover
            // and resize call Refresh on the whole control.
            this.SetStyle(ControlStyles.DoubleBuffer, true);

        }
        public GradiantPanel()
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.DoubleBuffer, true);

        }

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    // Release the designer's resources
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        void InitializeComponent()
        {
            components = new Container();
        }
        #endregion

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            OnDrawBackGround(e.Graphics, e.ClipRectangle, mouseOver, m_mouseEnter, this.Border, false);
        }
        /// <summary>
        /// Virtual, so subclasses can change the look or pass selected as true; any exception
        /// raised while filling or drawing is caught and dropped, leaving whatever was already
        /// painted.
        /// </summary>
        protected virtual void OnDrawBackGround(Graphics gr, Rectangle clip, bool mouseOver, bool mouseEnter, bool border, bool selected)
        {
            try
            {


                // The pair is chosen in this order: selected with the pointer over a tracking
                // panel gives SelectedOver, selected alone gives Selected, unselected with the
                // pointer over gives MouseOver, and otherwise the Gradiant pair is used. For
                // example, selected false, MouseOver true and m_mouseEnter true give
                // MouseOverColor1 and MouseOverColor2.
                Color bgc1 = selected ? MouseOver && m_mouseEnter ? SelectedOverColor1 : SelectedColor1 : MouseOver && m_mouseEnter ? MouseOverColor1 : GradiantColor1;
                Color bgc2 = selected ? MouseOver && m_mouseEnter ? SelectedOverColor2 : SelectedColor2 : MouseOver && m_mouseEnter ? MouseOverColor2 : GradiantColor2;

                // The rectangle covers the whole control rather than the clip area, so the
                // gradient's ends stay fixed to the control's edges however small the repainted
                // region is.
                Rectangle rec = new Rectangle(0, 0, this.Width, this.Height);

                // With the default Vertical mode, the first colour sits at the top and the second
                // at the bottom; by default that is white fading to a pale grey.
                Brush br = new LinearGradientBrush(rec, bgc1, bgc2, LinearGradiantMode);
                gr.FillRectangle(br, rec);

                if (border)
                {
                    Pen p = new Pen(this.BorderColor);
                    p.Width = m_borderWidth;

                    // Each test lists every BorderLineStyle value whose edge set includes that
                    // side; for example, LTB appears in the left, top and bottom tests but not the
                    // right one. A new enum value has to be added to each matching test.
                    if (this.BorderLineStyle == BorderLineStyle.LTRB | this.BorderLineStyle == BorderLineStyle.LTR | this.BorderLineStyle == BorderLineStyle.LTB | this.BorderLineStyle == BorderLineStyle.LRB | (this.BorderLineStyle == BorderLineStyle.LT) | (this.BorderLineStyle == BorderLineStyle.LR) | (this.BorderLineStyle == BorderLineStyle.LB) | (this.BorderLineStyle == BorderLineStyle.Left))
                        gr.DrawLine(p, 0, 0, 0, this.Height);

                    if (this.BorderLineStyle == BorderLineStyle.LTRB | this.BorderLineStyle == BorderLineStyle.LTR | this.BorderLineStyle == BorderLineStyle.LTB | this.BorderLineStyle == BorderLineStyle.TRB | (this.BorderLineStyle == BorderLineStyle.LT) | (this.BorderLineStyle == BorderLineStyle.TR) | (this.BorderLineStyle == BorderLineStyle.TB) | (this.BorderLineStyle == BorderLineStyle.Top))
                        gr.DrawLine(p, 0, 0, this.Width, 0);

                    // The right and bottom lines sit on Width - 1 and Height - 1 so a one-pixel
                    // line lands on the last visible column or row; with Width 100 the right line
                    // is at x = 99.
                    if (this.BorderLineStyle == BorderLineStyle.LTRB | this.BorderLineStyle == BorderLineStyle.LTR | this.BorderLineStyle == BorderLineStyle.LRB | this.BorderLineStyle == BorderLineStyle.TRB | (this.BorderLineStyle == BorderLineStyle.LR) | (this.BorderLineStyle == BorderLineStyle.TR) | (this.BorderLineStyle == BorderLineStyle.RB) | (this.BorderLineStyle == BorderLineStyle.Right))
                        gr.DrawLine(p, this.Width - 1, 0, this.Width - 1, this.Height);

                    if (this.BorderLineStyle == BorderLineStyle.LTRB | this.BorderLineStyle == BorderLineStyle.LTB | this.BorderLineStyle == BorderLineStyle.LRB | this.BorderLineStyle == BorderLineStyle.TRB | (this.BorderLineStyle == BorderLineStyle.LB) | (this.BorderLineStyle == BorderLineStyle.TB) | (this.BorderLineStyle == BorderLineStyle.RB) | (this.BorderLineStyle == BorderLineStyle.Bottom))
                        gr.DrawLine(p, 0, this.Height - 1, this.Width, this.Height - 1);

                }
            }
            catch
            {
            }
        }
        public virtual Color GradiantColor1
        {
            set
            {
                gradiantColor1 = value;
                // Refresh is skipped until the control is created, so setting properties during
                // initialisation does not force a repaint; the other setters follow the same
                // pattern.
                if (this.Created) this.Refresh();
            }
            get
            {
                return gradiantColor1;
            }
        }
        public virtual Color GradiantColor2
        {
            set
            {
                gradiantColor2 = value;
                if (this.Created) this.Refresh();
            }
            get
            {
                return gradiantColor2;
            }
        }
        public virtual LinearGradientMode LinearGradiantMode
        {
            set
            {
                linearGradiantMode = value;
                if (this.Created) this.Refresh();

            }
            get
            {
                return linearGradiantMode;
            }
        }
        public virtual bool Border
        {
            get
            {
                return this.BorderLineStyle != BorderLineStyle.None;
            }
        }
        public virtual Color BorderColor
        {
            set
            {
                borderColor = value;
                if (this.Created) this.Refresh();
            }
            get
            {
                return borderColor;
            }
        }
        /// <summary>
        /// Unlike the colour setters, changing this does not repaint; the new value shows at the
        /// next paint.
        /// </summary>
        public virtual bool MouseOver
        {
            set
            {
                this.mouseOver = value;
            }
            get
            {
                return mouseOver;
            }
        }
        public virtual Color MouseOverColor1
        {
            set
            {
                mouseOverColor1 = value;
                if (this.Created) this.Refresh();
            }
            get
            {
                return mouseOverColor1;
            }
        }
        public virtual Color MouseOverColor2
        {
            set
            {
                mouseOverColor2 = value;
                if (this.Created) this.Refresh();
            }
            get
            {
                return mouseOverColor2;
            }
        }
        public virtual Color SelectedColor1
        {
            set
            {
                selectedColor1 = value;
                if (this.Created) this.Refresh();
            }
            get
            {
                return selectedColor1;
            }
        }
        public virtual Color SelectedColor2
        {
            set
            {
                selectedColor2 = value;
                if (this.Created) this.Refresh();
            }
            get
            {
                return selectedColor2;
            }
        }
        public virtual Color SelectedOverColor1
        {
            set
            {
                selectedOverColor1 = value;
                if (this.Created) this.Refresh();
            }
            get
            {
                return selectedOverColor1;
            }
        }
        public virtual Color SelectedOverColor2
        {
            set
            {
                selectedOverColor2 = value;
                if (this.Created) this.Refresh();
            }
            get
            {
                return selectedOverColor2;
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // With tracking off, m_mouseEnter is left unchanged and no repaint happens; the colour
            // choice also requires MouseOver, so a stale true value has no effect.
            if (!MouseOver)
                return;
            m_mouseEnter = true;
            this.Refresh();
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (!MouseOver)
                return;
            m_mouseEnter = false;
            this.Refresh();
        }
        /// <summary>
        /// The gradient brush and edge lines are sized from Width and Height, so the whole control
        /// is repainted rather than only the newly exposed part.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.Refresh();
        }
        public BorderLineStyle BorderLineStyle
        {
            get { return m_borderLineStyle; }
            set
            {
                m_borderLineStyle = value;
                if (this.Created) this.Refresh();
            }
        }
        public int BorderWidth
        {
            get { return m_borderWidth; }
            set
            {
                m_borderWidth = value;
                if (this.Created) this.Refresh();
            }
        }
    }
}
