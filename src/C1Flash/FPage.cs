namespace C1.C1Flash
{
	using System;
    using System.IO;
	using System.Drawing;
    using System.Collections;
    using System.Windows.Forms;
	using System.Drawing.Imaging;
	using System.Drawing.Drawing2D;
	using System.ComponentModel;
	using System.ComponentModel.Design;
    using C1.Util.Localization;
    using C1.C1Flash.Base;

	/// <summary>
	/// A page in a FlashMovie.
	/// </summary>
    [ToolboxItem(false)]
	public class FPage : Component
	{
		static Bitmap			measureBitmap		= new Bitmap(1, 1);
        internal int frameIndex;
        internal C1FlashMovie movie	= null;
        internal MetafileRecordCallback metafileRecordCallback	= null;
        internal ushort depthCounter = 0;
        internal C1FlashSlide slide = null;

		internal FPage()
		{
		}

        internal FPage(C1FlashMovie movie, int iFrame)
		{
			if (movie == null || iFrame < 0)
			{
				throw new ArgumentNullException();
			}

			this.movie = movie;
			this.frameIndex = iFrame;
		}

        internal void AddStopAction()
        {
            FFrame frame = movie.Frames(frameIndex);
            FActionStop stop = new FActionStop();
            frame.AddAction(stop);
        }

        internal void AddButtonWithStop(FButton button)
        {
            FFrame frame = movie.Frames(frameIndex);
            frame.AddObject(button);
            FActionStop stop = new FActionStop();
            frame.AddAction(stop);
        }

        internal void RemoveButton(FButton button)
        {
            FFrame frame = movie.Frames(frameIndex);
            frame.RemoveObject(button);
        }

        internal void AddObject(FObject obj)
        {
            FFrame frame = movie.Frames(frameIndex);
            frame.AddObject(obj);
        }

        internal void RemoveObject(FObject obj)
        {
            FFrame frame = movie.Frames(frameIndex);
            frame.RemoveObject(obj);
        }

        internal void ClearObjects()
        {
            if (movie == null)
            {
                throw new ArgumentNullException();
            }

            FFrame frame = movie.Frames(frameIndex);
            ArrayList objects = new ArrayList();
            foreach (FObject obj in movie.placedObjects.Values)
            {
                objects.Add(obj);
            }

            foreach (FObject obj in objects)
            {
                if (obj.Depth < 65435)
                {
                    frame.RemoveObject(obj);
                    movie.placedObjects.Remove(obj.ID);
                }
            }
        }

        /// <summary>
        /// Gets the width of the page in logical pixel unit.
        /// </summary>
        [DefaultValue(550)]
        [C1Category("Size")]
        [C1Description("Gets the width of the page in logical pixel unit.")]
        public int Width
        {
            get
            {
                if (slide != null)
                {
                    return slide.Width;
                }

                return movie.Width / Constants.TWIPS;
            }
        }

        /// <summary>
        /// Gets the height of the page in logical pixel unit.
        /// </summary>
        [DefaultValue(400)]
        [C1Description("Gets the height of the page in logical pixel unit.")]
        [C1Category("Size")]
        public int Height
        {
            get
            {
                if (slide != null)
                {
                    return slide.Height;
                }

                return movie.Height / Constants.TWIPS;
            }
        }

        /// <summary>
		/// Gets or sets the world transformation for this page.
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Gets or sets the world transformation for this page.")]
		[Browsable(false)]
		public Matrix Transform
		{
			get
			{
                SwfMatrix matrix = movie[frameIndex].Transform;
                if (matrix.IsIdentity)
                {
                    return new Matrix();
                }

                return new Matrix((float)matrix.scaleX / Constants.FIXED_1,
                                   (float)matrix.rotateSkew0 / Constants.FIXED_1,
                                   (float)matrix.rotateSkew1 / Constants.FIXED_1,
                                   (float)matrix.scaleY / Constants.FIXED_1,
                                   (float)matrix.translateX / Constants.TWIPS,
                                   (float)matrix.translateY / Constants.TWIPS);
            }
			set
			{
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                Matrix matrix = value;
                if (matrix.IsIdentity)
                {
                    movie[frameIndex].Transform = new SwfMatrix();
                    return;
                }
                                
                movie[frameIndex].Transform = new SwfMatrix((int)(matrix.Elements[0] * Constants.FIXED_1),
                                                 (int)(matrix.Elements[3] * Constants.FIXED_1),
                                                 (int)(matrix.Elements[1]  * Constants.FIXED_1),
                                                 (int)(matrix.Elements[2]  * Constants.FIXED_1),
                                                 (int)(matrix.Elements[4]  * Constants.TWIPS),
                                                 (int)(matrix.Elements[5]  * Constants.TWIPS));                
            }
		}

		#region DrawLine
		#region internal helper
		private ushort NextDepth()
		{
			return ++depthCounter;
		}

		internal static int ToTwips(int value)
		{
			return value * Constants.TWIPS;
		}

		internal static int ToTwips(float value)
		{
			return (int)(value * Constants.TWIPS);
		}

		internal static Point ToTwips(Point value)
		{
			return new Point(value.X * Constants.TWIPS, value.Y * Constants.TWIPS);
		}

		internal static Point ToTwips(PointF value)
		{
			return new Point((int)(value.X * Constants.TWIPS), (int)(value.Y * Constants.TWIPS));
		}

		internal static Point[] ToTwips(Point[] value)
		{
			Point[] result = new Point[value.Length];
			int i = 0;
			while (i < value.Length)
			{
				result[i] = FPage.ToTwips(value[i]);
				i++;
			}

			return result;
		}

		internal static Point[] ToTwips(PointF[] value)
		{
			Point[] result = new Point[value.Length];
			int i = 0;
			while (i < value.Length)
			{
				result[i] = FPage.ToTwips(value[i]);
				i++;
			}

			return result;
		}

		internal static Size ToTwips(SizeF value)
		{
			return new Size((int)(value.Width * Constants.TWIPS), (int)(value.Height * Constants.TWIPS));
		}

		internal static Size ToTwips(Size value)
		{
			return new Size(value.Width * Constants.TWIPS, value.Height * Constants.TWIPS);
		}

		internal static Rectangle ToTwips(RectangleF value)
		{
			return new Rectangle((int)(value.Left * Constants.TWIPS), (int)(value.Top * Constants.TWIPS), (int)(value.Width * Constants.TWIPS), (int)(value.Height * Constants.TWIPS));
		}

		internal static Rectangle ToTwips(Rectangle value)
		{
			return new Rectangle(value.Left * Constants.TWIPS, value.Top * Constants.TWIPS, value.Width * Constants.TWIPS, value.Height * Constants.TWIPS);
		}

		internal static Rectangle[] ToTwips(Rectangle[] value)
		{
			Rectangle[] result = new Rectangle[value.Length];
			int i = 0;
			while (i < value.Length)
			{
				result[i] = FPage.ToTwips(value[i]);
				i++;
			}

			return result;
		}

        internal void DrawShape(Pen pen, FShape shape)
        {
            if (pen == null || pen.Color.Equals(Color.Transparent) || pen.Width < 0)
            {
                return;
            }

			shape.LineWidth = FPage.ToTwips(pen.Width);
	        switch (pen.PenType)
            {
                case PenType.SolidColor:
                    shape.LineColor = pen.Color;
                    break;
                default:
                    break;
            }
            
            shape.ClearFilling();
			shape.Depth = this.NextDepth();
			this.movie.Frames(this.frameIndex).AddObject(shape);
        }

		#endregion
	
		/// <summary>
		/// Draws a line connecting the two points specified by coordinate pairs.
		/// </summary>
		/// <param name="pen">Pen that determines the color, width, and style of the line. </param>
		/// <param name="point1"><see cref="Point"/> structure that represents the first point to connect.</param>
		/// <param name="point2"><see cref="PointF"/> structure that represents the second point to connect. </param>
        [C1Description("Draws a line connecting the two points specified by coordinate pairs.")]
		public void DrawLine(Pen pen, Point point1, Point point2)
		{
			DrawLine(pen, (PointF)point1, (PointF)point2);
		}

		/// <summary>
		/// Draws a line connecting the two points specified by coordinate pairs.
		/// </summary>
		/// <param name="pen">Pen that determines the color, width, and style of the line. </param>
		/// <param name="point1"><see cref="Point"/> structure that represents the first point to connect.</param>
		/// <param name="point2"><see cref="PointF"/> structure that represents the second point to connect. </param>
        [C1Description("Draws a line connecting the two points specified by coordinate pairs.")]
		public void DrawLine(Pen pen, PointF point1, PointF point2)
		{
            FLine line = new FLine((int)(point1.X * Constants.TWIPS), (int)(point1.Y * Constants.TWIPS), (int)(point2.X * Constants.TWIPS), (int)(point2.Y * Constants.TWIPS));
            DrawShape(pen, line);
		}

		/// <summary>
		/// Draws a line connecting the two points specified by coordinate pairs.
		/// </summary>
		/// <param name="pen">Pen that determines the color, width, and style of the line. </param>
		/// <param name="x1"><see cref="int"/> x-coordinate of the first point.</param>
		/// <param name="y1"><see cref="int"/> y-coordinate of the first point. </param>
		/// <param name="x2"><see cref="int"/> x-coordinate of the second point. </param>
		/// <param name="y2"><see cref="int"/> y-coordinate of the second point. </param>
        [C1Description("Draws a line connecting the two points specified by coordinate pairs.")]
        public void DrawLine(Pen pen, int x1, int y1, int x2, int y2)
		{
			DrawLine(pen, new Point(x1, y1), new Point(x2, y2));
		}

		/// <summary>
		/// Draws a line connecting the two points specified by coordinate pairs.
		/// </summary>
		/// <param name="pen">Pen that determines the color, width, and style of the line. </param>
		/// <param name="x1"><see cref="int"/> x-coordinate of the first point.</param>
		/// <param name="y1"><see cref="int"/> y-coordinate of the first point. </param>
		/// <param name="x2"><see cref="int"/> x-coordinate of the second point. </param>
		/// <param name="y2"><see cref="int"/> y-coordinate of the second point. </param>
        [C1Description("Draws a line connecting the two points specified by coordinate pairs.")]
        public void DrawLine(Pen pen, float x1, float y1, float x2, float y2)
		{
			DrawLine(pen, new PointF(x1, y1), new PointF(x2, y2));
		}

		/// <summary>
		/// Draws a series of line segments that connect an array of Point structures.
		/// </summary>
        /// <param name="pen">Pen that determines the color, width, and style of the line. </param>
		/// <param name="points">Array of <see cref="Point"/> structures that represent the line segments to draw.</param>
        [C1Description("Draws a series of line segments that connect an array of Point structures.")]
        public void DrawLines(Pen pen, Point[] points)
		{
            Point[] ps = ToTwips(points);
            FPolygon polygon = new FPolygon(ps, false);
            DrawShape(pen, polygon);
		}

		/// <summary>
		/// Draws a series of line segments that connect an array of PointF structures.
		/// </summary>
        /// <param name="pen">Pen that determines the color, width, and style of the line. </param>
		/// <param name="points">Array of <see cref="Point"/> structures that represent the line segments to draw.</param>
        [C1Description("Draws a series of line segments that connect an array of PointF structures.")]
        public void DrawLines(Pen pen, PointF[] points)
		{
            Point[] ps = ToTwips(points);
            FPolygon polygon = new FPolygon(ps, false);
            DrawShape(pen, polygon);
		}


		#endregion

		#region DrawPolygon
		/// <summary>
		/// Draws a polygon defined by an array of Point structures.
		/// </summary>
		/// <param name="pen"><see cref="Pen"/> that determines the color, width, and style of the polygon.</param>
		/// <param name="points">Array of <see cref="Point"/> structures that represent the vertices of the polygon.</param>
        [C1Description("Draws a polygon defined by an array of Point structures.")]
        public void DrawPolygon(Pen pen, Point[] points)
		{
            Point[] ps = ToTwips(points);
            FPolygon polygon = new FPolygon(ps, true);
            DrawShape(pen, polygon);
		}

		/// <summary>
		/// Draws a polygon defined by an array of PointF structures.
		/// </summary>
		/// <param name="pen"><see cref="Pen"/> that determines the color, width, and style of the polygon.</param>
		/// <param name="points">Array of <see cref="PointF"/> structures that represent the vertices of the polygon.</param>
        [C1Description("Draws a polygon defined by an array of PointF structures.")]
        public void DrawPolygon(Pen pen, PointF[] points)
		{
            Point[] ps = ToTwips(points);
            FPolygon polygon = new FPolygon(ps, true);
            DrawShape(pen, polygon);
		}
		#endregion

		#region DrawRectangle
		/// <summary>
		/// Draws a rectangle specified by a Rectangle structure.
		/// </summary>
		/// <param name="pen"><see cref="Pen"/> that determines the color, width, and style of the rectangle.</param>
		/// <param name="rect"><see cref="Rectangle"/> structure that represents the rectangle to draw.</param>
        [C1Description("Draws a rectangle specified by a Rectangle structure.")]
        public void DrawRectangle(Pen pen, Rectangle rect)
		{
			DrawRectangle(pen, (RectangleF)rect);
		}

		/// <summary>
		/// Draws a rectangle specified by a RectangleF structure.
		/// </summary>
		/// <param name="pen"><see cref="Pen"/> that determines the color, width, and style of the rectangle.</param>
		/// <param name="rect"><see cref="RectangleF"/> structure that represents the rectangle to draw.</param>
        [C1Description("Draws a rectangle specified by a RectangleF structure.")]
        public void DrawRectangle(Pen pen, RectangleF rect)
		{
			if (rect.Width <= 0 || rect.Height <= 0)
			{
				return;
			}

			Rectangle r = FPage.ToTwips(rect);
            FRectangle rectangle = new FRectangle(r);
            DrawShape(pen, rectangle);
		}

		/// <summary>
		/// Draws a rectangle specified by a coordinate pair, a width, and a height.
		/// </summary>
		/// <param name="pen"><see cref="Pen"/> that determines the color, width, and style of the rectangle.</param>
		/// <param name="x"><see cref="int"/>x-coordinate of the upper-left corner of the rectangle to draw.</param>
		/// <param name="y"><see cref="int"/> y-coordinate of the upper-left corner of the rectangle to draw.</param>
		/// <param name="width"><see cref="int"/> Width of the rectangle to draw.</param>
		/// <param name="height"><see cref="int"/> Height of the rectangle to draw.</param>
        [C1Description("Draws a rectangle specified by a coordinate pair, a width, and a height.")]
        public void DrawRectangle(Pen pen, int x, int y, int width, int height)
		{
			Rectangle r = new Rectangle(x, y, width, height);
			DrawRectangle(pen, r);
		}

		/// <summary>
		/// Draws a rectangle specified by a coordinate pair, a width, and a height.
		/// </summary>
		/// <param name="pen"><see cref="Pen"/> that determines the color, width, and style of the rectangle.</param>
		/// <param name="x"><see cref="float"/>x-coordinate of the upper-left corner of the rectangle to draw.</param>
		/// <param name="y"><see cref="float"/> y-coordinate of the upper-left corner of the rectangle to draw.</param>
		/// <param name="width"><see cref="float"/> Width of the rectangle to draw.</param>
		/// <param name="height"><see cref="float"/> Height of the rectangle to draw.</param>
        [C1Description("Draws a rectangle specified by a coordinate pair, a width, and a height.")]
        public void DrawRectangle(Pen pen, float x, float y, float width, float height)
		{
            RectangleF r = new RectangleF(x, y, width, height);
			DrawRectangle(pen, r);
		}

		/// <summary>
		/// Draws a round corner rectangle specified by a RectangleF structure.
		/// </summary>
		/// <param name="pen"><see cref="Pen"/> that determines the color, width, and style of the rectangle.</param>
		/// <param name="rect"><see cref="Rectangle"/> structure that represents the rectangle to draw.</param>
		/// <param name="corner"><see cref="Size"/> A size structure represents the round corner's size</param>
        [C1Description("Draws a round corner rectangle specified by a Rectangle structure.")]
		public void DrawRectangle(Pen pen, Rectangle rect, Size corner)
		{
			DrawRectangle(pen, (RectangleF)rect, (SizeF)corner);
		}

		/// <summary>
		/// Draws a round corner rectangle specified by a RectangleF structure.
		/// </summary>
		/// <param name="pen"><see cref="Pen"/> that determines the color, width, and style of the rectangle.</param>
		/// <param name="rect"><see cref="RectangleF"/> structure that represents the rectangle to draw.</param>
		/// <param name="corner"><see cref="SizeF"/> A sizeF structure represents the round corner's size</param>
        [C1Description("Draws a round corner rectangle specified by a RectangleF structure.")]
        public void DrawRectangle(Pen pen, RectangleF rect, SizeF corner)
		{
			if (rect.Width <= 0 || rect.Height <= 0)
			{
				return;
			}

			Rectangle r = FPage.ToTwips(rect);
			Size c = FPage.ToTwips(corner);
            FRectangle rectangle = new FRectangle(r, c);
			DrawShape(pen, rectangle);
		}

		/// <summary>
		/// Draws a series of rectangles specified by Rectangle structures.
		/// </summary>
		/// <param name="pen">Pen that determines the color, width, and style of the rectangle.</param>
		/// <param name="rects">Array of Rectangle structures that represent the rectangles to draw. </param>
        [C1Description("Draws a series of rectangles specified by Rectangle structures.")]
        public void DrawRectangles(Pen pen, Rectangle[] rects)
		{
			foreach (Rectangle r in rects)
			{
				DrawRectangle(pen, r);
			}
		}

		/// <summary>
		/// Draws a series of rectangles specified by RectangleF structures.
		/// </summary>
		/// <param name="pen">Pen that determines the color, width, and style of the rectangle.</param>
		/// <param name="rects">Array of Rectangle structures that represent the rectangles to draw. </param>
        [C1Description("Draws a series of rectangles specified by RectangleF structures.")]
        public void DrawRectangles(Pen pen, RectangleF[] rects)
		{
			foreach (RectangleF r in rects)
			{
				DrawRectangle(pen, r);
			}
		}

		#endregion

        #region DrawEllipse
        /// <summary>
		/// Draws an ellipse specified by a bounding Rectangle structure.
		/// </summary>
		/// <param name="pen"><see cref="Pen"/> that determines the color, width, and style of the ellipse.</param>
		/// <param name="rectangle"><see cref="RectangleF"/> structure that represents the bounding rectangle that defines the ellipse.</param>
        [C1Description("Draws an ellipse specified by a bounding Rectangle structure.")]
        public void DrawEllipse(Pen pen, Rectangle rectangle)
		{
			DrawEllipse(pen, (RectangleF)rectangle);
		}

		/// <summary>
		/// Draws an ellipse specified by a bounding RectangleF structure.
		/// </summary>
		/// <param name="pen"><see cref="Pen"/> that determines the color, width, and style of the ellipse.</param>
		/// <param name="rectangle"><see cref="RectangleF"/> structure that represents the bounding rectangle that defines the ellipse.</param>
        [C1Description("Draws an ellipse specified by a bounding RectangleF structure.")]
        public void DrawEllipse(Pen pen, RectangleF rectangle)
		{
			Rectangle r = FPage.ToTwips(rectangle);
            FOval oval = new FOval(r);
			DrawShape(pen, oval);
		}

		/// <summary>
		/// Draws an ellipse defined by a bounding rectangle specified by a pair of coordinates, a height, and a width.
		/// </summary>
		/// <param name="pen"><see cref="Pen"/> that determines the color, width, and style of the ellipse.</param>
		/// <param name="x"><see cref="int"/>  x-coordinate of the upper-left corner of the bounding rectangle.</param>
		/// <param name="y"><see cref="int"/> y-coordinate of the upper-left corner of the bounding rectangle.</param>
		/// <param name="width"><see cref="int"/> Width of the bounding rectangle.</param>
		/// <param name="height"><see cref="int"/> Height of the bounding rectangle.</param>
        [C1Description("Draws an ellipse defined by a bounding rectangle specified by a pair of coordinates, a height, and a width.")]
        public void DrawEllipse(Pen pen, int x, int y, int width, int height)
		{
			Rectangle r = new Rectangle(x, y, width, height);
			DrawEllipse(pen, r);
		}

		/// <summary>
		/// Draws an ellipse defined by a bounding rectangle specified by a pair of coordinates, a height, and a width.
		/// </summary>
		/// <param name="pen"><see cref="Pen"/> that determines the color, width, and style of the ellipse.</param>
		/// <param name="x"><see cref="int"/>  x-coordinate of the upper-left corner of the bounding rectangle.</param>
		/// <param name="y"><see cref="int"/> y-coordinate of the upper-left corner of the bounding rectangle.</param>
		/// <param name="width"><see cref="int"/> Width of the bounding rectangle.</param>
		/// <param name="height"><see cref="int"/> Height of the bounding rectangle.</param>
        [C1Description("Draws an ellipse defined by a bounding rectangle specified by a pair of coordinates, a height, and a width.")]
        public void DrawEllipse(Pen pen, float x, float y, float width, float height)
		{
			RectangleF r = new RectangleF(x, y, width, height);
			DrawEllipse(pen, r);
		}

        #endregion

		#region DrawArc
		/// <summary>
		/// Draws an arc representing a portion of an ellipse specified by a Rectangle structure.
		/// </summary>
		/// <param name="pen"><see cref="Pen"/> that determines the color, width, and style of the arc.</param>
		/// <param name="rect"><see cref="Rectangle"/> A structure that represents the bounding rectangle that defines the ellipse from which the arc is drawn.</param>
		/// <param name="startAngle"><see cref="startAngle"/> Angle measured in degrees clockwise from the x-axis to the starting point of the arc.</param>
		/// <param name="sweepAngle"><see cref="sweepAngle"/> Angle measured in degrees clockwise from the <paramref name="startAngle"/> parameter to ending point of the arc.</param>
        [C1Description("Draws an arc representing a portion of an ellipse specified by a Rectangle structure.")]
        public void DrawArc(Pen pen, Rectangle rect, float startAngle, float sweepAngle)
		{
			DrawArc(pen, (RectangleF)rect, startAngle, sweepAngle);
		}

		/// <summary>
		/// Draws an arc representing a portion of an ellipse specified by a RectangleF structure.
		/// </summary>
		/// <param name="pen"><see cref="Pen"/> that determines the color, width, and style of the arc.</param>
		/// <param name="rect"><see cref="RectangleF"/> A structure that represents the bounding rectangle that defines the ellipse from which the arc is drawn.</param>
		/// <param name="startAngle"><see cref="startAngle"/> Angle measured in degrees clockwise from the x-axis to the starting point of the arc.</param>
		/// <param name="sweepAngle"><see cref="sweepAngle"/> Angle measured in degrees clockwise from the <paramref name="startAngle"/> parameter to ending point of the arc.</param>
        [C1Description("Draws an arc representing a portion of an ellipse specified by a RectangleF structure.")]
        public void DrawArc(Pen pen, RectangleF rect, float startAngle, float sweepAngle)
		{
			Rectangle r = FPage.ToTwips(rect);
            FArc arc = new FArc(r, startAngle, sweepAngle);
            DrawShape(pen, arc);
		}

		/// <summary>
		/// Draws an arc representing a portion of an ellipse specified by a pair of coordinates, a width, and a height.
		/// </summary>
		/// <param name="pen"><see cref="Pen"/> that determines the color, width, and style of the arc.</param>
		/// <param name="x"><see cref="int"/> x-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse from which the arc is drawn.</param>
		/// <param name="y"><see cref="int"/> y-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse from which the arc is drawn.</param>
		/// <param name="width"><see cref="int"/> Width of the bounding rectangle that defines the ellipse from which the arc is drawn</param>
		/// <param name="height"><see cref="int"/> Height of the bounding rectangle that defines the ellipse from which the arc is drawn.</param>
		/// <param name="startAngle"><see cref="startAngle"/> Angle measured in degrees clockwise from the x-axis to the starting point of the arc.</param>
		/// <param name="sweepAngle"><see cref="sweepAngle"/> Angle measured in degrees clockwise from the <paramref name="startAngle"/> parameter to ending point of the arc.</param>
        [C1Description("Draws an arc representing a portion of an ellipse specified by a pair of coordinates, a width, and a height.")]
        public void DrawArc(Pen pen, int x, int y, int width, int height, int startAngle, int sweepAngle)
		{
			Rectangle rect = new Rectangle(x, y, width, height);
			DrawArc(pen, rect, startAngle, sweepAngle);
		}

		/// <summary>
		/// Draws an arc representing a portion of an ellipse specified by a pair of coordinates, a width, and a height.
		/// </summary>
		/// <param name="pen"><see cref="Pen"/> that determines the color, width, and style of the arc.</param>
		/// <param name="x"><see cref="int"/> x-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse from which the arc is drawn.</param>
		/// <param name="y"><see cref="int"/> y-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse from which the arc is drawn.</param>
		/// <param name="width"><see cref="int"/> Width of the bounding rectangle that defines the ellipse from which the arc is drawn</param>
		/// <param name="height"><see cref="int"/> Height of the bounding rectangle that defines the ellipse from which the arc is drawn.</param>
		/// <param name="startAngle"><see cref="startAngle"/> Angle measured in degrees clockwise from the x-axis to the starting point of the arc.</param>
		/// <param name="sweepAngle"><see cref="sweepAngle"/> Angle measured in degrees clockwise from the <paramref name="startAngle"/> parameter to ending point of the arc.</param>
        [C1Description("Draws an arc representing a portion of an ellipse specified by a pair of coordinates, a width, and a height.")]
		public void DrawArc(Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			RectangleF rect = new RectangleF(x, y, width, height);
			DrawArc(pen, rect, startAngle, sweepAngle);
		}

		#endregion

		#region DrawPie
		/// <summary>
		/// Draws a pie shape defined by an ellipse specified by a Rectangle structure and two radial lines.
		/// </summary>
		/// <param name="pen"><see cref="Pen"/> that determines the color, width, and style of the pie.</param>
		/// <param name="rect"><see cref="Rectangle"/> A structure that represents the bounding rectangle that defines the ellipse from which the pie is drawn.</param>
		/// <param name="startAngle"><see cref="startAngle"/> Angle measured in degrees clockwise from the x-axis to the first side of the pie shape.</param>
		/// <param name="sweepAngle"><see cref="sweepAngle"/> Angle measured in degrees clockwise from the <paramref name="startAngle"/> parameter to the second side of the pie shape.</param>
        [C1Description("Draws a pie shape defined by an ellipse specified by a Rectangle structure and two radial lines.")]
        public void DrawPie(Pen pen, Rectangle rect, float startAngle, float sweepAngle)
		{
			DrawPie(pen, (RectangleF)rect, startAngle, sweepAngle);
		}

		/// <summary>
		/// Draws a pie shape defined by an ellipse specified by a RectangleF structure and two radial lines.
		/// </summary>
		/// <param name="pen"><see cref="Pen"/> that determines the color, width, and style of the pie.</param>
		/// <param name="rect"><see cref="RectangleF"/> A structure that represents the bounding rectangle that defines the ellipse from which the pie is drawn.</param>
		/// <param name="startAngle"><see cref="startAngle"/> Angle measured in degrees clockwise from the x-axis to the first side of the pie shape.</param>
		/// <param name="sweepAngle"><see cref="sweepAngle"/> Angle measured in degrees clockwise from the <paramref name="startAngle"/> parameter to the second side of the pie shape.</param>
        [C1Description("Draws a pie shape defined by an ellipse specified by a RectangleF structure and two radial lines.")]
        public void DrawPie(Pen pen, RectangleF rect, float startAngle, float sweepAngle)
		{
			Rectangle r = FPage.ToTwips(rect);
            FArc arc = new FArc(r, startAngle, sweepAngle, true, false);
            DrawShape(pen, arc);
		}

		/// <summary>
		/// Draws a pie shape defined by an ellipse specified by a coordinate pair, a width, and a height and two radial lines.
		/// </summary>
		/// <param name="pen"><see cref="Pen"/> that determines the color, width, and style of the pie.</param>
		/// <param name="x"><see cref="int"/> The x-coordinate of the upper-left corner of the rectangle that defines the ellipse from which the pie is drawn.</param>
		/// <param name="y"><see cref="int"/> y-coordinate of the upper-left corner of the rectangle that defines the ellipse from which the pie is drawn.</param>
		/// <param name="width"><see cref="int"/> Width of the rectangle that defines the ellipse from which the pie is drawn.</param>
		/// <param name="height"><see cref="int"/> Height of the rectangle that defines the ellipse from which the pie is drawn.</param>
		/// <param name="startAngle"><see cref="startAngle"/> Angle measured in degrees clockwise from the x-axis to the first side of the pie shape.</param>
		/// <param name="sweepAngle"><see cref="sweepAngle"/> Angle measured in degrees clockwise from the <paramref name="startAngle"/> parameter to the second side of the pie shape.</param>
        [C1Description("Draws a pie shape defined by an ellipse specified by a coordinate pair, a width, and a height and two radial lines.")]
        public void DrawPie(Pen pen, int x, int y, int width, int height, int startAngle, int sweepAngle)
		{
			Rectangle rect = new Rectangle(x, y, width, height);
			DrawPie(pen, rect, startAngle, sweepAngle);
		}

		/// <summary>
		/// Draws a pie shape defined by an ellipse specified by a coordinate pair, a width, and a height and two radial lines.
		/// </summary>
		/// <param name="pen"><see cref="Pen"/> that determines the color, width, and style of the pie.</param>
		/// <param name="x"><see cref="int"/> The x-coordinate of the upper-left corner of the rectangle that defines the ellipse from which the pie is drawn.</param>
		/// <param name="y"><see cref="int"/> y-coordinate of the upper-left corner of the rectangle that defines the ellipse from which the pie is drawn.</param>
		/// <param name="width"><see cref="int"/> Width of the rectangle that defines the ellipse from which the pie is drawn.</param>
		/// <param name="height"><see cref="int"/> Height of the rectangle that defines the ellipse from which the pie is drawn.</param>
		/// <param name="startAngle"><see cref="startAngle"/> Angle measured in degrees clockwise from the x-axis to the first side of the pie shape.</param>
		/// <param name="sweepAngle"><see cref="sweepAngle"/> Angle measured in degrees clockwise from the <paramref name="startAngle"/> parameter to the second side of the pie shape.</param>
        [C1Description("Draws a pie shape defined by an ellipse specified by a coordinate pair, a width, and a height and two radial lines.")]
		public void DrawPie(Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			RectangleF rect = new RectangleF(x, y, width, height);
			DrawPie(pen, rect, startAngle, sweepAngle);
		}

		#endregion

		#region DrawChord
		/// <summary>
		/// Draws a chord shape defined by an ellipse specified by a Rectangle structure and two radial lines.
		/// </summary>
		/// <param name="pen"><see cref="Pen"/> that determines the color, width, and style of the chord.</param>
		/// <param name="rect"><see cref="Rectangle"/> A structure that represents the bounding rectangle that defines the ellipse from which the chord is drawn.</param>
		/// <param name="startAngle"><see cref="startAngle"/> Angle measured in degrees clockwise from the x-axis to the first side of the chord shape.</param>
		/// <param name="sweepAngle"><see cref="sweepAngle"/> Angle measured in degrees clockwise from the <paramref name="startAngle"/> parameter to the second side of the chord shape.</param>
        [C1Description("Draws a chord shape defined by an ellipse specified by a Rectangle structure and two radial lines.")]
		public void DrawChord(Pen pen, Rectangle rect, float startAngle, float sweepAngle)
		{
			DrawChord(pen, (RectangleF)rect, startAngle, sweepAngle);
		}

		/// <summary>
		/// Draws a chord shape defined by an ellipse specified by a RectangleF structure and two radial lines.
		/// </summary>
		/// <param name="pen"><see cref="Pen"/> that determines the color, width, and style of the chord.</param>
		/// <param name="rect"><see cref="RectangleF"/> A structure that represents the bounding rectangle that defines the ellipse from which the chord is drawn.</param>
		/// <param name="startAngle"><see cref="startAngle"/> Angle measured in degrees clockwise from the x-axis to the first side of the chord shape.</param>
		/// <param name="sweepAngle"><see cref="sweepAngle"/> Angle measured in degrees clockwise from the <paramref name="startAngle"/> parameter to the second side of the chord shape.</param>
        [C1Description("Draws a chord shape defined by an ellipse specified by a RectangleF structure and two radial lines.")]
        public void DrawChord(Pen pen, RectangleF rect, float startAngle, float sweepAngle)
		{
			Rectangle r = FPage.ToTwips(rect);
            FArc arc = new FArc(r, startAngle, sweepAngle, false, true);
            DrawShape(pen, arc);
		}

		/// <summary>
		/// Draws a chord shape defined by an ellipse specified by a coordinate pair, a width, and a height and two radial lines.
		/// </summary>
		/// <param name="pen"><see cref="Pen"/> that determines the color, width, and style of the chord.</param>
		/// <param name="x"><see cref="int"/> The x-coordinate of the upper-left corner of the rectangle that defines the ellipse from which the chord is drawn.</param>
		/// <param name="y"><see cref="int"/> y-coordinate of the upper-left corner of the rectangle that defines the ellipse from which the chord is drawn.</param>
		/// <param name="width"><see cref="int"/> Width of the rectangle that defines the ellipse from which the chord is drawn.</param>
		/// <param name="height"><see cref="int"/> Height of the rectangle that defines the ellipse from which the chord is drawn.</param>
		/// <param name="startAngle"><see cref="startAngle"/> Angle measured in degrees clockwise from the x-axis to the first side of the chord shape.</param>
		/// <param name="sweepAngle"><see cref="sweepAngle"/> Angle measured in degrees clockwise from the <paramref name="startAngle"/> parameter to the second side of the chord shape.</param>
        [C1Description("Draws a chord shape defined by an ellipse specified by a coordinate pair, a width, and a height and two radial lines.")]
		public void DrawChord(Pen pen, int x, int y, int width, int height, int startAngle, int sweepAngle)
		{
			Rectangle rect = new Rectangle(x, y, width, height);
			DrawChord(pen, rect, startAngle, sweepAngle);
		}

		/// <summary>
		/// Draws a chord shape defined by an ellipse specified by a coordinate pair, a width, and a height and two radial lines.
		/// </summary>
		/// <param name="pen"><see cref="Pen"/> that determines the color, width, and style of the chord.</param>
		/// <param name="x"><see cref="int"/> The x-coordinate of the upper-left corner of the rectangle that defines the ellipse from which the chord is drawn.</param>
		/// <param name="y"><see cref="int"/> y-coordinate of the upper-left corner of the rectangle that defines the ellipse from which the chord is drawn.</param>
		/// <param name="width"><see cref="int"/> Width of the rectangle that defines the ellipse from which the chord is drawn.</param>
		/// <param name="height"><see cref="int"/> Height of the rectangle that defines the ellipse from which the chord is drawn.</param>
		/// <param name="startAngle"><see cref="startAngle"/> Angle measured in degrees clockwise from the x-axis to the first side of the chord shape.</param>
		/// <param name="sweepAngle"><see cref="sweepAngle"/> Angle measured in degrees clockwise from the <paramref name="startAngle"/> parameter to the second side of the chord shape.</param>
        [C1Description("Draws a chord shape defined by an ellipse specified by a coordinate pair, a width, and a height and two radial lines.")]
		public void DrawChord(Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			RectangleF rect = new RectangleF(x, y, width, height);
			DrawChord(pen, rect, startAngle, sweepAngle);
		}
		#endregion

		#region DrawBezier
		/// <summary>
		/// Draws a Bézier spline defined by four Point structures.
		/// </summary>
		/// <param name="pen">Pen that determines the color, width, and style of the Bézier spline.</param>
		/// <param name="pt0">Point structure that represents the starting point of the curve.</param>
		/// <param name="pt1">Point structure that represents the first control point for the curve.</param>
		/// <param name="pt2">Point structure that represents the second control point for the curve.</param>
		/// <param name="pt3">Point structure that represents the endpoint of the curve.</param>
        [C1Description("Draws a Bézier spline defined by four Point structures.")]
		public void DrawBezier(Pen pen, Point pt0, Point pt1, Point pt2, Point pt3)
		{
			Point[] ptArray = new Point[4];
			ptArray[0] = pt0;
			ptArray[1] = pt1;
			ptArray[2] = pt2;
			ptArray[3] = pt3;

			DrawBeziers(pen, ptArray);
		}

		/// <summary>
		/// Draws a Bézier spline defined by four PointF structures.
		/// </summary>
		/// <param name="pen">Pen that determines the color, width, and style of the Bézier spline.</param>
		/// <param name="pt0">PointF structure that represents the starting point of the curve.</param>
		/// <param name="pt1">PointF structure that represents the first control point for the curve.</param>
		/// <param name="pt2">PointF structure that represents the second control point for the curve.</param>
		/// <param name="pt3">PointF structure that represents the endpoint of the curve.</param>
        [C1Description("Draws a Bézier spline defined by four PointF structures.")]
		public void DrawBezier(Pen pen, PointF pt0, PointF pt1, PointF pt2, PointF pt3)
		{
			PointF[] ptArray = new PointF[4];
			ptArray[0] = pt0;
			ptArray[1] = pt1;
			ptArray[2] = pt2;
			ptArray[3] = pt3;

			DrawBeziers(pen, ptArray);
		}

		/// <summary>
		/// Draws a Bézier spline defined by four ordered pairs of coordinates that represent points.
		/// </summary>
		/// <param name="pen">Pen that determines the color, width, and style of the Bézier spline.</param>
		/// <param name="x1">The x-coordinate of the starting point of the curve.</param>
		/// <param name="y1">The y-coordinate of the starting point of the curve.</param>
		/// <param name="x2">The x-coordinate of the first control point of the curve.</param>
		/// <param name="y2">The y-coordinate of the first control point of the curve.</param>
		/// <param name="x3">The x-coordinate of the second control point of the curve.</param>
		/// <param name="y3">The y-coordinate of the second control point of the curve.</param>
		/// <param name="x4">The x-coordinate of the endpoint of the curve.</param>
		/// <param name="y4">The y-coordinate of the endpoint of the curve.</param>
        [C1Description("Draws a Bézier spline defined by four ordered pairs of coordinates that represent points.")]
		public void DrawBezier(Pen pen, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
		{
			PointF[] ptArray = new PointF[4];
			ptArray[0] = new PointF(x1, y1);
			ptArray[1] = new PointF(x2, y2);
			ptArray[2] = new PointF(x3, y3);
			ptArray[3] = new PointF(x4, y4);

			DrawBeziers(pen, ptArray);
		}

        private void DrawBezierPoints(Pen pen, Point[] points)
        {
            Point[] newArray = FBeziers.CubicToQuadratic(points);
            FBeziers fBzSpline = new FBeziers(newArray);
            DrawShape(pen, fBzSpline);
        }
		
		/// <summary>
		/// Draws a series of Bézier splines from an array of Point structures.
		/// </summary>
		/// <param name="pen">Pen that determines the color, width, and style of the curve.</param>
		/// <param name="points">Array of Point structures that represent the points that determine the curve.</param>
        [C1Description("Draws a series of Bézier splines from an array of Point structures.")]
        public void DrawBeziers(Pen pen, Point[] points)
		{
			Point[] ptArray = ToTwips(points);
            DrawBezierPoints(pen, ptArray);
		}

		/// <summary>
		/// Draws a series of Bézier splines from an array of PointF structures.
		/// </summary>
		/// <param name="pen">Pen that determines the color, width, and style of the curve.</param>
		/// <param name="points">Array of PointF structures that represent the points that determine the curve.</param>
        [C1Description("Draws a series of Bézier splines from an array of PointF structures.")]
        public void DrawBeziers(Pen pen, PointF[] points)
		{
            Point[] ptArray = ToTwips(points);
            DrawBezierPoints(pen, ptArray);
		}
		#endregion

		#region DrawPath
		/// <summary>
		/// Draws a GraphicsPath object.
		/// </summary>
		/// <param name="path">GraphicsPath object that specifies shapes to draw.</param>
		/// <param name="pen">Pen object that determines the color, width, and style of the shapes drawn with this Graphics object.</param>
        [C1Description("Draws a GraphicsPath object.")]
        public void DrawPath(Pen pen, GraphicsPath path)
		{
			if (path == null)
			{
				return;
			}

			FPath path2 = new FPath(path);
            DrawShape(pen, path2);
		}
		#endregion

        #region FillRectangle
        internal void FillShape(Brush brush, FShape shape)
        {
            if (brush == null)
            {
                return;
            }

            shape.LineWidth = 0;
            Type type = brush.GetType();
            if (type == typeof(SolidBrush))
            {
                SolidBrush solidBrush = (SolidBrush)brush;
                if (solidBrush.Color.Equals(Color.Transparent))
                {
                    return;
                }

                shape.FillSolidColor(solidBrush.Color);
            }

            if (type == typeof(TextureBrush))
            {
                TextureBrush textureBrush = (TextureBrush)brush;
                Image image = textureBrush.Image;
                if (image != null)
                {
                    if (textureBrush.WrapMode == WrapMode.Tile)
                    {
                        shape.ImageFillType = FImageFillType.Tile;
                    }

                    shape.FillImage(image);
                }
            }

            if (type == typeof(LinearGradientBrush))
            {
                LinearGradientBrush gradientBrush = (LinearGradientBrush)brush;
                bool linearFill = !(shape is FOval);
                try
                {
                    if (gradientBrush.InterpolationColors != null)
                    {
                        shape.FillGradientColor(gradientBrush.InterpolationColors, linearFill);
                    }
                    else
                    {
                        shape.FillGradientColor(gradientBrush.LinearColors[0], gradientBrush.LinearColors[1], linearFill);
                    }
                }
                catch (Exception)
                {
                    shape.FillGradientColor(gradientBrush.LinearColors[0], gradientBrush.LinearColors[1], linearFill);
                }
            }

            shape.Depth = this.NextDepth();
            movie.Frames(frameIndex).AddObject(shape);
        }

        /// <summary>
        /// Fills a rectangle specified by a Rectangle structure.
        /// </summary>
        /// <param name="brush">Brush that determines the color, width, and style of the rectangle.</param>
        /// <param name="rectangle">Rectangle structure that represents the rectangle to fill.</param>
        [C1Description("Fills the interior of a rectangle specified by a Rectangle structure.")]
        public void FillRectangle(Brush brush, Rectangle rectangle)
        {
            FillRectangle(brush, (RectangleF)rectangle);
        }

        /// <summary>
        /// Fills a rectangle specified by a RectangleF structure.
        /// </summary>
        /// <param name="brush">Brush that determines the color, width, and style of the rectangle.</param>
        /// <param name="rectangle">Rectangle structure that represents the rectangle to fill.</param>
        [C1Description("Fills the interior of a rectangle specified by a RectangleF structure.")]
        public void FillRectangle(Brush brush, RectangleF rectangle)
        {
            Rectangle r = FPage.ToTwips(rectangle);
            FRectangle rec = new FRectangle(r);
            FillShape(brush, rec);
        }

        /// <summary>
        /// Fills a rectangle specified by a coordinate pair, a width, and a height.
        /// </summary>
        /// <param name="brush">Brush that determines the color, width, and style of the rectangle.</param>
        /// <param name="x">x-coordinate of the upper-left corner of the rectangle to fill.</param>
        /// <param name="y">y-coordinate of the upper-left corner of the rectangle to fill.</param>
        /// <param name="width">Width of the rectangle to fill. </param>
        /// <param name="height">Height of the rectangle to fill. </param>
        [C1Description("Fills the interior of a rectangle specified by a pair of coordinates, a width, and a height.")]
        public void FillRectangle(Brush brush, int x, int y, int width, int height)
        {
            Rectangle r = new Rectangle(x, y, width, height);
            FillRectangle(brush, r);
        }
        /// <summary>
        /// Fills a rectangle specified by a RectangleF structure.
        /// </summary>
        /// <param name="brush">Brush that determines the color, width, and style of the rectangle.</param>
        /// <param name="x">x-coordinate of the upper-left corner of the rectangle to fill.</param>
        /// <param name="y">y-coordinate of the upper-left corner of the rectangle to fill.</param>
        /// <param name="width">Width of the rectangle to fill. </param>
        /// <param name="height">Height of the rectangle to fill. </param>
        [C1Description("Fills the interior of a rectangle specified by a RectangleF structure.")]
        public void FillRectangle(Brush brush, float x, float y, float width, float height)
        {
            RectangleF r = new RectangleF(x, y, width, height);
            FillRectangle(brush, r);
        }

        /// <summary>
        /// Fills a round corner rectangle specified by a Rectangle structure.
        /// </summary>
        /// <param name="brush">Brush that determines the color, width, and style of the rectangle.</param>
        /// <param name="rect">Rectangle structure that represents the round corner rectangle to fill.</param>
        /// <param name="corner">size structure that represents the corner to fill</param>
        [C1Description("Fills a round corner rectangle specified by a Rectangle structure.")]
        public void FillRectangle(Brush brush, Rectangle rect, Size corner)
        {
            FillRectangle(brush, (RectangleF)rect, (SizeF)corner);
        }

        /// <summary>
        /// Fills a round corner rectangle specified by a RectangleF structure.
        /// </summary>
		/// <param name="brush">Brush that determines the color, width, and style of the rectangle.</param>
		/// <param name="rect">Rectangle structure that represents the round corner rectangle to fill.</param>
		/// <param name="corner">size structure that represents the corner to fill</param>
        [C1Description("Fills a round corner rectangle specified by a RectangleF structure.")]
        public void FillRectangle(Brush brush, RectangleF rect, SizeF corner)
        {
            Rectangle r = FPage.ToTwips(rect);
            Size c = FPage.ToTwips(corner);
            FRectangle rectangle = new FRectangle(r, c);
            FillShape(brush, rectangle);
        }

        /// <summary>
        /// Fills a series of rectangles specified by Rectangle structures.
        /// </summary>
        /// <param name="brush">Brush that determines the color, width, and style of the rectangle.</param>
        /// <param name="rects">Array of Rectangle structures that represent the rectangles to fill. </param>
        [C1Description("Fills a series of rectangles specified by Rectangle structures.")]
        public void FillRectangles(Brush brush, Rectangle[] rects)
        {
            foreach (Rectangle r in rects)
            {
                FillRectangle(brush, r);
            }
        }

        /// <summary>
        /// Fills a series of rectangles specified by RectangleF structures.
        /// </summary>
        /// <param name="brush">Brush that determines the color, width, and style of the rectangle.</param>
        /// <param name="rects">Array of RectangleF structures that represent the rectangles to fill. </param>
        [C1Description("Fills a series of rectangles specified by RectangleF structures.")]
        public void FillRectangles(Brush brush, RectangleF[] rects)
        {
            foreach (RectangleF r in rects)
            {
                FillRectangle(brush, r);
            }
        }
        #endregion

        #region FillEllipse
        /// <summary>
        /// Fills the interior of an ellipse defined by a bounding rectangle specified by a Rectangle structure.
        /// </summary>
        /// <param name="brush">Brush that determines the color, width, and style of the ellipse.</param>
        /// <param name="rectangle">Rectangle structure that represents the bounding rectangle containing the ellipse to fill.</param>
        [C1Description("Fills the interior of an ellipse defined by a bounding rectangle specified by a Rectangle structure.")]
        public void FillEllipse(Brush brush, Rectangle rectangle)
        {
            FillEllipse(brush, (RectangleF)rectangle);
        }

        /// <summary>
        /// Fills the interior of an ellipse defined by a bounding rectangle specified by a Rectangle structure.
        /// </summary>
        /// <param name="brush">Brush that determines the color, width, and style of the ellipse.</param>
        /// <param name="rectangle">Rectangle structure that represents the bounding rectangle containing the ellipse to fill.</param>
        [C1Description("Fills the interior of an ellipse defined by a bounding rectangle specified by a RectangleF structure.")]
        public void FillEllipse(Brush brush, RectangleF rectangle)
        {
            Rectangle r = FPage.ToTwips(rectangle);
            FOval ova = new FOval(r);
            FillShape(brush, ova);
        }

        /// <summary>
        /// Fills the interior of an ellipse defined by a bounding rectangle specified by a pair of coordinates, a width, and a height.
        /// </summary>
        /// <param name="brush">Brush that determines the color, width, and style of the ellipse.</param>
        /// <param name="x">x-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse to fill.</param>
        /// <param name="y">y-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse to fill.</param>
        /// <param name="width">Width of the bounding rectangle that defines the ellipse to fill.</param>
        /// <param name="height">Height of the bounding rectangle that defines the ellipse to fill.</param>
        [C1Description("Fills the interior of an ellipse defined by a bounding rectangle specified by a pair of coordinates, a width, and a height.")]
        public void FillEllipse(Brush brush, int x, int y, int width, int height)
        {
            Rectangle r = new Rectangle(x, y, width, height);
            FillEllipse(brush, r);
        }

        /// <summary>
        /// Fills the interior of an ellipse defined by a bounding rectangle specified by a pair of coordinates, a width, and a height.
        /// </summary>
        /// <param name="brush">Brush that determines the color, width, and style of the ellipse.</param>
        /// <param name="x">x-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse to fill.</param>
        /// <param name="y">y-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse to fill.</param>
        /// <param name="width">Width of the bounding rectangle that defines the ellipse to fill.</param>
        /// <param name="height">Height of the bounding rectangle that defines the ellipse to fill.</param>
        [C1Description("Fills the interior of an ellipse defined by a bounding rectangle specified by a pair of coordinates, a width, and a height.")]
        public void FillEllipse(Brush brush, float x, float y, float width, float height)
        {
            RectangleF r = new RectangleF(x, y, width, height);
            FillEllipse(brush, r);
        }

        #endregion

        #region FillPolygon
        /// <summary>
        /// Fills the interior of a polygon defined by an array of points specified by Point structures.
        /// </summary>
        /// <param name="brush">Brush structure that determines the characteristics of the fill.</param>
        /// <param name="points">Array of Point structures that define the polygon to fill.</param>
        [C1Description("Fills the interior of a polygon defined by an array of points specified by Point structures.")]
        public void FillPolygon(Brush brush, Point[] points)
        {
            Point[] ps = ToTwips(points);
            FPolygon polygon = new FPolygon(ps, true);
            FillShape(brush, polygon);
        }

        /// <summary>
        /// Fills the interior of a polygon defined by an array of points specified by PointF structures.
        /// </summary>
        /// <param name="brush">Brush structure that determines the characteristics of the fill.</param>
        /// <param name="points">Array of PointF structures that define the polygon to fill.</param>
        [C1Description("Fills the interior of a polygon defined by an array of points specified by PointF structures.")]
        public void FillPolygon(Brush brush, PointF[] points)
        {                
            Point[] ps = ToTwips(points);
            FPolygon polygon = new FPolygon(ps, true);
            FillShape(brush, polygon);
        }

        #endregion

        #region FillPie
        /// <summary>
        /// Fills the interior of a pie section defined by an ellipse specified by a Rectangle structure and two radial lines.
        /// </summary>
        /// <param name="brush">Brush that determines the characteristics of the fill.</param>
        /// <param name="rectangle">Rectangle structure that represents the bounding rectangle that defines the ellipse from which the pie section comes.</param>
        /// <param name="startAngle">Angle measured in degrees clockwise from the x-axis to the first side of the pie section.</param>
        /// <param name="sweepAngle">Angle measured in degrees clockwise from the startAngle parameter to the second side of the pie section. </param>
        [C1Description("Fills the interior of a pie section defined by an ellipse specified by a Rectangle structure and two radial lines.")]
        public void FillPie(Brush brush, Rectangle rectangle, float startAngle, float sweepAngle)
        {
            FillPie(brush, (RectangleF)rectangle, startAngle, sweepAngle);
        }

        /// <summary>
        /// Fills the interior of a pie section defined by an ellipse specified by a Rectangle structure and two radial lines.
        /// </summary>
        /// <param name="brush">Brush that determines the characteristics of the fill.</param>
        /// <param name="rectangle">Rectangle structure that represents the bounding rectangle that defines the ellipse from which the pie section comes.</param>
        /// <param name="startAngle">Angle measured in degrees clockwise from the x-axis to the first side of the pie section.</param>
        /// <param name="sweepAngle">Angle measured in degrees clockwise from the startAngle parameter to the second side of the pie section.</param>
        [C1Description("Fills the interior of a pie section defined by an ellipse specified by a RectangleF structure and two radial lines.")]
        public void FillPie(Brush brush, RectangleF rectangle, float startAngle, float sweepAngle)
        {
            Rectangle r = FPage.ToTwips(rectangle);
            FArc arc = new FArc(r, startAngle, sweepAngle, true, false);
            FillShape(brush, arc);
        }

        /// <summary>
        /// Fills the interior of a pie section defined by an ellipse specified by a pair of coordinates, a width, and a height and two radial lines.
        /// </summary>
        /// <param name="brush">Brush that determines the characteristics of the fill.</param>
        /// <param name="x">x-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse from which the pie section comes.</param>
        /// <param name="y">y-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse from which the pie section comes.</param>
        /// <param name="width">Width of the bounding rectangle that defines the ellipse from which the pie section comes.</param>
        /// <param name="height">Height of the bounding rectangle that defines the ellipse from which the pie section comes. </param>
        /// <param name="startAngle">Angle measured in degrees clockwise from the x-axis to the first side of the pie section.</param>
        /// <param name="sweepAngle">Angle measured in degrees clockwise from the startAngle parameter to the second side of the pie section.</param>
        [C1Description("Fills the interior of a pie section defined by an ellipse specified by a pair of coordinates, a width, and a height and two radial lines.")]
        public void FillPie(Brush brush, int x, int y, int width, int height, int startAngle, int sweepAngle)
        {
            Rectangle r = new Rectangle(x, y, width, height);
            FillPie(brush, r, startAngle, sweepAngle);
        }

        /// <summary>
        /// Fills the interior of a pie section defined by an ellipse specified by a pair of coordinates, a width, and a height and two radial lines.
        /// </summary>
        /// <param name="brush">Brush that determines the characteristics of the fill.</param>
        /// <param name="x">x-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse from which the pie section comes.</param>
        /// <param name="y">y-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse from which the pie section comes.</param>
        /// <param name="width">Width of the bounding rectangle that defines the ellipse from which the pie section comes.</param>
        /// <param name="height">Height of the bounding rectangle that defines the ellipse from which the pie section comes. </param>
        /// <param name="startAngle">Angle measured in degrees clockwise from the x-axis to the first side of the pie section.</param>
        /// <param name="sweepAngle">Angle measured in degrees clockwise from the startAngle parameter to the second side of the pie section.</param>
        [C1Description("Fills the interior of a pie section defined by an ellipse specified by a pair of coordinates, a width, and a height and two radial lines.")]
        public void FillPie(Brush brush, float x, float y, float width, float height, float startAngle, float sweepAngle)
        {
            RectangleF r = new RectangleF(x, y, width, height);
            FillPie(brush, r, startAngle, sweepAngle);
        }
        #endregion

        #region FillChord
        /// <summary>
        /// Fills the interior of a chord defined by an ellipse specified by a Rectangle structure.
        /// </summary>
        /// <param name="brush">Brush that determines the characteristics of the fill.</param>
        /// <param name="rectangle">Rectangle structure that represents the bounding rectangle that defines the ellipse from which the chord comes.</param>
        /// <param name="startAngle">Angle measured in degrees clockwise from the x-axis to the first side of the chord.</param>
        /// <param name="sweepAngle">Angle measured in degrees clockwise from the startAngle parameter to the second side of the chord. </param>
        [C1Description("Fills the interior of a chord defined by an ellipse specified by a Rectangle structure.")]
        public void FillChord(Brush brush, Rectangle rectangle, float startAngle, float sweepAngle)
        {
            FillChord(brush, (RectangleF)rectangle, startAngle, sweepAngle);
        }

        /// <summary>
        /// Fills the interior of a chord defined by an ellipse specified by a RectangleF structure.
        /// </summary>
        /// <param name="brush">Brush that determines the characteristics of the fill.</param>
        /// <param name="rectangle">RectangleF structure that represents the bounding rectangle that defines the ellipse from which the chord comes.</param>
        /// <param name="startAngle">Angle measured in degrees clockwise from the x-axis to the first side of the chord.</param>
        /// <param name="sweepAngle">Angle measured in degrees clockwise from the startAngle parameter to the second side of the chord. </param>
        [C1Description("Fills the interior of a chord defined by an ellipse specified by a RectangleF structure.")]
        public void FillChord(Brush brush, RectangleF rectangle, float startAngle, float sweepAngle)
        {
            Rectangle r = FPage.ToTwips(rectangle);
            FArc arc = new FArc(r, startAngle, sweepAngle, false, true);
            FillShape(brush, arc);
        }

        /// <summary>
        /// Fills the interior of a chord section defined by an ellipse specified by a pair of coordinates, a width, and a height and two radial angle.
        /// </summary>
        /// <param name="brush">Brush that determines the characteristics of the fill.</param>
        /// <param name="x">x-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse from which the chord comes.</param>
        /// <param name="y">y-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse from which the chord comes.</param>
        /// <param name="width">Width of the bounding rectangle that defines the ellipse from which the chord comes.</param>
        /// <param name="height">Height of the bounding rectangle that defines the ellipse from which the chord comes. </param>
        /// <param name="startAngle">Angle measured in degrees clockwise from the x-axis to the first side of the chord.</param>
        /// <param name="sweepAngle">Angle measured in degrees clockwise from the startAngle parameter to the second side of the chord.</param>
        [C1Description("Fills the interior of a chord section defined by an ellipse specified by a pair of coordinates, a width, and a height and two radial angle.")]
        public void FillChord(Brush brush, int x, int y, int width, int height, int startAngle, int sweepAngle)
        {
            Rectangle r = new Rectangle(x, y, width, height);
            FillChord(brush, r, startAngle, sweepAngle);
        }

        /// <summary>
        /// Fills the interior of a chord section defined by an ellipse specified by a pair of coordinates, a width, and a height and two radial angle.
        /// </summary>
        /// <param name="brush">Brush that determines the characteristics of the fill.</param>
        /// <param name="x">x-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse from which the chord comes.</param>
        /// <param name="y">y-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse from which the chord comes.</param>
        /// <param name="width">Width of the bounding rectangle that defines the ellipse from which the chord comes.</param>
        /// <param name="height">Height of the bounding rectangle that defines the ellipse from which the chord comes. </param>
        /// <param name="startAngle">Angle measured in degrees clockwise from the x-axis to the first side of the chord.</param>
        /// <param name="sweepAngle">Angle measured in degrees clockwise from the startAngle parameter to the second side of the chord.</param>
        [C1Description("Fills the interior of a chord section defined by an ellipse specified by a pair of coordinates, a width, and a height and two radial angle.")]
        public void FillChord(Brush brush, float x, float y, float width, float height, float startAngle, float sweepAngle)
        {
            RectangleF r = new RectangleF(x, y, width, height);
            FillChord(brush, r, startAngle, sweepAngle);
        }

        #endregion

        #region FillPath
        /// <summary>
        /// Fills the interior of a GraphicsPath object.
        /// </summary>
        /// <param name="brush">Brush structure that determines the characteristics of the fill.</param>
        /// <param name="path">GraphicsPath that represents the path to fill.</param>
        [C1Description("Fills the interior of a GraphicsPath object.")]
        public void FillPath(Brush brush, GraphicsPath path)
        {
            if (path == null)
            {
                return;
            }

            FPath path2 = new FPath(path);
            FillShape(brush, path2);
        }
        #endregion

        #region DrawImage
        /// <summary>
        /// Draws the specified Image object at the specified location and with the original size.
        /// </summary>
        /// <param name="image">Image object to draw.</param>
        /// <param name="point">Point structure that represents the upper-left corner of the drawn image.</param>
        [C1Description("Draws the specified Image object at the specified location and with the original size.")]
        public void DrawImage(Image image, Point point)
        {
            DrawImage(image, (PointF)point);
        }

        /// <summary>
        /// Draws the specified Image object at the specified location and with the original size.
        /// </summary>
        /// <param name="image">Image object to draw.</param>
        /// <param name="point">PointF structure that represents the upper-left corner of the drawn image.</param>
        [C1Description("Draws the specified Image object at the specified location and with the original size.")]
        public void DrawImage(Image image, PointF point)
        {
            RectangleF rect = new RectangleF(point.X, point.Y, image.Width, image.Height);
            DrawImage(image, rect);
        }

        /// <summary>
        /// Draws the specified Image object at the specified location and with the specified size.
        /// </summary>
        /// <param name="image">Image object to draw.</param>
        /// <param name="rect">Rectangle structure that specifies the location and size of the drawn image.</param>
        [C1Description("Draws the specified Image object at the specified location and with the specified size.")]
        public void DrawImage(Image image, Rectangle rect)
        {
            DrawImage(image, (RectangleF)rect);
        }

        /// <summary>
        /// Draws the specified Image object at the specified location and with the specified size.
        /// </summary>
        /// <param name="image">Image object to draw.</param>
        /// <param name="rect">RectangleF structure that specifies the location and size of the drawn image.</param>
        [C1Description("Draws the specified Image object at the specified location and with the specified size.")]
        public void DrawImage(Image image, RectangleF rect)
        {
            if (rect.Width == 0 || rect.Height == 0)
            {
                return;
            }

            Metafile metafile = image as Metafile;
            if (metafile != null)
            {
                this.DrawMetafile(metafile, rect);
                return;
            }

            Rectangle r = ToTwips(rect);
            FImage fImage = new FImage(r, image);
            fImage.Depth = NextDepth();
            movie.Frames(frameIndex).AddObject(fImage);
        }

        internal void DrawEmbeddedImage(DibBitmap bitmap, RectangleF bounds)
        {
            if (bounds.Width == 0 || bounds.Height == 0 || !bitmap.IsSupported)
            {
                return;
            }

            Rectangle rect = ToTwips(bounds);
            byte[] palette = null;
            byte[] imageData = null;
            bitmap.GetPaletteAndData(ref palette, ref imageData);

            FImage fimg = null;
            if (bitmap.IsJpeg)
            {
                fimg = new FImage(rect, bitmap.GetImageSize.Width, bitmap.GetImageSize.Height, imageData);
            }
            else
            {
                palette = null;
                fimg = new FImage(rect, BitmapFormat.Rgb32, bitmap.GetImageSize.Width, bitmap.GetImageSize.Height, false, imageData, palette);
            }

            fimg.Depth = NextDepth();
            movie.Frames(frameIndex).AddObject(fimg);
        }

        internal void DrawMetafile(Metafile metafile, RectangleF bounds)
        {
            MetafileRenderer renderer = new MetafileRenderer(this);
            renderer.PlayMetafileInBounds(metafile, false, bounds);
        }
        #endregion

        #region DrawIcon
        /// <summary>
        /// Draws the image represented by the specified Icon object within the area specified by a Rectangle structure.
        /// </summary>
        /// <param name="icon">Icon to draw.</param>
        /// <param name="targetRect">Rectangle structure that specifies the location and size of the resulting image on the page.</param>
        [C1Description("Draws the image represented by the specified Icon object within the area specified by a Rectangle structure.")]
        public void DrawIcon(Icon icon, Rectangle targetRect)
        {
            Bitmap bitmap = icon.ToBitmap();
            DrawImage(bitmap, targetRect);
        }

        /// <summary>
        /// Draws the image represented by the specified Icon object at the specified coordinates.
        /// </summary>
        /// <param name="icon">Icon to draw. </param>
        /// <param name="x">The x-coordinate of the upper-left corner of the drawn image. </param>
        /// <param name="y">The y-coordinate of the upper-left corner of the drawn image. </param>
        [C1Description("Draws the image represented by the specified Icon object at the specified coordinates.")]
        public void DrawIcon(Icon icon, int x, int y)
        {
            Bitmap bitmap = icon.ToBitmap();
            DrawImage(bitmap, new Point(x, y));
        }
        #endregion

        #region DrawString

        #region DrawString fields

        private static string breakChars = " -\t\n\r";

        #endregion

        #region DrawString helper
        internal static FEditText BuildTextBox(string s, Font font, Brush brush, RectangleF layoutRect, bool autoSize, StringFormat format)
        {
            bool autoWrap = true;
            FAlignment align = FAlignment.Left;

            if (format != null)
            {
                if ((format.FormatFlags & StringFormatFlags.NoWrap) != 0)
                {
                    autoWrap = false;
                }
                
                switch (format.Alignment)
                {
                    case StringAlignment.Near:
                        align = FAlignment.Left;
                        break;
                    case StringAlignment.Center:
                        align = FAlignment.Center;
                        break;
                    case StringAlignment.Far:
                        align = FAlignment.Right;
                        break;
                }
            }

            if (layoutRect.Width == 0)
            {
                autoWrap = false;
            }

            Rectangle rectangle = ToTwips(layoutRect);
            int height = font.Height * Constants.TWIPS;

            if (autoWrap)
            {
                SizeF size = MeasureString(s, font, layoutRect.Width, format);
                int textHeight = (int)(size.Height * Constants.TWIPS);
                if (format != null && format.LineAlignment == StringAlignment.Center)
                {
                    int halfOverflow = (textHeight - rectangle.Height) / 2;
                    if (halfOverflow > 0)
                    {
                        rectangle.Inflate(0, halfOverflow);
                    }
                    else
                    {
                        rectangle.Offset(0, -halfOverflow);
                    }
                }

                if (format != null && format.LineAlignment == StringAlignment.Far)
                {
                    rectangle.Offset(0, rectangle.Height - textHeight);
                }

                if (autoSize)
                {
                    rectangle.Width = (int)(size.Width * Constants.TWIPS);
                }
            }
            else
            {
                if (layoutRect.Width <= 0 || layoutRect.Height <= 0)
                {
                    SizeF size = MeasureString(s, font);
                    rectangle.Size = ToTwips(size);
                }

                if (format != null && format.LineAlignment == StringAlignment.Center)
                {
                    int halfOverflow = (height - rectangle.Height) / 2;
                    if (halfOverflow < 0)
                    {
                        rectangle.Inflate(0, halfOverflow);
                    }
                }

                if (format != null && format.LineAlignment == StringAlignment.Far)
                {
                    rectangle = new Rectangle(rectangle.Left, rectangle.Bottom - height, rectangle.Width, rectangle.Height);
                }

                if (font.Italic)
                {
                    autoSize = false;
                }
            }

            if (font.Italic || font.Size < 6f)
            {
                rectangle.Offset(30, 20);
            }

            int offset = (int)(height * 0.1);
            rectangle.Offset(0, -offset);
            rectangle.Height += offset;

            FEditText editText = new FEditText(rectangle, s, font.Name, font.Italic, font.Bold);
            editText.ReadOnly = true;
            editText.NoSelect = true;
            editText.Height = (int)(height * 0.8);
            editText.AutoSize = autoSize;
            editText.Align = align;
            editText.WordWrap = autoWrap;
            Type type = brush.GetType();
            if (type == typeof(SolidBrush))
            {
                SolidBrush solidBrush = (SolidBrush)brush;
                editText.ForeColor = solidBrush.Color;
            }

            return editText;
        }

        private void AddText(string s, Font font, Brush brush, RectangleF layoutRect, bool autoSize, StringFormat format)
        {
            if (!Transform.IsIdentity)
            {
                GraphicsPath path = new GraphicsPath();
                path.AddString(s, font.FontFamily, (int)font.Style, font.SizeInPoints * 96f / 72f, layoutRect, format);
                FillPath(brush, path);
                return;
            }

            FEditText editText = FPage.BuildTextBox(s, font, brush, layoutRect, autoSize, format);
            editText.Depth = this.NextDepth();
            movie.Frames(frameIndex).AddObject(editText);
        }
        #endregion

        #region DrawString
        /// <summary>
        /// Draws the specified text string at the specified location with the specified Brush and Font objects.
        /// </summary>
        /// <param name="s">String to draw.</param>
        /// <param name="font">Font that defines the text format of the string.</param>
        /// <param name="brush">Brush that determines the color and texture of the drawn text.</param>
        /// <param name="point">Point structure that specifies the upper-left corner of the drawn text.</param>
        [C1Description("Draws the specified text string at the specified location with the specified Brush and Font objects.")]
        public void DrawString(string s, Font font, Brush brush, Point point)
        {
            DrawString(s, font, brush, (PointF)point);
        }
        /// <summary>
        ///  Draws the specified text string at the specified location with the specified Brush and Font objects.
        /// </summary>
        /// <param name="s">String to draw.</param>
        /// <param name="font">Font that defines the text format of the string.</param>
        /// <param name="brush">Brush that determines the color and texture of the drawn text.</param>
        /// <param name="point">PointF structure that specifies the upper-left corner of the drawn text.</param>
        [C1Description("Draws the specified text string at the specified location with the specified Brush and Font objects.")]
        public void DrawString(string s, Font font, Brush brush, PointF point)
        {
            RectangleF rect = new RectangleF(point, Size.Empty);
            this.AddText(s, font, brush, rect, true, StringFormat.GenericDefault);
        }

        /// <summary>
        ///  Draws the specified text string in the specified rectangle with the specified Brush and Font objects.
        /// </summary>
        /// <param name="s">String to draw.</param>
        /// <param name="font">Font that defines the text format of the string.</param>
        /// <param name="brush">Brush that determines the color and texture of the drawn text.</param>
        /// <param name="layoutRectangle">Rectangle structure that specifies the location of the drawn text.</param>
        [C1Description("Draws the specified text string in the specified rectangle with the specified Brush and Font objects.")]
        public void DrawString(string s, Font font, Brush brush, Rectangle layoutRectangle)
        {
            DrawString(s, font, brush, (RectangleF)layoutRectangle);
        }

        /// <summary>
        /// Draws the specified text string in the specified rectangle with the specified Brush and Font objects.
        /// </summary>
        /// <param name="s">String to draw.</param>
        /// <param name="font">Font that defines the text format of the string.</param>
        /// <param name="brush">Brush that determines the color and texture of the drawn text.</param>
        /// <param name="layoutRectangle">RectangleF structure that specifies the location of the drawn text.</param>
        [C1Description("Draws the specified text string in the specified rectangle with the specified Brush and Font objects.")]
        public void DrawString(string s, Font font, Brush brush, RectangleF layoutRectangle)
        {
            this.AddText(s, font, brush, layoutRectangle, false, StringFormat.GenericDefault);
        }

        /// <summary>
        /// Draws the specified text string at the specified location with the specified Brush and Font objects using the formatting attributes of the specified StringFormat object.
        /// </summary>
        /// <param name="s">String to draw.</param>
        /// <param name="font">Font that defines the text format of the string.</param>
        /// <param name="brush">Brush that determines the color and texture of the drawn text.</param>
        /// <param name="point">Point structure that specifies the upper-left corner of the drawn text.</param>
        /// <param name="format">StringFormat object that specifies formatting attributes, such as line spacing and alignment, that are applied to the drawn text.</param>
        [C1Description("Draws the specified text string at the specified location with the specified Brush and Font objects using the formatting attributes of the specified StringFormat object.")]
        public void DrawString(string s, Font font, Brush brush, Point point, StringFormat format)
        {
            DrawString(s, font, brush, (PointF)point, format);
        }

        /// <summary>
        /// Draws the specified text string at the specified location with the specified Brush and Font objects using the formatting attributes of the specified StringFormat object.
        /// </summary>
        /// <param name="s">String to draw.</param>
        /// <param name="font">Font that defines the text format of the string.</param>
        /// <param name="brush">Brush that determines the color and texture of the drawn text.</param>
        /// <param name="point">PointF structure that specifies the upper-left corner of the drawn text.</param>
        /// <param name="format">StringFormat object that specifies formatting attributes, such as line spacing and alignment, that are applied to the drawn text.</param>
        [C1Description("Draws the specified text string at the specified location with the specified Brush and Font objects using the formatting attributes of the specified StringFormat object.")]
        public void DrawString(string s, Font font, Brush brush, PointF point, StringFormat format)
        {
            RectangleF rect = new RectangleF(point, Size.Empty);
            this.AddText(s, font, brush, rect, true, format);
        }

        /// <summary>
        /// Draws the specified text string in the specified rectangle with the specified Brush and Font objects using the formatting attributes of the specified StringFormat object.
        /// </summary>
        /// <param name="s">String to draw.</param>
        /// <param name="font">Font that defines the text format of the string.</param>
        /// <param name="brush">Brush that determines the color and texture of the drawn text.</param>
        /// <param name="layoutRectangle">Rectangle structure that specifies the location of the drawn text.</param>
        /// <param name="format">StringFormat that specifies formatting attributes, such as line spacing and alignment, that are applied to the drawn text.</param>
        [C1Description("Draws the specified text string in the specified rectangle with the specified Brush and Font objects using the formatting attributes of the specified StringFormat object.")]
        public void DrawString(string s, Font font, Brush brush, Rectangle layoutRectangle, StringFormat format)
        {
            DrawString(s, font, brush, (RectangleF)layoutRectangle, format);
        }

        /// <summary>
        /// Draws the specified text string in the specified rectangle with the specified Brush and Font objects using the formatting attributes of the specified StringFormat object.
        /// </summary>
        /// <param name="s">String to draw.</param>
        /// <param name="font">Font that defines the text format of the string.</param>
        /// <param name="brush">Brush that determines the color and texture of the drawn text.</param>
        /// <param name="layoutRectangle">RectangleF structure that specifies the location of the drawn text.</param>
        /// <param name="format">StringFormat that specifies formatting attributes, such as line spacing and alignment, that are applied to the drawn text.</param>
        [C1Description("Draws the specified text string in the specified rectangle with the specified Brush and Font objects using the formatting attributes of the specified StringFormat object.")]
        public void DrawString(string s, Font font, Brush brush, RectangleF layoutRectangle, StringFormat format)
        {
            this.AddText(s, font, brush, layoutRectangle, false, format);
        }

        /// <summary>
        /// Draws the specified text string at the specified location with the specified Brush and Font objects.
        /// </summary>
        /// <param name="s">String to draw.</param>
        /// <param name="font">Font that defines the text format of the string.</param>
        /// <param name="brush">Brush that determines the color and texture of the drawn text.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the drawn text.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the drawn text.</param>
        [C1Description("Draws the specified text string at the specified location with the specified Brush and Font objects.")]
        public void DrawString(string s, Font font, Brush brush, float x, float y)
        {
            DrawString(s, font, brush, new PointF(x, y));
        }

        /// <summary>
        /// Draws the specified text string at the specified location with the specified Brush and Font objects using the formatting attributes of the specified StringFormat object.
        /// </summary>
        /// <param name="s">String to draw.</param>
        /// <param name="font">Font that defines the text format of the string.</param>
        /// <param name="brush">Brush that determines the color and texture of the drawn text.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the drawn text.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the drawn text.</param>
        /// <param name="format">StringFormat that specifies formatting attributes, such as line spacing and alignment, that are applied to the drawn text.</param>
        [C1Description("Draws the specified text string at the specified location with the specified Brush and Font objects using the formatting attributes of the specified StringFormat object.")]
        public void DrawString(string s, Font font, Brush brush, float x, float y, StringFormat format)
        {
            DrawString(s, font, brush, new PointF(x, y), format);
        }

        /// <summary>
        /// Draws Html string.
        /// </summary>
        [C1Description("Draws Html string.")]
        public void DrawStringHtml(string s, Font font, Brush brush, RectangleF layoutRectangle)
        {
            Rectangle rectangle = ToTwips(layoutRectangle);
            int height = (int)(font.Height * Constants.TWIPS * 0.6);

            FEditText editText = new FEditText(rectangle, s, font.Name, font.Italic, font.Bold);
            editText.ReadOnly = true;
            editText.NoSelect = true;
            editText.Height = height;
            editText.AutoSize = false;
            editText.MultiLine = true;
            editText.Html = true;
            Type type = brush.GetType();
            if (type == typeof(SolidBrush))
            {
                SolidBrush solidBrush = (SolidBrush)brush;
                editText.ForeColor = solidBrush.Color;
            }

            editText.Depth = NextDepth();
            movie.Frames(frameIndex).AddObject(editText);
        }
        #endregion

        #region MeasureString
        /// <summary>
        /// Measures the specified string when drawn with the specified Font object  and formatted with the specified StringFormat object.
        /// </summary>
        /// <param name="text">String to measure.</param>
        /// <param name="font">Font defines the text format of the string.</param>
        /// <param name="width">Maximum width of the string.</param>
        /// <param name="sf">StringFormat object that represents formatting information, such as line spacing, for the string.</param>
        /// <returns>This method returns a SizeF structure that represents the size, in the units specified by the PageUnit property, of the string specified by the text parameter as drawn with the font parameter and the format parameter.</returns>
        [C1Description("Measures the specified string when drawn with the specified Font object  and formatted with the specified StringFormat object.")]
        public static SizeF MeasureString(string text, Font font, float width, StringFormat sf)
        {
            if (width <= 0)
            {
                return MeasureText(text, font);
            }

            float lh = FPage.LineHeight(font);
            RectangleF rect = new RectangleF(0, 0, width, int.MaxValue);
            Point[] lines = FPage.SplitLines(text, font, rect, sf);

            float max = 0;
            foreach (Point p in lines)
            {
                string line = text.Substring(p.X, p.Y);
                SizeF size = MeasureText(line, font);
                if (size.Width >= max)
                {
                    max = size.Width;
                }
            }


            float height = (lines.Length + 0.5f) * lh;
            return new SizeF(max, height);
        }

        /// <summary>
        /// Measures the specified string when drawn with the specified Font object.
        /// </summary>
        /// <param name="text">String to measure.</param>
        /// <param name="font">Font that defines the text format of the string.</param>
        /// <param name="width">Maximum width of the string.</param>
        /// <returns>This method returns a SizeF structure that represents the size, in the units specified by the PageUnit property, of the string specified by the text parameter as drawn with the font parameter.</returns>
        [C1Description("Measures the specified string when drawn with the specified Font object.")]
        public static SizeF MeasureString(string text, Font font, float width)
        {
            return MeasureString(text, font, width, StringFormat.GenericDefault);
        }

        /// <summary>
        /// Measures the specified string when drawn with the specified Font object.
        /// </summary>
        /// <param name="text">String to measure.</param>
        /// <param name="font">Font that defines the text format of the string.</param>
        /// <returns>This method returns a SizeF structure that represents the size, in the units specified by the PageUnit property, of the string specified by the text parameter as drawn with the font parameter.</returns>
        [C1Description("Measures the specified string when drawn with the specified Font object.")]
        public static SizeF MeasureString(string text, Font font)
        {
            return MeasureString(text, font, -1, StringFormat.GenericDefault);
        }

        #endregion

        #region MeasureString helper

        /// <summary>
        /// Measures a string using the <see cref="Graphics"/> class.
        /// </summary>
        /// <param name="text">String to measure.</param>
        /// <param name="font">Font used to format the string.</param>
        /// <returns>Size of the string in pixels.</returns>
        protected static SizeF MeasureText(string text, Font font)
        {
            SizeF size = SizeF.Empty;
            if (font != null)
            {
                using (Graphics dc = Graphics.FromImage(measureBitmap))
                {
                    text = text.Replace("\t", "    "); //tabs are measured as four spaces
                    dc.PageUnit = GraphicsUnit.Display;
                    size = dc.MeasureString(text, font);
                }
            }

            size.Height *= 1.25f;
            return size;
        }

        private static float LineHeight(Font font)
        {  
            FontFamily family = font.FontFamily;
            int lineSpace = family.GetLineSpacing(font.Style);
            int emHeight = family.GetEmHeight(font.Style);
            float lh = font.Size * lineSpace / emHeight;
            return lh;
        }

        private static Point[] SplitLines(string s, Font font, RectangleF rect, StringFormat sf)
        {
            ArrayList list = new ArrayList();

            int lastSplitIndex = -1;
            int lineStart = 0;
            int count = s.Length;
            bool wrap = false;
            bool autoWrap = sf == null || (sf.FormatFlags & StringFormatFlags.NoWrap) == 0;
            int i;
            for (i = 0; i < count; i++)
            {
                char c = s[i];
                float width;

                if (autoWrap)
                {
                    string text = s.Substring(lineStart, i - lineStart + 1);
                    SizeF size = MeasureText(text, font);
                    width = size.Width;
                    wrap = width > rect.Width;
                }

                if (!wrap && FPage.breakChars.IndexOf(c) >= 0)
                {
                    lastSplitIndex = i;
                }

                if (c == '\r' || c == '\n') //enter, new line
                {
                    if (wrap && lastSplitIndex > -1)
                    {
                        list.Add(new Point(lineStart, lastSplitIndex - lineStart + 1));
                        lineStart = lastSplitIndex + 1;
                    }

                    list.Add(new Point(lineStart, i - lineStart));

                    if (c == '\r' && i + 1 < count && s[i + 1] == '\n')
                    {
                        i++;
                    }
                    lineStart = i + 1;

                    //Reset
                    wrap = false;
                    lastSplitIndex = -1;
                }
                else if (wrap)
                {
                    if (lastSplitIndex < 0)
                    {
                        lastSplitIndex = i;
                    }

                    list.Add(new Point(lineStart, lastSplitIndex - lineStart + 1));
                    lineStart = lastSplitIndex + 1;
                    i = lastSplitIndex;

                    wrap = false;
                    lastSplitIndex = -1;
                }
            }

            if (lineStart < count)
            {
                if (autoWrap && !wrap)
                {
                    string text = s.Substring(lineStart, count - lineStart);
                    SizeF size = MeasureText(text, font);
                    float len = size.Width;
                    wrap = len > rect.Width;
                }
                if (wrap && lastSplitIndex > -1)
                {
                    list.Add(new Point(lineStart, lastSplitIndex - lineStart + 1));
                    lineStart = lastSplitIndex + 1;
                }
                list.Add(new Point(lineStart, count - lineStart));
            }

            return (Point[])list.ToArray(typeof(Point));
        }


        #endregion
        #endregion

        #region Transform
        /// <summary>
        /// Multiplies the world transformation of this page object and specified the Matrix object.
        /// </summary>
        /// <param name="matrix">A Matrix object by which to multiply the world transformation.</param>
        [C1Description("Multiplies the world transformation of this page object and specified the Matrix object.")]
        public void MultiplyTransform(Matrix matrix)
        {
            Matrix transform = Transform;
            transform.Multiply(matrix);
            this.Transform = transform;
        }


        /// <summary>
        /// Multiplies the world transformation of this page object and specified the Matrix object in the specified order.
        /// </summary>
        /// <param name="matrix">The <see cref="Matrix"/> by which to multiply the world transformation.</param>
		/// <param name="order"> A <see cref="MatrixOrder"/> that specifies in which order to multiply the two matrices.</param>
        [C1Description("Multiplies the world transformation of this page object and specified the Matrix object in the specified order.")]
        public void MultiplyTransform(Matrix matrix, MatrixOrder order)
        {
            Matrix transform = Transform;
            transform.Multiply(matrix, order);
            this.Transform = transform;
        }
        
        /// <summary>
        /// Resets the world transformation matrix of this page object to the identity matrix.
        /// </summary>
        [C1Description("Resets the world transformation matrix of this page object to the identity matrix.")]
        public void ResetTransform()
		{
			Transform = new Matrix();
		}

		/// <summary>
        /// Applies the specified rotation to the transformation matrix of this page object.
		/// </summary>
		/// <param name="angle"><see cref="float"/> Angle of rotation in degrees.</param>
        [C1Description("Applies the specified rotation to the transformation matrix of this page object.")]
        public void RotateTransform(float angle)
		{
			Matrix transform = Transform;
			transform.Rotate(angle);
			Transform = transform;
		}

		/// <summary>
        /// Applies the specified rotation to the transformation matrix of this page object in the specified order.
		/// </summary>
		/// <param name="angle"><see cref="float"/> Angle of rotation in degrees.</param>
		/// <param name="order"><see cref="MatrixOrder"/>An <see cref="MatrixOrder"/> that specifies whether to append or prepend the rotation matrix.</param>
        [C1Description("Applies the specified rotation to the transformation matrix of this page object in the specified order.")]
        public void RotateTransform(float angle, MatrixOrder order)
		{
			Matrix transform = Transform;
			transform.Rotate(angle, order);
			Transform = transform;
		}

		/// <summary>
        /// Applies the specified scaling operation to the transformation matrix of this page object by prepending it to the object's transformation matrix.
		/// </summary>
		/// <param name="sx"><see cref="float"/> Scale factor in the x direction.</param>
		/// <param name="sy"><see cref="float"/> Scale factor in the y direction.</param>
        [C1Description("Applies the specified scaling operation to the transformation matrix of this page object by prepending it to the object's transformation matrix.")]
        public void ScaleTransform(float sx, float sy)
		{
			Matrix transform = Transform;
			transform.Scale(sx, sy);
			Transform = transform;
		}

		/// <summary>
        /// Applies the specified scaling operation to the transformation matrix of this page object in the specified order.
		/// </summary>
		/// <param name="sx"><see cref="float"/> Scale factor in the x direction.</param>
		/// <param name="sy"><see cref="float"/> Scale factor in the y direction.</param>
		/// <param name="order"><see cref="MatrixOrder"/>An <see cref="MatrixOrder"/> that specifies whether the scaling operation is prepended or appended to the transformation matrix.</param>
        [C1Description("Applies the specified scaling operation to the transformation matrix of this page object in the specified order.")]
        public void ScaleTransform(float sx, float sy, MatrixOrder order)
		{
			Matrix transform = Transform;
			transform.Scale(sx, sy, order);
			Transform = transform;
		}

		/// <summary>
        /// Prepends the specified translation to the transformation matrix of this page object.
		/// </summary>
		/// <param name="dx">The value of the translation in x.</param>
		/// <param name="dy">The value of the translation in y.</param>
        [C1Description("Prepends the specified translation to the transformation matrix of this page object.")]
        public void TranslateTransform(float dx, float dy)
		{
			Matrix transform = Transform;
			transform.Translate(dx, dy);
			Transform = transform;
		}

		/// <summary>
        /// Applies the specified translation to the transformation matrix of this page object in the specified order.
		/// </summary>
		/// <param name="dx">The value of the translation in x.</param>
		/// <param name="dy">The value of the translation in y.</param>
		/// <param name="order"><see cref="MatrixOrder"/>An <see cref="MatrixOrder"/> that specifies whether the translation is prepended or appended to the transformation matrix.</param>
        [C1Description("Applies the specified translation to the transformation matrix of this page object in the specified order.")]
        public void TranslateTransform(float dx, float dy, MatrixOrder order)
		{
			Matrix transform = Transform;
			transform.Translate(dx, dy, order);
			Transform = transform;
		}
		#endregion

        /// <summary>
        /// This method add a sound into movie and play this sounds when page played
        /// </summary>
        /// <param name="fileName">the sound file name to be played</param>
        /// <returns>sound id that will be played</returns>
        public ushort PlaySound(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return 0;
            }

            SoundDefinition soundData;
            using (FileStream fs = File.OpenRead(fileName))
            {
                soundData = new WavSoundDefinition(fs, SoundFormat.Adpcm5);
            }

            SoundInfoRecord soundInfo = new SoundInfoRecord(SoundInfoRecord.SyncFlags.NoMultiple, false, false, false, false, 0, 0, 0, 0, null);
            
            SoundStreamHeadTag streamHead = new SoundStreamHeadTag((byte)soundData.FormatFlags, soundData.Channels, (ushort)soundData.SampleCount);            

            TagCollection tags = this.movie.Frames(this.frameIndex).GetTags();
            tags.Add(streamHead);
            tags.Add(soundData);
            
            StartSoundTag record = new StartSoundTag(soundData.CharacterId(), soundInfo);
            tags.Add(record);
            return soundData.CharacterId();
        }

        /// <summary>
        /// This method stops playing sound in the page
        /// It will stop all playing sounds if paramter soundID is 0, otherwise will stop the sound for this sound id
        /// </summary>
        /// <param name="soundID">identify of sound needs to be stopped</param>
        public void StopSound(ushort soundID)
        {
            if (soundID == 0)
            {
                movie.Frames(frameIndex).AddAction(new FActionStopSounds());
                return;
            }
            SoundInfoRecord soundInfo = new SoundInfoRecord(SoundInfoRecord.SyncFlags.Stop, false, false, false, false, 0, 0, 0, 0, null);
            TagCollection tags = movie.Frames(frameIndex).GetTags();            
            StartSoundTag record = new StartSoundTag(soundID, soundInfo);
            tags.Add(record);
        }
    }
}
