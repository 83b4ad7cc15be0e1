/*
 * Draws a panel whose outline can have rounded corners with separate radii, an optional two-colour
 * linear gradient fill and an optional black border. The public properties only store settings.
 * Each paint reads them, rebuilds the outline as a path and clips the control to it by replacing
 * Region, then fills and draws the border inside that clip. A rounded corner shortens its two
 * adjacent straight edges by its radius so that the arcs and lines meet.
 */
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AmazonEC2Monitoring
{
	internal class RoundedBorderPanel : System.Windows.Forms.Panel
	{
		/// <summary>
		/// Gradient end colours, seeded from BackColor in the constructor and read only when
		/// gradient mode is on.
		/// </summary>
		Color topColor;
		Color bottomColor;

		/// <summary>
		/// Releases the component container if one was created, then lets Panel release its own
		/// resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The border is off by default, while the corner flags, edge flags and 10-pixel radii
		/// below default to a fully rounded outline.
		/// </summary>
		bool borderNeeded = false;
		bool topLeftRound = true;
		bool topRightRound = true;
		bool bottomLeftRound = true;
		bool bottomRightRound = true;
		bool topline = true;
		bool leftline = true;
		bool bottomline = true;
		bool rightline = true;
		short topLeftCircleRadius = 10;
		short topRightCircleRadius = 10;
		short bottomLeftCircleRadius = 10;
		short bottomRightCircleRadius = 10;
        bool gradientModeEnabled = false;
        LinearGradientMode gradientMode = LinearGradientMode.Vertical;

        public RoundedBorderPanel()
        {
            // Copies BackColor as it is at construction, so a gradient with unchanged colours
            // looks flat; later BackColor changes do not reach these fields.
            topColor = this.BackColor;
            bottomColor = this.BackColor;
        }

        /// <summary>
        /// Like every property here, the setter only stores the value and requests no repaint, so a
        /// change shows the next time the panel paints.
        /// </summary>
        public bool GradientModeEnabled
        {
            get
            {
                return gradientModeEnabled;
            }
            set
            {
                gradientModeEnabled = value;
            }
        }
        public LinearGradientMode GradientMode
        {
            get
            {
                return gradientMode;
            }
            set
            {
                gradientMode = value;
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
			get
			{
				return topLeftCircleRadius;
			}
			set
			{
				topLeftCircleRadius = value;
			}
		}
		public short TopRightCircleRadius 
		{
			get
			{
				return topRightCircleRadius;
			}
			set
			{
				topRightCircleRadius = value;
			}
		}
		public short BottomLeftCircleRadius 
		{
			get
			{
				return bottomLeftCircleRadius;
			}
			set
			{
				bottomLeftCircleRadius = value;
			}
		}
		public short BottomRightCircleRadius 
		{
			get
			{
				return bottomRightCircleRadius;
			}
			set
			{
				bottomRightCircleRadius = value;
			}
		}
		public bool TopLeftRound 
		{
			get
			{
				return topLeftRound;
			}
			set
			{
				topLeftRound = value;
			}
		}
		public bool TopRightRound 
		{
			get
			{
				return topRightRound;
			}
			set
			{
				topRightRound = value;
			}
		}
		public bool BottomLeftRound 
		{
			get
			{
				return bottomLeftRound;
			}
			set
			{
				bottomLeftRound = value;
			}
		}
		public bool BottomRightRound 
		{
			get
			{
				return bottomRightRound;
			}
			set
			{
				bottomRightRound = value;
			}
		}
		public bool TopLine 
		{
			get
			{
				return topline;
			}
			set
			{
				topline = value;
			}
		}
		public bool LeftLine 
		{
			get
			{
				return leftline;
			}
			set
			{
				leftline = value;
			}
		}
		public bool BottomLine 
		{
			get
			{
				return bottomline;
			}
			set
			{
				bottomline = value;
			}
		}
		public bool RightLine 
		{
			get
			{
				return rightline;
			}
			set
			{
				rightline = value;
			}
		}
		public bool BorderNeeded 
		{
			get
			{
				return borderNeeded;
			}
			set
			{
				borderNeeded = value;
			}
		}
        /// <summary>
        /// Runs on every paint: the base paints BackColor first, then the outline is rebuilt from
        /// the current settings, so Region is replaced each time.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            
            Graphics g = e.Graphics;
            // The bottom and right edges and three of the corners use a 3-pixel pen; the top and
            // left edges and the top-left arc use 2 pixels.
            Pen borderPenBottom = new Pen(Color.Black, 3);
            Pen borderPenTop = new Pen(Color.Black, 2);
            
            // These are the last pixel indices on each axis; for example, a 200x100 panel gives
            // width 199 and height 99.
            int height = this.Height - 1;
            int width = this.Width - 1;
            // The default endpoints run each edge from corner to corner in counter-clockwise
            // order: left edge down, bottom edge right, right edge up, top edge left.
            int leftStartX = 0, leftStartY = 0;
            int leftEndX = 0, leftEndY = height;
            int bottomStartX = 0;
            int bottomStartY = height;
            int bottomEndX = width, bottomEndY = height;
            int rightStartX = width, rightStartY = height;
            int rightEndX = width, rightEndY = 0;
            int topStartX = width, topStartY = 0;
            int topEndX = 0, topEndY = 0;
            GraphicsPath path = new GraphicsPath();
            Rectangle rect;
            LinearGradientBrush gradient;

            // A rounded corner pulls the two adjacent edge endpoints in by its radius; with radius
            // 10 and height 99, the bottom-left corner moves the left edge's end to y 89 and the
            // bottom edge's start to x 10.
            if (topLeftRound)
            {
                leftStartY = topLeftCircleRadius;
                topEndX = topLeftCircleRadius;
            }

            if (bottomLeftRound)
            {
                leftEndY = height - bottomLeftCircleRadius;
                bottomStartX = bottomLeftCircleRadius;
            }

            if (bottomRightRound)
            {
                bottomEndX = width - bottomRightCircleRadius;
                rightStartY = height - bottomRightCircleRadius;
            }

            if (topRightRound)
            {
                rightEndY = topRightCircleRadius;
                topStartX = width - topRightCircleRadius;
            }

            // Segments are added in the same counter-clockwise order, and GraphicsPath joins each
            // new segment to the previous end point, so a disabled edge is bridged by a straight
            // join and the shape stays closed. Each arc sweeps -90 degrees inside a square twice
            // the radius; the top-left arc, for example, runs from 270 (top) to 180 (left).
            if (topLeftRound)
            {
                path.AddArc(new Rectangle(0, 0, topLeftCircleRadius * 2, topLeftCircleRadius * 2), 270, -90);
            }
            if (leftline)
            {
                path.AddLine(new Point(leftStartX, leftStartY), new Point(leftEndX, leftEndY));
            }
            if (bottomLeftRound)
            {
                // The arc's square starts at height minus twice the radius; with height 99 and
                // radius 10 it spans y 79 to 99.
                path.AddArc(new Rectangle(0, height - bottomLeftCircleRadius * 2, bottomLeftCircleRadius * 2, bottomLeftCircleRadius * 2), 180, -90);
            }
            if (bottomline)
            {
                // The bottom and right edges sit one pixel further out, at Height and Width, so
                // the clipping region reaches the control's last row and column.
                path.AddLine(new Point(bottomStartX, bottomStartY + 1), new Point(bottomEndX, bottomEndY + 1));
            }
            if(bottomRightRound)
            {
                path.AddArc(new Rectangle(width - bottomRightCircleRadius * 2, height - bottomRightCircleRadius * 2, bottomRightCircleRadius * 2, bottomRightCircleRadius * 2), 90, -90);
            }
            if (rightline)
            {
                path.AddLine(new Point(rightStartX + 1, rightStartY), new Point(rightEndX + 1, rightEndY));
            }
            if (topRightRound)
            {
                path.AddArc(width - topRightCircleRadius * 2, 0, topRightCircleRadius * 2, topRightCircleRadius * 2, 0, -90);
            }
            if (topline)
            {
                path.AddLine(new Point(topStartX, topStartY), new Point(topEndX, topEndY));
            }
            // Joins the top edge's end back to the start of the first segment.
            path.CloseFigure();

            // The clip hides everything outside the outline, including the part of the BackColor
            // fill that the base already painted there.
            this.Region = new Region(path);
            path.Dispose();

            // The gradient covers the whole control rectangle, and the new region trims it to the
            // outline.
            if (gradientModeEnabled)
            {
                rect = new Rectangle(0, 0, this.Width, this.Height);
                gradient = new LinearGradientBrush(new Rectangle(0, 0, this.Width, this.Height), topColor, bottomColor, gradientMode);

                g.FillRectangle (gradient, rect);
                gradient.Dispose();
            }

            // The border uses the same coordinates as the path but draws only the enabled pieces
            // with no joins, so a disabled edge leaves a gap in the border, unlike in the region.
            if (borderNeeded)
            {
                if (topLeftRound)
                {
                    g.DrawArc(borderPenTop, new Rectangle(0, 0, topLeftCircleRadius * 2, topLeftCircleRadius * 2), 270, -90);
                }
                if (leftline)
                {
                    g.DrawLine(borderPenTop, new Point(leftStartX, leftStartY), new Point(leftEndX, leftEndY));
                }
                if (bottomLeftRound)
                {
                    g.DrawArc(borderPenBottom, new Rectangle(0, height - bottomLeftCircleRadius * 2, bottomLeftCircleRadius * 2, bottomLeftCircleRadius * 2), 180, -90);
                }
                if (bottomline)
                {
                    g.DrawLine(borderPenBottom, new Point(bottomStartX, bottomStartY + 1), new Point(bottomEndX, bottomEndY + 1));
                }
                if (bottomRightRound)
                {
                    g.DrawArc(borderPenBottom, new Rectangle(width - bottomRightCircleRadius * 2, height - bottomRightCircleRadius * 2, bottomRightCircleRadius * 2, bottomRightCircleRadius * 2), 90, -90);
                }
                if (rightline)
                {
                    g.DrawLine(borderPenBottom, new Point(rightStartX + 1, rightStartY), new Point(rightEndX + 1, rightEndY));
                }
                if (topRightRound)
                {
                    g.DrawArc(borderPenBottom, width - topRightCircleRadius * 2, 0, topRightCircleRadius * 2, topRightCircleRadius * 2, 0, -90);
                }
                if (topline)
                {
                    g.DrawLine(borderPenTop, new Point(topStartX, topStartY), new Point(topEndX, topEndY));
                }
            }
            // The pens are created on every paint, so they are released at the end of each one.
            borderPenBottom.Dispose();
            borderPenTop.Dispose();
        }
    }
}
