using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using C1.C1Flash.Base;

namespace C1.C1Flash
{
    /// <summary>
    /// Base class of the vector shapes: an outline of straight and curved edges in twips, drawn with a line style
    /// and filled with a solid colour, a gradient or an image.
    /// </summary>
    public abstract class FShape : FObject
    {
        private int _lineWidth;
        private Color _lineColor = Color.Black;
        private bool _outline;
        private int _fillKind;              // 0 none, 1 solid, 2 gradient, 3 image
        private Color _fillColor;
        private GradientList _gradient;
        private bool _linear;
        private FImageFillType _imageFillType = FImageFillType.Clip;
        private FImage _image;
        private ushort _id;
        private List<Figure> _figures = new List<Figure>();

        // one closed or open subpath: a start point and edges, each one point (line) or two (control, anchor)
        private class Figure
        {
            internal Point Start;
            internal List<Point[]> Edges = new List<Point[]>();
            internal bool Closed;
        }

        /// <summary>
        /// Gets or sets the width of the outline in twips (0 draws no outline unless the shape is in outline mode,
        /// where it draws a one-pixel line).
        /// </summary>
        public int LineWidth
        {
            get { return _lineWidth; }
            set { _lineWidth = value; }
        }

        /// <summary>
        /// Gets or sets the colour of the outline.
        /// </summary>
        public Color LineColor
        {
            get { return _lineColor; }
            set { _lineColor = value; }
        }

        /// <summary>
        /// Gets or sets how an image set with <see cref="FillImage"/> fills the shape.
        /// </summary>
        public FImageFillType ImageFillType
        {
            get { return _imageFillType; }
            set { _imageFillType = value; }
        }

        /// <summary>
        /// Gets the character id of the shape (valid once the shape has been placed in a movie).
        /// </summary>
        public override ushort ID
        {
            get { return _id; }
        }

        /// <summary>
        /// Removes the fill: the shape draws its outline only.
        /// </summary>
        public void ClearFilling()
        {
            _fillKind = 0;
            _gradient = null;
            _image = null;
            _outline = true;
        }

        /// <summary>
        /// Fills the shape with a solid colour.
        /// </summary>
        /// <param name="color">The colour, alpha included.</param>
        public void FillSolidColor(Color color)
        {
            ClearFilling();
            _outline = false;
            _fillKind = 1;
            _fillColor = color;
        }

        /// <summary>
        /// Fills the shape with a gradient of up to 8 colours; throws an exception for more.
        /// </summary>
        /// <param name="blend">The colours and their positions (0 to 1).</param>
        /// <param name="linearFill">true for a linear gradient from left to right, false for a radial one.</param>
        public void FillGradientColor(ColorBlend blend, bool linearFill)
        {
            GradientList list = new GradientList();
            for (int i = 0; i < blend.Colors.Length; i++)
            {
                list.Add(new GradientRecord((uint)Math.Round(blend.Positions[i] * 255), new SwfColor(blend.Colors[i], true)));
            }
            SetGradient(list, linearFill);
        }

        /// <summary>
        /// Fills the shape with a gradient between two colours.
        /// </summary>
        /// <param name="startColor">The colour at the left (or the centre of a radial gradient).</param>
        /// <param name="endColor">The colour at the right (or the edge of a radial gradient).</param>
        /// <param name="linearFill">true for a linear gradient from left to right, false for a radial one.</param>
        public void FillGradientColor(Color startColor, Color endColor, bool linearFill)
        {
            GradientList list = new GradientList();
            list.Add(new GradientRecord(0, new SwfColor(startColor, true)));
            list.Add(new GradientRecord(255, new SwfColor(endColor, true)));
            SetGradient(list, linearFill);
        }

        private void SetGradient(GradientList list, bool linearFill)
        {
            ClearFilling();
            _outline = false;
            _fillKind = 2;
            _gradient = list;
            _linear = linearFill;
        }

        /// <summary>
        /// Fills the shape with an image, one pixel to 20 twips, from the origin; tiled or clipped as
        /// <see cref="ImageFillType"/> says.
        /// </summary>
        /// <param name="image">The image; its pixels are read at once.</param>
        public void FillImage(Image image)
        {
            FImage data = new FImage(Rectangle.Empty, image);
            ClearFilling();
            _outline = false;
            _fillKind = 3;
            _image = data;
        }

        #region geometry built by the shapes' constructors

        internal void MoveTo(Point point)
        {
            Figure figure = new Figure();
            figure.Start = point;
            _figures.Add(figure);
        }

        internal void LineTo(Point point)
        {
            _figures[_figures.Count - 1].Edges.Add(new Point[] { point });
        }

        internal void CurveTo(Point control, Point anchor)
        {
            _figures[_figures.Count - 1].Edges.Add(new Point[] { control, anchor });
        }

        internal void CloseFigure()
        {
            _figures[_figures.Count - 1].Closed = true;
        }

        /// <summary>
        /// Adds quadratic curves along an ellipse, from parametric angle t0 by sweep (radians, y down), at most
        /// 45 degrees each; starts a figure at the first point when <paramref name="move"/> is set, else draws
        /// a line to it.
        /// </summary>
        internal void AddEllipticArc(double cx, double cy, double rx, double ry, double t0, double sweep, bool move)
        {
            Point first = new Point((int)Math.Round(cx + rx * Math.Cos(t0)), (int)Math.Round(cy + ry * Math.Sin(t0)));
            if (move)
            {
                MoveTo(first);
            }
            else
            {
                LineTo(first);
            }
            int n = Math.Max(1, (int)Math.Ceiling(Math.Abs(sweep) / (Math.PI / 4) - 1e-9));
            double delta = sweep / n;
            double k = 1.0 / Math.Cos(delta / 2);
            for (int i = 0; i < n; i++)
            {
                double tm = t0 + delta * (i + 0.5);
                double t1 = t0 + delta * (i + 1);
                Point control = new Point((int)Math.Round(cx + rx * Math.Cos(tm) * k), (int)Math.Round(cy + ry * Math.Sin(tm) * k));
                Point anchor = new Point((int)Math.Round(cx + rx * Math.Cos(t1)), (int)Math.Round(cy + ry * Math.Sin(t1)));
                CurveTo(control, anchor);
            }
        }

