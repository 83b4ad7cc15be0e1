/*
 * A TableLayoutPanel whose visible shape is cut to a rectangle with optionally rounded corners,
 * with an optional two-colour linear gradient fill. Designer-style properties only store the
 * corner flags, corner sizes and gradient settings. OnPaint reads them on every paint, builds a
 * closed outline, assigns it as the control's Region so everything outside is clipped, and then
 * paints the gradient if it is enabled. Setting a property does not repaint the control, so a
 * change shows up on the next paint.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace AmazonEC2Monitoring
{
    internal class RoundedBorderTableLayoutPanel : TableLayoutPanel
    {
        private Color topColor;
        private Color bottomColor;
        private bool topLeftRound = true;
        private bool topRightRound = true;
        private bool bottomLeftRound = true;
        private bool bottomRightRound = true;
        /// <summary>
        /// Each size is used both as the side of the square that bounds the corner arc and as the
        /// distance the adjoining straight edges are inset from that corner.
        /// </summary>
        private short topLeftCircleRadius = 10;
        private short topRightCircleRadius = 10;
        private short bottomLeftCircleRadius = 10;
        private short bottomRightCircleRadius = 10;
        /// <summary>
        /// When false, OnPaint only reshapes the control and the background comes from the base
        /// painting.
        /// </summary>
        private bool gradientModeEnabled = false;
        private LinearGradientMode gradientMode = LinearGradientMode.Vertical;       
        
        public RoundedBorderTableLayoutPanel()
        {
            // User painting, with all painting in WM_PAINT and double buffering, lets OnPaint draw
            // the background itself and reduces flicker when the region and gradient are redrawn.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                          ControlStyles.OptimizedDoubleBuffer, true);
            // Both gradient colours start as the background colour at construction time, so
            // enabling the gradient without setting them gives a flat fill.
            topColor = this.BackColor;
            bottomColor = this.BackColor;
        }

        public bool GradientModeEnabled
        {
            set
            {
                gradientModeEnabled = value;
            }
            get
            {
                return gradientModeEnabled;
            }
        }

        public LinearGradientMode GradientMode
        {
            set
            {
                gradientMode = value;
            }
            get
            {
                return gradientMode;
            }
        }

        public Color TopColor
        {
            get
            {
                return topColor;
            }
            set
            {
                topColor = value;
            }
        }

        public Color BottomColor
        {
            get
            {
                return bottomColor;
            }
            set
            {
                bottomColor = value;
            }
        }

        public short TopLeftCircleRadius
        {
            set
            {
                topLeftCircleRadius = value;
            }
            get
            {
                return topLeftCircleRadius;
            }
        }

        public short TopRightCircleRadius
        {
            set
            {
                topRightCircleRadius = value;
            }
            get
            {
                return topRightCircleRadius;
            }
        }

        public short BottomLeftCircleRadius
        {
            set
            {
                bottomLeftCircleRadius = value;
            }
            get
            {
                return bottomLeftCircleRadius;
            }
        }

        public short BottomRightCircleRadius
        {
            set
            {
                bottomRightCircleRadius = value;
            }
            get
            {
                return bottomRightCircleRadius;
            }
        }

        public bool TopLeftRound
        {
            set
            {
                topLeftRound = value;
            }
            get
            {
                return topLeftRound;
            }
        }

        public bool TopRightRound
        {
            set
            {
                topRightRound = value;
            }
            get
            {
                return topRightRound;
            }
        }

        public bool BottomLeftRound
        {
            set
            {
                bottomLeftRound = value;
            }
            get
            {
                return bottomLeftRound;
            }
        }

        public bool BottomRightRound
        {
            set
            {
                bottomRightRound = value;
            }
            get
            {
                return bottomRightRound;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            // The outline is traced counterclockwise: down the left edge, right along the bottom,
            // up the right edge, then left along the top. With a corner's flag off, its edges run
            // all the way to that corner.
            int h = this.Height, w = this.Width;
            int leftStartX = 0, leftStartY = 0, leftEndX = 0, leftEndY = this.Height;
            int bottomStartX = 0, bottomStartY = this.Height, bottomEndX = this.Width, bottomEndY = this.Height;
            int rightStartX = this.Width, rightStartY = this.Height, rightEndX = this.Width, rightEndY = 0;
            int topStartX = this.Width, topStartY = 0, topEndX = 0, topEndY = 0;

            GraphicsPath path = new GraphicsPath();
            // Example: for a 200 by 100 panel with every corner rounded at size 10, the edges
            // become (0,10)-(0,90), (10,100)-(190,100), (200,90)-(200,10) and (190,0)-(10,0).
            if (topLeftRound)
            {
                leftStartY = topLeftCircleRadius;
                topEndX = topLeftCircleRadius;
            }
            if (bottomLeftRound)
            {
                leftEndY = h - bottomLeftCircleRadius;
                bottomStartX = bottomLeftCircleRadius;
            }
            if (bottomRightRound)
            {
                bottomEndX = this.Width - bottomRightCircleRadius;
                rightStartY = this.Height - bottomRightCircleRadius;
            }
            if (topRightRound)
            {
                rightEndY = topRightCircleRadius;
                topStartX = this.Width - topRightCircleRadius;
            }

            // GDI+ angles are measured clockwise from the positive x-axis, so a negative sweep
            // turns counterclockwise. This arc goes from the top of its bounding square to its
            // left side. Any gap between an arc's end and the next line's start is joined by a
            // straight segment in the same figure.
            if (topLeftRound)
            {
                path.AddArc(new Rectangle(0, 0, topLeftCircleRadius, topLeftCircleRadius), -90, -90);
            }
            path.AddLine(new Point(leftStartX, leftStartY), new Point(leftEndX, leftEndY));
            if (bottomLeftRound)
            {
                path.AddArc(new Rectangle(0, h - bottomLeftCircleRadius, bottomLeftCircleRadius, bottomLeftCircleRadius), 180, -90);
            }
            path.AddLine(new Point(bottomStartX, bottomStartY), new Point(bottomEndX, bottomEndY));
            if (bottomRightRound)
            {
                // -270 is the same direction as 90, the bottom of the square, and the arc sweeps
                // back to its right side at 0.
                path.AddArc(new Rectangle(w - bottomRightCircleRadius, h - bottomRightCircleRadius, bottomRightCircleRadius, bottomRightCircleRadius), -270, -90);
            }
            path.AddLine(new Point(rightStartX, rightStartY), new Point(rightEndX, rightEndY));
            if (topRightRound)
            {
                path.AddArc(w - topRightCircleRadius, 0, topRightCircleRadius, topRightCircleRadius, 0, -90);
            }
            path.AddLine(new Point(topStartX, topStartY), new Point(topEndX, topEndY));
            // Closing the figure joins the end of the top edge back to the start of the top-left
            // arc.
            path.CloseFigure();
            // A new Region is assigned on every paint, so the shape follows size changes, and
            // painting outside it is clipped.
            this.Region = new Region(path);
            path.Dispose();

            if (gradientModeEnabled)
            {
                var rect = new Rectangle(0, 0, this.Width, this.Height);
                // The gradient covers the full client rectangle. The region set above clips the
                // corners away.
                var gradient = new LinearGradientBrush(new Rectangle(0, 0, this.Width, this.Height), this.topColor, this.bottomColor, this.gradientMode);
                g.FillRectangle(gradient, rect);
                gradient.Dispose();
            }
        }
    }
}
