/*
 * Parses a DefineShape3 tag body into its id, bounds, fill and line style tables and shape
 * records, and a PlaceObject2 body into depth, character and matrix, so tests can check what the
 * renderer wrote. The constructor switches between plain byte reads and BitReader passes. Each
 * bit-packed part (bounds, matrices, records) starts on a byte boundary, and the byte position is
 * taken back from the reader afterwards. Figures then replays the records to give the anchor
 * points of each outline.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1Flash.Tests
{
    /// <summary>Decodes the bodies of DefineShape3 (RGBA styles) and PlaceObject2 tags.</summary>
    internal class ShapeReader
    {
        /// <summary>One shape record: 'S' style change (X, Y absolute; Fill0, Fill1, Line; -1 = unchanged),
        /// 'L' straight edge (Dx, Dy), 'C' curved edge (Dx, Dy to the control, Ax, Ay from it to the anchor).</summary>
        internal class Record
        {
            public char Kind;
            public int X, Y, Dx, Dy, Ax, Ay, Fill0 = -1, Fill1 = -1, Line = -1;
            public bool MoveTo;
        }

        /// <summary>
        /// A fill style: type 0 sets only Color, types 0x10 and 0x12 set Matrix and Stops, and any
        /// other type sets BitmapId and Matrix.
        /// </summary>
        internal class Fill
        {
            public int Type, BitmapId;
            public Color Color;
            public int[] Matrix;
            public List<(int Ratio, Color Color)> Stops = new List<(int, Color)>();
        }

        public int Id;
        public Rectangle Bounds;
        public List<Fill> Fills = new List<Fill>();
        public List<(int Width, Color Color)> Lines = new List<(int, Color)>();
        public List<Record> Records = new List<Record>();

        public ShapeReader(byte[] b)
        {
            // Character id, little-endian in the first two bytes; the bit-packed bounds start at
            // byte 2.
            Id = b[0] | b[1] << 8;
            var r = new BitReader(b, 2);
            int n = (int)r.Read(5);
            // Bounds are stored as xmin, xmax, ymin, ymax, each in n signed bits, hence the
            // reordering for FromLTRB.
            int x0 = r.ReadSigned(n), x1 = r.ReadSigned(n), y0 = r.ReadSigned(n), y1 = r.ReadSigned(n);
            Bounds = Rectangle.FromLTRB(x0, y0, x1, y1);
            // BytePosition rounds up, so the padding bits after the bounds are skipped.
            int pos = r.BytePosition;
            int count = b[pos++];
            for (int i = 0; i < count; i++)
            {
                var f = new Fill { Type = b[pos++] };
                if (f.Type == 0) { f.Color = Rgba(b, pos); pos += 4; }
                else if (f.Type == 0x10 || f.Type == 0x12)
                {
                    f.Matrix = ReadMatrix(b, ref pos);
                    int stops = b[pos++];
                    // Each stop takes 5 bytes: a ratio byte, then RGBA.
                    for (int j = 0; j < stops; j++, pos += 5) f.Stops.Add((b[pos], Rgba(b, pos + 1)));
                }
                else { f.BitmapId = b[pos] | b[pos + 1] << 8; pos += 2; f.Matrix = ReadMatrix(b, ref pos); }
                Fills.Add(f);
            }
            count = b[pos++];
            // Each line style takes 6 bytes: a 16-bit little-endian width, then RGBA.
            for (int i = 0; i < count; i++, pos += 6) Lines.Add((b[pos] | b[pos + 1] << 8, Rgba(b, pos + 2)));
            r = new BitReader(b, pos);
            // Style indices in the records use these widths; with fillBits 1, for example, Fill0
            // and Fill1 can only be 0 or 1.
            int fillBits = (int)r.Read(4), lineBits = (int)r.Read(4);
            while (true)
            {
                var rec = new Record();
                // A leading 0 bit marks a style-change or end record, and a 1 marks an edge.
                if (r.Read(1) == 0)
                {
                    uint flags = r.Read(5);
                    // All five flags clear is the end record, which is not added to Records.
                    if (flags == 0) break;
                    rec.Kind = 'S';
                    // Flag 1 is a move-to with its own 5-bit coordinate width; flags 2, 4 and 8
                    // set Fill0, Fill1 and Line.
                    if ((flags & 1) != 0) { rec.MoveTo = true; int m = (int)r.Read(5); rec.X = r.ReadSigned(m); rec.Y = r.ReadSigned(m); }
                    if ((flags & 2) != 0) rec.Fill0 = (int)r.Read(fillBits);
                    if ((flags & 4) != 0) rec.Fill1 = (int)r.Read(fillBits);
                    if ((flags & 8) != 0) rec.Line = (int)r.Read(lineBits);
                }
                else if (r.Read(1) == 1)
                {
                    rec.Kind = 'L';
                    // The stored width is 2 less than the real one, so a field of 3 means 5-bit
                    // deltas.
                    int m = (int)r.Read(4) + 2;
                    // A set general-line bit gives both deltas; otherwise the next bit picks a
                    // vertical line (Dy only) or a horizontal one (Dx only).
                    if (r.Read(1) == 1) { rec.Dx = r.ReadSigned(m); rec.Dy = r.ReadSigned(m); }
                    else if (r.Read(1) == 1) rec.Dy = r.ReadSigned(m);
                    else rec.Dx = r.ReadSigned(m);
                }
                else
                {
                    rec.Kind = 'C';
                    int m = (int)r.Read(4) + 2;
                    rec.Dx = r.ReadSigned(m); rec.Dy = r.ReadSigned(m); rec.Ax = r.ReadSigned(m); rec.Ay = r.ReadSigned(m);
                }
                Records.Add(rec);
            }
        }

        /// <summary>The points the pen reaches, in order (anchors only), per figure.</summary>
        public List<List<Point>> Figures()
        {
            var figures = new List<List<Point>>();
            // Positions are running sums from the origin. Each move-to resets the pen and opens a
            // new figure, and each edge adds an anchor to the latest figure, so a move-to must
            // come before the first edge.
            Point p = Point.Empty;
            foreach (var rec in Records)
            {
                if (rec.Kind == 'S') { if (rec.MoveTo) { p = new Point(rec.X, rec.Y); figures.Add(new List<Point> { p }); } continue; }
                // Lines leave Ax and Ay at 0; for a curve the anchor is the control point plus the
                // second delta. From (0,0) with Dx 10, Dy 0, Ax 0, Ay 10, the pen moves to
                // (10,10).
                p.Offset(rec.Dx + rec.Ax, rec.Dy + rec.Ay);
                figures[figures.Count - 1].Add(p);
            }
            return figures;
        }

        /// <summary>PlaceObject2: depth, character id and matrix {scaleX, scaleY, skew0, skew1, tx, ty}.</summary>
        public static (int Depth, int Id, int[] Matrix) Place(byte[] b)
        {
            // Byte 0 holds the flags and bytes 1 and 2 the depth. Flag 2 puts a character id at
            // bytes 3 and 4 and moves the matrix to byte 5; without flag 4 the matrix is null.
            int pos = 3, id = 0;
            if ((b[0] & 2) != 0) { id = b[3] | b[4] << 8; pos = 5; }
            return (b[1] | b[2] << 8, id, (b[0] & 4) != 0 ? ReadMatrix(b, ref pos) : null);
        }

        private static int[] ReadMatrix(byte[] b, ref int pos)
        {
            var r = new BitReader(b, pos);
            // Starts as the identity in 16.16 fixed point, because the scale and rotate parts are
            // optional; the translation is always present.
            int[] m = { 65536, 65536, 0, 0, 0, 0 };
            if (r.Read(1) == 1) { int n = (int)r.Read(5); m[0] = r.ReadSigned(n); m[1] = r.ReadSigned(n); }
            if (r.Read(1) == 1) { int n = (int)r.Read(5); m[2] = r.ReadSigned(n); m[3] = r.ReadSigned(n); }
            int t = (int)r.Read(5);
            m[4] = r.ReadSigned(t); m[5] = r.ReadSigned(t);
            // Moves the caller's position to the byte after the matrix.
            pos = r.BytePosition;
            return m;
        }

        private static Color Rgba(byte[] b, int pos)
        {
            // Bytes are stored R, G, B, A, while FromArgb takes alpha first.
            return Color.FromArgb(b[pos + 3], b[pos], b[pos + 1], b[pos + 2]);
        }
    }
}
