/*
 * Unit tests for the Flash canvas: each test draws with GDI+ style calls on a C1FlashCanvas,
 * renders it through SwfReader and inspects the resulting SWF tags. Tags of code 32 are parsed as
 * shapes by ShapeReader, and tags of code 26 are parsed as placements. Together they check shape
 * counts, depths, line and fill styles, bounds and placement matrices. They also check figure
 * points, the arc angle convention and gradient stops. Every coordinate checked is in twips, 20
 * per pixel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using C1.C1Flash;
using Xunit;

namespace C1Flash.Tests
{
    public class CanvasShapeTests
    {
        /// <summary>
        /// Wraps the body of every code-32 tag, in file order, in a ShapeReader, so list index
        /// matches drawing order.
        /// </summary>
        private static List<ShapeReader> Shapes(SwfReader swf)
        {
            return swf.OfCode(32).ConvertAll(t => new ShapeReader(t.Body));
        }

        [Fact]
        public void CanvasDrawsAndFillsShapesOnePlacementEach()
        {
            var canvas = new C1FlashCanvas(200, 100);
            var pen = new Pen(Color.Red, 2);
            Point[] pts = { new Point(1, 1), new Point(30, 1), new Point(30, 30) };
            var path = new GraphicsPath();
            path.AddLine(0, 0, 10, 0);
            path.AddBezier(10, 0, 20, 10, 30, 10, 40, 0);
            canvas.DrawLine(pen, 0, 0, 10, 10);
            canvas.DrawLines(pen, pts);
            canvas.DrawPolygon(pen, pts);
            canvas.DrawRectangle(pen, new Rectangle(10, 20, 30, 40));
            canvas.DrawRectangle(pen, new Rectangle(10, 20, 30, 40), new Size(5, 5));
            canvas.DrawEllipse(pen, new Rectangle(0, 0, 40, 20));
            canvas.DrawArc(pen, new Rectangle(0, 0, 40, 20), 0, 90);
            canvas.DrawPie(pen, new Rectangle(0, 0, 40, 20), 0, 90);
            canvas.DrawChord(pen, new Rectangle(0, 0, 40, 20), 0, 90);
            canvas.DrawBezier(pen, new Point(0, 0), new Point(10, 20), new Point(30, 20), new Point(40, 0));
            canvas.DrawPath(pen, path);
            // Counts the Draw calls above (eleven); the eight Fill calls below follow them, so
            // shapes[drawn] is the first fill.
            int drawn = 11;
            canvas.FillRectangle(new SolidBrush(Color.FromArgb(128, 0, 0, 255)), new Rectangle(10, 20, 30, 40));
            canvas.FillEllipse(new LinearGradientBrush(new Rectangle(0, 0, 40, 20), Color.Black, Color.White, 0f), new Rectangle(0, 0, 40, 20));
            canvas.FillRectangle(new LinearGradientBrush(new Rectangle(0, 0, 40, 20), Color.Black, Color.White, 0f), new Rectangle(0, 0, 40, 20));
            canvas.FillPolygon(new TextureBrush(new Bitmap(2, 2, PixelFormat.Format24bppRgb)), pts);
            canvas.FillPie(Brushes.Green, new Rectangle(0, 0, 40, 20), 0, 90);
            canvas.FillChord(Brushes.Green, new Rectangle(0, 0, 40, 20), 0, 90);
            canvas.FillPath(Brushes.Green, path);
            canvas.FillRectangle(Brushes.Green, new Rectangle(10, 20, 30, 40), new Size(5, 5));

            var swf = SwfReader.Render(canvas);
            // SWF sizes are in twips: 200 pixels times 20 gives 4000.
            Assert.Equal(200 * 20, swf.Width);
            Assert.Equal(100 * 20, swf.Height);
            Assert.Equal(1, swf.FrameCount);
            // Only the TextureBrush needs an image, so exactly one code-20 tag is expected.
            Assert.Single(swf.OfCode(20));   // the texture's bitmap
            var shapes = Shapes(swf);
            var places = swf.OfCode(26).ConvertAll(t => ShapeReader.Place(t.Body));
            // One shape per call, 11 drawn plus 8 filled; depths run 1 to 19 in call order and
            // each placement names its own shape.
            Assert.Equal(19, shapes.Count);
            Assert.Equal(Enumerable.Range(1, 19), places.Select(p => p.Depth));
            Assert.Equal(shapes.Select(s => s.Id), places.Select(p => p.Id));
            // Stroke width 40 is the 2-pixel pen times 20 twips.
            Assert.All(shapes.Take(drawn), s => { Assert.Empty(s.Fills); Assert.Equal((40, Color.Red.ToArgb()), (s.Lines.Single().Width, s.Lines.Single().Color.ToArgb())); });
            Assert.All(shapes.Skip(drawn), s => { Assert.Single(s.Fills); Assert.Empty(s.Lines); });
            // rectangle bounds grow by half the line width
            Assert.Equal(Rectangle.FromLTRB(180, 380, 820, 1220), shapes[3].Bounds);
            // The filled rectangle has no line, so its bounds are the plain twips: 10*20=200,
            // 20*20=400, (10+30)*20=800, (20+40)*20=1200.
            Assert.Equal(Rectangle.FromLTRB(200, 400, 800, 1200), shapes[drawn].Bounds);
            Assert.Equal(Color.FromArgb(128, 0, 0, 255), shapes[drawn].Fills[0].Color);
            Assert.Equal(0x12, shapes[drawn + 1].Fills[0].Type);   // ovals get a radial gradient
            // A LinearGradientBrush on a rectangle gives a linear gradient fill (0x10) instead of
            // the radial one.
            Assert.Equal(0x10, shapes[drawn + 2].Fills[0].Type);
            // Matrix order is scaleX, scaleY, two rotate terms, translateX, translateY in 16.16
            // fixed point. The 800x400-twip box over the 32768-wide gradient square gives
            // 800/32768*65536 = 1600 and 400/32768*65536 = 800. The translation moves to the box
            // centre (400,200).
            Assert.Equal(new[] { 1600, 800, 0, 0, 400, 200 }, shapes[drawn + 2].Fills[0].Matrix);
            Assert.Equal(0x40, shapes[drawn + 3].Fills[0].Type);   // tiled texture
            // The fill refers to the bitmap by the character id held in the first two bytes of the
            // code-20 tag body.
            Assert.Equal(BitConverter.ToUInt16(swf.OfCode(20)[0].Body, 0), shapes[drawn + 3].Fills[0].BitmapId);

            string file = Path.GetTempFileName();
            canvas.RenderToFile(file);
            var again = new MemoryStream();
            canvas.RenderToStream(again);
            // File and stream rendering must produce identical bytes.
            Assert.Equal(again.ToArray(), File.ReadAllBytes(file));
            File.Delete(file);
        }

        [Fact]
        public void ClearEmptiesTheCanvasAndSizesAreChecked()
        {
            var canvas = new C1FlashCanvas(100, 100);
            canvas.FillRectangle(Brushes.Blue, 0, 0, 10, 10);
            canvas.DrawLine(Pens.Blue, 0, 0, 10, 10);
            canvas.Clear(Color.Red);
            var swf = SwfReader.Render(canvas);
            // Clear does not drop earlier shapes. It writes the red background (9) first, keeps
            // both defined and placed shapes, and then removes both (28, 28) before showing the
            // frame (1) and ending (0).
            Assert.Equal(new[] { 9, 32, 26, 32, 26, 28, 28, 1, 0 }, swf.Tags.Select(t => t.Code));
            Assert.Equal(new byte[] { 255, 0, 0 }, swf.Tags[0].Body);

            Assert.Throws<ArgumentOutOfRangeException>(() => new C1FlashCanvas(0, 100));
            // Both a zero width and a height of 2881 are rejected.
            Assert.Throws<ArgumentOutOfRangeException>(() => new C1FlashCanvas(100, 2881));
        }

        [Fact]
        public void TransformsChangeTheMatrixOfLaterDrawings()
        {
            var canvas = new C1FlashCanvas(100, 100);
            canvas.DrawLine(Pens.Black, 0, 0, 1, 1);
            canvas.TranslateTransform(10, 5);
            canvas.DrawLine(Pens.Black, 0, 0, 1, 1);
            canvas.RotateTransform(90);
            canvas.DrawLine(Pens.Black, 0, 0, 1, 1);
            canvas.ResetTransform();
            canvas.ScaleTransform(2, 3);
            canvas.DrawLine(Pens.Black, 0, 0, 1, 1);
            canvas.MultiplyTransform(new Matrix(1, 0, 0, 1, 4, 0));
            canvas.DrawLine(Pens.Black, 0, 0, 1, 1);
            canvas.Transform = new Matrix(1, 0.5f, 0, 1, 0, 0);
            canvas.DrawLine(Pens.Black, 0, 0, 1, 1);

            var matrices = SwfReader.Render(canvas).OfCode(26).ConvertAll(t => ShapeReader.Place(t.Body).Matrix);
            Assert.Equal(new[] { 65536, 65536, 0, 0, 0, 0 }, matrices[0]);
            Assert.Equal(new[] { 65536, 65536, 0, 0, 200, 100 }, matrices[1]);
            // A rotation of 90 degrees puts sin into the first rotate term (65536) and -sin into
            // the second. The earlier translation of (10,5) pixels remains as (200,100) twips.
            Assert.Equal(new[] { 0, 0, 65536, -65536, 200, 100 }, matrices[2]);
            Assert.Equal(new[] { 131072, 196608, 0, 0, 0, 0 }, matrices[3]);
            // MultiplyTransform prepends the translation, so it is scaled too: 4 pixels * 2 = 8
            // pixels = 160 twips.
            Assert.Equal(new[] { 131072, 196608, 0, 0, 160, 0 }, matrices[4]);
            // The shear m12 = 0.5 appears as 32768 in the first rotate term.
            Assert.Equal(new[] { 65536, 65536, 32768, 0, 0, 0 }, matrices[5]);
        }

        [Fact]
        public void FilledOutlinesTakeTheFillOnTheirInsideAndClose()
        {
            Point[] clockwise = { new Point(0, 0), new Point(10, 0), new Point(10, 10) };
            var canvas = new C1FlashCanvas(100, 100);
            canvas.FillPolygon(Brushes.Black, clockwise);
            canvas.FillPolygon(Brushes.Black, clockwise.Reverse().ToArray());
            canvas.DrawLines(Pens.Black, clockwise);
            canvas.DrawPolygon(Pens.Black, clockwise);
            var shapes = Shapes(SwfReader.Render(canvas));

            var cw = shapes[0].Records[0];
            var ccw = shapes[1].Records[0];
            // With y pointing down, the clockwise triangle carries its fill on side 1 and the
            // reversed one on side 0, so the inside is filled either way.
            Assert.Equal((0, 1), (cw.Fill0, cw.Fill1));
            Assert.Equal((1, 0), (ccw.Fill0, ccw.Fill1));
            // A filled polygon closes back to its first point.
            Assert.Equal(new Point(0, 0), shapes[0].Figures()[0].Last());
            // DrawLines leaves the figure open at its last point, (10,10) pixels = (200,200)
            // twips, while DrawPolygon closes it.
            Assert.Equal(new Point(200, 200), shapes[2].Figures()[0].Last());
            Assert.Equal(new Point(0, 0), shapes[3].Figures()[0].Last());
            Assert.Equal(1, shapes[2].Records[0].Line);
        }

        [Fact]
        public void ArcsPiesAndChordsUseGdiPolarDegrees()
        {
            var rect = new Rectangle(0, 0, 200, 100);   // centre (2000, 1000) twips, radii 2000 x 1000
            var canvas = new C1FlashCanvas(300, 300);
            canvas.DrawArc(Pens.Black, rect, 45, 135);
            canvas.DrawArc(Pens.Black, rect, 0, -90);
            canvas.DrawPie(Pens.Black, rect, 0, 90);
            canvas.DrawChord(Pens.Black, rect, 90, 90);
            canvas.DrawArc(Pens.Black, rect, 10, 400);
            var figures = Shapes(SwfReader.Render(canvas)).ConvertAll(s => s.Figures()[0]);

            // 45 degrees is the point of the ellipse on the diagonal through the centre, not the parameter 45
            Assert.Equal(new Point(2894, 1894), figures[0][0]);
            // Start 45 plus sweep 135 ends at 180 degrees, the left end of the horizontal axis.
            Assert.Equal(new Point(0, 1000), figures[0].Last());
            // A negative sweep runs backwards: 0 down to -90 ends at the top, (2000,0), since y
            // points down.
            Assert.Equal(new[] { new Point(4000, 1000), new Point(2000, 0) }, new[] { figures[1][0], figures[1].Last() });
            // pie: centre, the arc from (4000,1000) to (2000,2000), back to the centre
            Assert.Equal(new Point(2000, 1000), figures[2][0]);
            // After the centre, the pie's first point is the arc start at 0 degrees, (4000,1000);
            // 90 degrees is the bottom point.
            Assert.Equal(new Point(4000, 1000), figures[2][1]);
            Assert.Contains(new Point(2000, 2000), figures[2]);
            Assert.Equal(new Point(2000, 1000), figures[2].Last());
            // chord: the arc from (2000,2000) to (0,1000), closed by a line to its start
            Assert.Equal(new Point(2000, 2000), figures[3][0]);
            // The arc from 90 to 180 degrees ends at (0,1000) just before the closing point.
            Assert.Equal(new Point(0, 1000), figures[3][figures[3].Count - 2]);
            Assert.Equal(new Point(2000, 2000), figures[3].Last());
            // the sweep stops at a full turn
            Assert.Equal(figures[4][0], figures[4].Last());
            // A sweep of 400 is cut to 360, giving 8 segments after the start point.
            Assert.Equal(8, figures[4].Count - 1);
        }

        [Fact]
        public void GradientsOfMoreThanEightStopsFallBackToTheTwoColours()
        {
            var canvas = new C1FlashCanvas(100, 100);
            // Three stops fit in a gradient; nine exceed the eight the fill allows.
            foreach (int stops in new[] { 3, 9 })
            {
                var brush = new LinearGradientBrush(new Rectangle(0, 0, 10, 10), Color.Red, Color.Blue, 0f);
                var blend = new ColorBlend(stops);
                for (int i = 0; i < stops; i++)
                {
                    // Red rises by 20 per stop, so stop 2 is (40,0,0).
                    blend.Colors[i] = Color.FromArgb(255, i * 20, 0, 0);
                    blend.Positions[i] = i / (float)(stops - 1);
                }
                brush.InterpolationColors = blend;
                canvas.FillRectangle(brush, 0, 0, 10, 10);
            }
            var fills = Shapes(SwfReader.Render(canvas)).ConvertAll(s => s.Fills[0]);

            // Positions 0, 0.5 and 1 scale to ratios 0, 127.5 rounded to 128, and 255.
            Assert.Equal(new[] { 0, 128, 255 }, fills[0].Stops.Select(s => s.Ratio));
            Assert.Equal(Color.FromArgb(255, 40, 0, 0), fills[0].Stops[2].Color);
            // With nine stops the blend is dropped and the brush's own start and end colours, red
            // and blue, are used at ratios 0 and 255.
            Assert.Equal(new[] { (0, Color.FromArgb(255, 255, 0, 0)), (255, Color.FromArgb(255, 0, 0, 255)) }, fills[1].Stops);
        }
    }
}
