using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AmazonEC2Monitoring
{
	internal class RoundedBorderPanel : System.Windows.Forms.Panel
	{
		Color topColor;
		Color bottomColor;

		/// <summary>
		/// Releases the component container when it was created.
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

        /// <summary>
        /// Both gradient colors start as the back color. Turning the gradient on before setting
        /// them gives a flat fill.
        /// </summary>
        public RoundedBorderPanel()
        {
            topColor = this.BackColor;
            bottomColor = this.BackColor;
        }

        /// <summary>
        /// None of these setters invalidates the control, so a change appears only at the next
        /// paint.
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
		/// <summary>
		/// The radii are used as given. Each corner assumes its radius fits within half the panel's
		/// width and height, so neighbouring arcs do not overlap.
		/// </summary>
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
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            
            Graphics sfg = e.Graphics;
            Pen borderPenBottom = new Pen(Color.Black, 3);
            Pen borderPenTop = new Pen(Color.Black, 2);
            
            // One is taken off so these are the last pixel row and column. A 100x50 panel gives
            // width 99 and height 49.
            int height = this.Height - 1;
            int width = this.Width - 1;
            // Each endpoint starts at the bare corner. A rounded corner then moves it inward by
            // that corner's radius, so every straight edge starts and ends where the arc beside it
            // ends.
            int x1 = 0, y1 = 0;
            int x2 = 0, y2 = height;
            int x3 = 0;
            int y4 = height;
            int x5 = width, y5 = height;
            int x6 = width, y6 = height;
            int x7 = width, y7 = 0;
            int x8 = width, y8 = 0;
            int x12 = 0, y12 = 0;
            // The outline is traced counter-clockwise from the top-left corner: left edge,
            // bottom-left, bottom edge, bottom-right, right edge, top-right, then the top edge
            // back to the start. Arcs and lines must stay in this order so each segment follows on
            // from the last one in a single figure.
            GraphicsPath region = new GraphicsPath();
            Rectangle rect;
            LinearGradientBrush gradient;

            if (topLeftRound)
            {
                y1 = topLeftCircleRadius;
                x12 = topLeftCircleRadius;
            }

            if (bottomLeftRound)
            {
                y2 = height - bottomLeftCircleRadius;
                x3 = bottomLeftCircleRadius;
            }

            if (bottomRightRound)
            {
                x5 = width - bottomRightCircleRadius;
                y6 = height - bottomRightCircleRadius;
            }

            if (topRightRound)
            {
                y7 = topRightCircleRadius;
                x8 = width - topRightCircleRadius;
            }

            // Each arc sits in a box of twice its radius, set into its corner. A radius of 10
            // gives a 20x20 box. A sweep of -90 turns counter-clockwise, so the top-left arc runs
            // from 270 to 180 degrees.
            if (topLeftRound)
            {
                region.AddArc(new Rectangle(0, 0, topLeftCircleRadius * 2, topLeftCircleRadius * 2), 270, -90);
            }
            if (leftline)
            {
                region.AddLine(new Point(x1, y1), new Point(x2, y2));
            }
            if (bottomLeftRound)
            {
                region.AddArc(new Rectangle(0, height - bottomLeftCircleRadius * 2, bottomLeftCircleRadius * 2, bottomLeftCircleRadius * 2), 180, -90);
            }
            if (bottomline)
            {
                // The extra pixel moves the bottom edge to y = Height, so the region includes the
                // last pixel row. With Height 50 the line is at 50, not 49. The right edge gets
                // the same treatment below.
                region.AddLine(new Point(x3, y4 + 1), new Point(x5, y5 + 1));
            }
            if(bottomRightRound)
            {
                region.AddArc(new Rectangle(width - bottomRightCircleRadius * 2, height - bottomRightCircleRadius * 2, bottomRightCircleRadius * 2, bottomRightCircleRadius * 2), 90, -90);
            }
            if (rightline)
            {
                region.AddLine(new Point(x6 + 1, y6), new Point(x7 + 1, y7));
            }
            if (topRightRound)
            {
                region.AddArc(width - topRightCircleRadius * 2, 0, topRightCircleRadius * 2, topRightCircleRadius * 2, 0, -90);
            }
            if (topline)
            {
                region.AddLine(new Point(x8, y8), new Point(x12, y12));
            }
            // When an edge flag is off, its segment is skipped and closing the figure joins the
            // loose ends with a straight line. A hidden edge therefore still bounds the region.
            region.CloseFigure();

            // The control is clipped to this outline. Pixels outside a rounded corner are neither
            // painted nor hit-tested.
            this.Region = new Region(region);
            region.Dispose();

            // The brush spans the whole client rectangle, so the color runs from edge to edge
            // whatever the corner settings are.
            if (gradientModeEnabled)
            {
                rect = new Rectangle(0, 0, this.Width, this.Height);
                gradient = new LinearGradientBrush(new Rectangle(0, 0, this.Width, this.Height), topColor, bottomColor, gradientMode);

                sfg.FillRectangle (gradient, rect);
                gradient.Dispose();
            }

            // The border repeats the same segments and flags as the region, so strokes follow the
            // clipped outline. The top and left strokes use the 2-pixel pen. The bottom, right and
            // top-right strokes use the 3-pixel pen.
            if (borderNeeded)
            {
                if (topLeftRound)
                {
                    sfg.DrawArc(borderPenTop, new Rectangle(0, 0, topLeftCircleRadius * 2, topLeftCircleRadius * 2), 270, -90);
                }
                if (leftline)
                {
                    sfg.DrawLine(borderPenTop, new Point(x1, y1), new Point(x2, y2));
                }
                if (bottomLeftRound)
                {
                    sfg.DrawArc(borderPenBottom, new Rectangle(0, height - bottomLeftCircleRadius * 2, bottomLeftCircleRadius * 2, bottomLeftCircleRadius * 2), 180, -90);
                }
                if (bottomline)
                {
                    sfg.DrawLine(borderPenBottom, new Point(x3, y4 + 1), new Point(x5, y5 + 1));
                }
                if (bottomRightRound)
                {
                    sfg.DrawArc(borderPenBottom, new Rectangle(width - bottomRightCircleRadius * 2, height - bottomRightCircleRadius * 2, bottomRightCircleRadius * 2, bottomRightCircleRadius * 2), 90, -90);
                }
                if (rightline)
                {
                    sfg.DrawLine(borderPenBottom, new Point(x6 + 1, y6), new Point(x7 + 1, y7));
                }
                if (topRightRound)
                {
                    sfg.DrawArc(borderPenBottom, width - topRightCircleRadius * 2, 0, topRightCircleRadius * 2, topRightCircleRadius * 2, 0, -90);
                }
                if (topline)
                {
                    sfg.DrawLine(borderPenTop, new Point(x8, y8), new Point(x12, y12));
                }
            }
            borderPenBottom.Dispose();
            borderPenTop.Dispose();
        }
    }
}