        #endregion

        internal override void WriteDefinition(TagCollection tags)
        {
            bool hasFill = _fillKind != 0;
            bool hasLine = _outline || _lineWidth > 0;
            int lineWidth = _lineWidth > 0 ? _lineWidth : Constants.TWIPS;

            Rectangle geometry = GetGeometryBounds();
            Rectangle bounds = geometry;
            if (hasLine && !bounds.IsEmpty)
            {
                bounds.Inflate(lineWidth / 2, lineWidth / 2);
            }

            CharacterTag bitmap = null;
            if (_fillKind == 3)
            {
                bitmap = _image.NewBitmapTag();
                tags.Add(bitmap);
            }

            DefineShape3Tag shape = new DefineShape3Tag(new SwfRect(bounds));
            ShapeDefinition definition = shape.GetShape();
            uint fill = 0;
            uint line = 0;
            switch (_fillKind)
            {
                case 1:
                    fill = (uint)definition.AddSolidFill(new SwfColor(_fillColor, true));
                    break;
                case 2:
                    SwfMatrix gradientMatrix = new SwfMatrix(geometry.Width * 2, geometry.Height * 2, 0, 0,
                        geometry.Left + geometry.Width / 2, geometry.Top + geometry.Height / 2);
                    fill = (uint)definition.AddFillStyle(new GradientFillStyle(_linear, gradientMatrix, _gradient));
                    break;
                case 3:
                    SwfMatrix bitmapMatrix = new SwfMatrix(20 << 16, 20 << 16, 0, 0, 0, 0);
                    fill = (uint)definition.AddFillStyle(new BitmapFillStyle(_imageFillType != FImageFillType.Tile, true, bitmap.CharacterId(), bitmapMatrix));
                    break;
            }
            if (hasLine)
            {
                line = (uint)definition.AddLineStyle(lineWidth, new SwfColor(_lineColor, true));
            }

            bool first = true;
            foreach (Figure figure in _figures)
            {
                if (figure.Edges.Count == 0)
                {
                    continue;
                }
                uint fill0 = 0;
                uint fill1 = 0;
                if (hasFill)
                {
                    // y down: a positive area runs clockwise on screen, with the interior on the right (FillStyle1)
                    if (GetArea(figure) > 0)
                    {
                        fill1 = fill;
                    }
                    else
                    {
                        fill0 = fill;
                    }
                }
                definition.AddRecord(new StyleChangeRecord(false, first && hasLine, hasFill, hasFill, true,
                    figure.Start.X, figure.Start.Y, fill0, fill1, line, null, null));
                first = false;

                Point current = figure.Start;
                foreach (Point[] edge in figure.Edges)
                {
                    if (edge.Length == 1)
                    {
                        AddLine(definition, ref current, edge[0]);
                    }
                    else if (edge[0] != current || edge[1] != current)
                    {
                        definition.AddRecord(new CurvedEdgeRecord(edge[0].X - current.X, edge[0].Y - current.Y,
                            edge[1].X - edge[0].X, edge[1].Y - edge[0].Y));
                        current = edge[1];
                    }
                }
                if (hasFill || figure.Closed)
                {
                    AddLine(definition, ref current, figure.Start);
                }
            }
            definition.AddRecord(new EndShapeRecord());

            tags.Add(shape);
            _id = shape.CharacterId();
        }

        private static void AddLine(ShapeDefinition definition, ref Point current, Point to)
        {
            if (to != current)
            {
                definition.AddRecord(new StraightEdgeRecord(to.X - current.X, to.Y - current.Y));
                current = to;
            }
        }

        // twice the shoelace area of the figure's points (controls included), positive when clockwise on screen
        private static long GetArea(Figure figure)
        {
            long area = 0;
            Point previous = figure.Start;
            foreach (Point[] edge in figure.Edges)
            {
                foreach (Point p in edge)
                {
                    area += (long)previous.X * p.Y - (long)p.X * previous.Y;
                    previous = p;
                }
            }
            area += (long)previous.X * figure.Start.Y - (long)figure.Start.X * previous.Y;
            return area;
        }

        private Rectangle GetGeometryBounds()
        {
            int left = int.MaxValue, top = int.MaxValue, right = int.MinValue, bottom = int.MinValue;
            foreach (Figure figure in _figures)
            {
                if (figure.Edges.Count == 0)
                {
                    continue;
                }
                List<Point> points = new List<Point>();
                points.Add(figure.Start);
                foreach (Point[] edge in figure.Edges)
                {
                    points.AddRange(edge);
                }
                foreach (Point p in points)
                {
                    left = Math.Min(left, p.X);
                    top = Math.Min(top, p.Y);
                    right = Math.Max(right, p.X);
                    bottom = Math.Max(bottom, p.Y);
                }
            }
            if (left > right)
            {
                return Rectangle.Empty;
            }
            return Rectangle.FromLTRB(left, top, right, bottom);
        }
    }
}
