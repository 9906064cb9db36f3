/*
 * A panel that clips and paints itself to a rounded, pinched outline. CalculatePaths builds path
 * from corner arcs sized by ShapePadding, joined by three-point curves whose middle points are
 * pulled inward by the pincushion amounts, then shifts it by Margin and makes path2, a slightly
 * enlarged copy that becomes the control's Region. Resizing and padding or pincushion changes
 * rebuild both paths and the region; color and border changes only invalidate. OnPaintBackground
 * fills path with BackColor and strokes the border, and with VerboseAntiAliase it first paints a
 * snapshot of the parent behind the shape.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
namespace LanroTia
{
    public class ShapedContainer : Panel
    {
        /// <summary>
        /// Screen-sized bitmap that receives the parent's rendering while VerboseAntiAliase is on;
        /// null otherwise.
        /// </summary>
        private Bitmap bmp;
        /// <summary>
        /// True only while Parent.DrawToBitmap runs; a paint of this control arriving during that
        /// call returns before drawing anything.
        /// </summary>
        private bool isDrawingOnBitmap;
        /// <summary>
        /// Cached texture brush over the parent snapshot; RefreshRegion nulls it so the next paint
        /// takes a fresh snapshot.
        /// </summary>
        private Brush brush;
        /// <summary>
        /// Outline that is filled and stroked; path2 is its enlarged copy used for Region.
        /// </summary>
        private GraphicsPath path;
        private GraphicsPath path2;
        private bool verboseAntiAliase;
        /// <summary>
        /// Shadows the base BackColor, which stays Transparent; this color only fills the shape.
        /// </summary>
        private Color backColor;
        private float verticalPincushion;
        private float horizontalPincushion;
        private int borderWidth;
        private System.ComponentModel.IContainer components;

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
            // 
            // ShapedContainer
            // 
            this.Name = "ShapedContainer";
            this.Size = new System.Drawing.Size(356, 158);
            this.ResumeLayout(false);

        }
        private Color borderColor = Color.Black;

        private Padding shapePadding = new Padding(0);

        /// <summary>
        /// Small translation applied to path before stroking borders wider than one pixel; its
        /// horizontal sign follows RightToLeft.
        /// </summary>
        private Matrix m = new Matrix();

        public ShapedContainer()
        {
            InitializeComponent();
            this.DoubleBuffered = true;
            // The base color stays transparent so only the filled shape shows the color set
            // through BackColor.
            base.BackColor = Color.Transparent;
            // Resizing must rebuild the region, since the outline is computed from Width and
            // Height.
            this.Resize += new EventHandler(ShapedContainer_Resize);
            this.BackColorChanged += new EventHandler(ShapedContainer_BackColorChanged);
            UpdateBorderTransformMatrix();
        }

        [DefaultValue(typeof(Color), "Black")]
        public Color BorderColor
        {
            get { return borderColor; }
            set
            {
                borderColor = value;
                Invalidate();
            }
        }

        [DefaultValue(0)]
        public int BorderWidth
        {
            get
            {
                return borderWidth;
            }
            set
            {
                borderWidth = value;
                Invalidate();
            }
        }

        public new Color BackColor
        {
            get
            {
                return backColor;
            }
            set
            {
                backColor = value;
                // The event is raised by hand because this property hides the base one and never
                // changes the base color; the handler invalidates.
                OnBackColorChanged(EventArgs.Empty);
            }
        }

        [DefaultValue(false)]
        public bool VerboseAntiAliase
        {
            get
            {
                return verboseAntiAliase;
            }
            set
            {
                verboseAntiAliase = value;
                // The bitmap is allocated once at primary-screen size when turned on and the
                // reference dropped when turned off.
                if (value && bmp == null)
                {
                    bmp = new Bitmap(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height);
                }
                if (!value && bmp != null)
                {
                    bmp = null;
                }
            }
        }

        [DefaultValue(0)]
        public float HorizontalPincushion
        {
            get
            {
                return horizontalPincushion;
            }
            set
            {
                // Equal values return early so the region is not rebuilt needlessly.
                if (horizontalPincushion == value)
                {
                    return;
                }
                horizontalPincushion = value;
                RefreshRegion();
                Invalidate();
            }
        }

        [DefaultValue(0)]
        public float VerticalPincushion
        {
            get
            {
                return verticalPincushion;
            }
            set
            {
                if (verticalPincushion == value)
                {
                    return;
                }
                verticalPincushion = value;
                RefreshRegion();
                Invalidate();
            }
        }
        [DefaultValue(typeof(Padding), "0;0;0;0")]
        public Padding ShapePadding
        {
            get
            {
                return shapePadding;
            }
            set
            {
                if (shapePadding.Equals(value))
                {
                    return;
                }
                shapePadding = value;
                ShapePaddingChanged();
            }
        }
        /// <summary>
        /// Each read returns a new Region over the unenlarged path, computing the path first if
        /// needed; the caller owns the returned region.
        /// </summary>
        public Region ShapeRegion
        {
            get
            {
                if (path == null)
                {
                    CalculatePaths();
                }
                return new Region(path);
            }
        }
        private void ShapePaddingChanged()
        {
            RefreshRegion();
            Invalidate();
        }

        private void UpdateBorderTransformMatrix()
        {
            // Reset before translating so repeated RightToLeft changes do not accumulate offsets.
            m.Reset();
            if (RightToLeft == RightToLeft.Yes)
            {
                m.Translate(-0.5f, -0.2f);
            }
            else
            {
                m.Translate(0.5f, -0.2f);
            }
        }

        private void CalculatePaths()
        {
            SetStyle(
                ControlStyles.UserPaint |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer,
                true);
            path = new GraphicsPath();

            // Each padding side acts as a corner radius: the arc rectangles below are twice the
            // padding in size.
            int pl = shapePadding.Left;
            int pr = shapePadding.Right;
            int pb = shapePadding.Bottom;
            int pt = shapePadding.Top;

            // Margin is subtracted here and added back as a translation below, so the shape sits
            // inside the margins; for example Width 356 with 3 px side margins gives w 350
            // spanning x 3 to 353.
            float h = Height - Margin.Vertical;
            float w = Width - Margin.Horizontal;

            // With Left 10 and Top 6 padding the top-left ellipse box is 20 by 12 at the origin,
            // and its quarter from 180 to 270 degrees ends at (10, 0), where the top curve starts.
            RectangleF cornerTLBefore = new RectangleF(0, 0, 2 * pl, 2 * pt);
            RectangleF cornerTRBefore = new RectangleF(w - 2 * pr, 0, 2 * pr, 2 * pt);
            RectangleF cornerBLBefore = new RectangleF(0, h - 2 * pb, 2 * pl, 2 * pb);
            RectangleF cornerBRBefore = new RectangleF(w - 2 * pr, h - 2 * pb, 2 * pr, 2 * pb);
            // Each edge curve runs between neighbouring arc ends and bends through its midpoint;
            // with a pincushion of 0 the three points are collinear and the edge is straight,
            // while a positive value pulls the midpoint inward.
            PointF[] topBefore = new PointF[]{
                new PointF(pl, 0),
                new PointF(w / 2, verticalPincushion),
                new PointF(w - pr, 0),
            };
             PointF[] rightBefore = new PointF[]{
		        new PointF(w, pt),
		        new PointF(w - horizontalPincushion, h / 2),
		        new PointF(w, h - pb)
            };
            // Bottom and left points run in reverse so the whole outline is traced clockwise, each
            // segment starting where the previous one ended.
            PointF[] bottomBefore = new PointF[]{
	            new PointF(w - pr, h),
	            new PointF(w / 2, h - verticalPincushion),
	            new PointF(pl, h)
            };
            PointF[] leftBefore = new PointF[]{
		        new PointF(0, h - pb),
		        new PointF(horizontalPincushion, h / 2),
		        new PointF(0, pt)
            };

            // top left arc  
            if (cornerTLBefore.Width != 0 && cornerTLBefore.Height != 0)
            {
                path.AddArc(cornerTLBefore, 180, 90);
            }
            path.AddCurve(topBefore);

            // top right arc  
            if (cornerTRBefore.Width != 0 && cornerTRBefore.Height != 0)
            {
                path.AddArc(cornerTRBefore, -90, 90);
            }
            path.AddCurve(rightBefore);

            // bottom right arc 
            if (cornerBRBefore.Width != 0 && cornerBRBefore.Height != 0)
            {
                path.AddArc(cornerBRBefore, 0, 90);
            }
            path.AddCurve(bottomBefore);

            // bottom left arc 
            if (cornerBLBefore.Width != 0 && cornerBLBefore.Height != 0)
            {
                path.AddArc(cornerBLBefore, 90, 90);
            }
            path.AddCurve(leftBefore);


            // Closing the figure joins the left curve's end back to the start.
            path.CloseFigure();
            Matrix mtx = new Matrix();
            mtx.Translate(Margin.Left, Margin.Top);
            path.Transform(mtx);
            // path2 is scaled about (w/2, h/2) by (w+2)/w and (h+2)/h, so with zero margin it
            // reaches about one pixel past path on each side; for w 350 the horizontal factor is
            // 352/350.
            path2 = (GraphicsPath)path.Clone();
            mtx.Reset();
            mtx.Translate(-w / 2, -h / 2);
            mtx.Scale((w + 2f) / w, (h + 2f) / h, MatrixOrder.Append);
            mtx.Translate(w / 2, h / 2, MatrixOrder.Append);
            path2.Transform(mtx);
        }

        private void RefreshRegion()
        {
            // Dropping the brush forces a new parent snapshot, since the shape and its
            // surroundings may have changed.
            brush = null;
            CalculatePaths();

            // Clipping to the enlarged path2 keeps the edge pixels of the filled path inside the
            // region.
            Region = new Region(path2);
        }

        private void ShapedContainer_Resize(object sender, EventArgs e)
        {
            RefreshRegion();
        }

        private void ShapedContainer_BackColorChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            UpdateBorderTransformMatrix();
            base.OnRightToLeftChanged(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // On the first paint before any resize, paths, bitmap and region are built here.
            if (path == null)
            {
                CalculatePaths();

                if (verboseAntiAliase)
                {
                    bmp = new Bitmap(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height);
                }

                Region = new Region(path2);
            }

            if (isDrawingOnBitmap)
            {
                return;
            }



            if (DesignMode && path2 == null)
            {
                CalculatePaths();
            }

            // The snapshot is taken only at run time with a parent and only when no cached brush
            // exists.
            if (!DesignMode && Parent != null && verboseAntiAliase)
            {
                if (brush == null)
                {
                    // This local hides the property: it is half the parent's non-client width,
                    // e.g. Width 300 with client width 284 gives 8, and it is used to line the
                    // snapshot up under this control.
                    int BorderWidth = (Parent.Width - Parent.ClientRectangle.Width) / 2;
                    isDrawingOnBitmap = true;
                    Parent.DrawToBitmap(bmp, Parent.ClientRectangle);
                    isDrawingOnBitmap = false;
                    TextureBrush textureBrush = new TextureBrush(bmp);
                    // The vertical offset subtracts Top plus the parent's non-client height beyond
                    // one border width.
                    textureBrush.TranslateTransform(-1 * Left - BorderWidth, -1 * Top - (Parent.Height - Parent.ClientRectangle.Height - BorderWidth));
                    brush = textureBrush;
                }
                // The snapshot is painted on every paint, not only when it is taken.
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
            else
            {
                base.OnPaintBackground(e);
            }


            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.FillPath(new SolidBrush(BackColor), path);


            // Borders wider than one pixel are stroked with path shifted by m, then shifted back
            // by inverting m, transforming and inverting again, so both path and m end unchanged.
            if (borderWidth != 0)
            {
                Pen p = new Pen(new SolidBrush(borderColor));
                p.Alignment = PenAlignment.Center;
                p.Width = (float)borderWidth;
                if (borderWidth > 1)
                {
                    path.Transform(m);
                    e.Graphics.DrawPath(p, path);
                    m.Invert();
                    path.Transform(m);
                    m.Invert();
                }
                else
                {
                    e.Graphics.DrawPath(p, path);
                }
            }
        }
    }
}
