/*
 * Checks what C1FlashCanvas writes for text, images and sounds by rendering it through SwfReader
 * and decoding the resulting tag bodies by hand. EditText and Lossless parse edit-text and
 * lossless-bitmap bodies, while ShapeReader and its Place helper read shapes and their placements.
 * OfCode returns tags in file order, so the tests index results in the order the canvas calls were
 * made. Images are built in memory and re-read through a stream. Sounds are written as small PCM
 * wave files in the temp folder and deleted before rendering.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using C1.C1Flash;
using Xunit;

namespace C1Flash.Tests
{
    public class CanvasTextImageSoundTests
    {
        /// <summary>
        /// Reads a little-endian unsigned 16-bit value at pos, the layout used for ids, sizes and
        /// dimensions in every body parsed here.
        /// </summary>
        private static int U16(byte[] b, int pos) => b[pos] | b[pos + 1] << 8;

        /// <summary>DefineEditText: id, bounds, the two flag bytes, font id and height, RGBA colour, align, text.</summary>
        private class EditText
        {
            public int Id, Flags, FontId, Height, Align;
            public Rectangle Bounds;
            public Color Color;
            public string Text;

            /// <summary>
            /// Walks the body in order: the 16-bit id, then a RECT whose field width comes from its
            /// first 5 bits, then byte-aligned fields from BytePosition on. The asserts fail the
            /// calling test when the flag bits differ from what the canvas is expected to write.
            /// </summary>
            public EditText(byte[] b)
            {
                Id = U16(b, 0);
                var r = new BitReader(b, 2);
                int n = (int)r.Read(5);
                int x0 = r.ReadSigned(n), x1 = r.ReadSigned(n), y0 = r.ReadSigned(n), y1 = r.ReadSigned(n);
                Bounds = Rectangle.FromLTRB(x0, y0, x1, y1);
                int pos = r.BytePosition;
                // The first flag byte becomes the high byte, so its bits appear in Flags shifted
                // left by 8.
                Flags = b[pos] << 8 | b[pos + 1];
                Assert.Equal(0x8D, b[pos] & 0x9F);   // hasText, readOnly, hasTextColor, hasFont; no password, max length
                Assert.Equal(0x20, b[pos + 1] & 0x20); // hasLayout
                FontId = U16(b, pos + 2);
                Height = U16(b, pos + 4);
                // The colour bytes are stored red, green, blue, alpha, while FromArgb takes alpha
                // first.
                Color = Color.FromArgb(b[pos + 9], b[pos + 6], b[pos + 7], b[pos + 8]);
                Align = b[pos + 10];
                // Skips the font id, height, colour and align (11 bytes) and four 16-bit layout
                // values (8 bytes) to reach the variable name.
                pos += 19;
                Assert.Equal(0, b[pos++]); // empty variable name
                // The text runs up to the next zero byte; with no terminator IndexOf returns -1
                // and GetString throws.
                int end = Array.IndexOf(b, (byte)0, pos);
                Text = Encoding.UTF8.GetString(b, pos, end - pos);
            }

            /// <summary>
            /// These masks test the combined word: 0x4000 and 0x2000 are bits of the first flag
            /// byte, while 0x40, 0x10 and 0x02 are bits of the second.
            /// </summary>
            public bool WordWrap => (Flags & 0x4000) != 0;
            public bool MultiLine => (Flags & 0x2000) != 0;
            public bool AutoSize => (Flags & 0x40) != 0;
            public bool NoSelect => (Flags & 0x10) != 0;
            public bool Html => (Flags & 0x02) != 0;
        }

        [Fact]
        public void DrawStringWritesDeviceFontAndEditTextOrAPathUnderATransform()
        {
            // Four of the five strings become device-font edit texts, each with its own font
            // definition. The last one, drawn after RotateTransform, is expected as an outline
            // shape instead.
            var canvas = new C1FlashCanvas(300, 200);
            var font = new Font("DejaVu Sans", 12f, FontStyle.Bold);
            var centered = new StringFormat { Alignment = StringAlignment.Center };
            canvas.DrawString("Hello world", font, new SolidBrush(Color.Red), new RectangleF(10, 20, 200, 50), centered);
            canvas.DrawString("Hi", font, Brushes.Blue, new PointF(5, 5));
            canvas.DrawString("a\r\nb", font, Brushes.Black, new Rectangle(0, 0, 100, 40), new StringFormat(StringFormatFlags.NoWrap));
            canvas.DrawStringHtml("<b>\u00e9</b>", font, Brushes.Black, new RectangleF(0, 100, 100, 40));
            canvas.RotateTransform(30);
            canvas.DrawString("Turned", font, Brushes.Black, 50, 50);

            var swf = SwfReader.Render(canvas);
            var fonts = swf.OfCode(48);
            var texts = swf.OfCode(37).ConvertAll(t => new EditText(t.Body));
            // Only four font and text tags are written, because the rotated string adds neither.
            Assert.Equal(4, fonts.Count);
            Assert.Equal(4, texts.Count);
            for (int i = 0; i < 4; i++)
            {
                byte[] f = fonts[i].Body;
                // Each edit text refers to the font definition at the same index, so fonts and
                // texts pair up in call order.
                Assert.Equal(texts[i].FontId, U16(f, 0));
                Assert.Equal(0x85, f[2]);                // HasLayout, WideCodes, Bold
                Assert.Equal("DejaVu Sans", Encoding.UTF8.GetString(f, 5, f[4]));
                Assert.Equal(new byte[] { 0, 0, 2, 0 }, f.Skip(5 + f[4]).Take(4)); // no glyphs, code table offset 2
                // Each text is written as non-selectable.
                Assert.True(texts[i].NoSelect);
            }

            var t0 = texts[0];
            Assert.Equal("Hello world", t0.Text);
            Assert.Equal(2, t0.Align);
            Assert.Equal(Color.Red.ToArgb(), t0.Color.ToArgb());
            // Plain text height is the font height in pixels times 20 twips, scaled by 0.8.
            Assert.Equal((int)(font.Height * 20 * 0.8), t0.Height);
            Assert.True(t0.WordWrap && t0.MultiLine && !t0.AutoSize && !t0.Html);
            // Bounds are in twips: the rectangle's x of 10 becomes 200 and its width of 200
            // becomes 4000.
            Assert.Equal(200, t0.Bounds.Left);
            Assert.Equal(4000, t0.Bounds.Width);

            Assert.Equal("Hi", texts[1].Text);
            // Drawn at a point, with no layout box, the text sizes itself and does not wrap.
            Assert.True(texts[1].AutoSize && !texts[1].WordWrap);
            Assert.Equal(Color.Blue.ToArgb(), texts[1].Color.ToArgb());

            // CR LF is collapsed to a single CR.
            Assert.Equal("a\rb", texts[2].Text);
            // NoWrap keeps the field multi-line but turns word wrap off.
            Assert.True(texts[2].MultiLine && !texts[2].WordWrap);

            Assert.Equal("<b>\u00e9</b>", texts[3].Text);
            Assert.True(texts[3].Html && texts[3].MultiLine);
            // HTML text uses a factor of 0.6 instead of 0.8.
            Assert.Equal((int)(font.Height * 20 * 0.6), texts[3].Height);

            // under the rotation the text is a filled shape, placed with the rotated matrix
            var place = ShapeReader.Place(swf.OfCode(26).Last().Body);
            var shape = new ShapeReader(swf.OfCode(32).Last().Body);
            Assert.Equal(shape.Id, place.Id);
            Assert.NotEqual(0, place.Matrix[2]);
            // One fill of type 0, a solid colour fill.
            Assert.True(shape.Fills.Count == 1 && shape.Fills[0].Type == 0);
            // as tall as GDI+ draws the same text in the same font
            var ink = new Bitmap(200, 60);
            using (var g = Graphics.FromImage(ink))
            {
                g.Clear(Color.White);
                g.DrawString("Turned", font, Brushes.Black, 10, 10);
            }
            // Collects every row holding a dark pixel; the first to the last gives the inked
            // height in pixels.
            var rows = Enumerable.Range(0, 60).Where(y => Enumerable.Range(0, 200).Any(x => ink.GetPixel(x, y).R < 128)).ToList();
            // The shape bounds are in twips, so dividing by 20 gives pixels. They may exceed the
            // GDI+ ink height by up to 2 pixels.
            Assert.InRange(shape.Bounds.Height / 20.0, rows.Last() - rows.First(), rows.Last() - rows.First() + 2);
        }

        [Fact]
        public void DrawStringWithANullFormatLaysOutAsTheDefaultFormat()
        {
            // The same two calls, made once with a null format and once with GenericDefault, must
            // yield identical bounds, flags and alignment.
            var canvas = new C1FlashCanvas(300, 200);
            var font = new Font("DejaVu Sans", 12f);
            foreach (var format in new[] { null, StringFormat.GenericDefault })
            {
                canvas.DrawString("Hello world", font, Brushes.Red, new RectangleF(10, 20, 60, 50), format);
                canvas.DrawString("Hi", font, Brushes.Red, new PointF(5, 5), format);
            }
            var texts = SwfReader.Render(canvas).OfCode(37).ConvertAll(t => new EditText(t.Body));
            Assert.Equal(4, texts.Count);
            // Texts 0 and 1 come from the null pass, and texts 2 and 3 from the GenericDefault
            // pass.
            for (int i = 0; i < 2; i++)
                Assert.Equal((texts[i + 2].Bounds, texts[i + 2].Flags, texts[i + 2].Align), (texts[i].Bounds, texts[i].Flags, texts[i].Align));
        }

        [Fact]
        public void MeasureStringCountsWrappedAndBrokenLines()
        {
            var font = new Font("DejaVu Sans", 10f);
            // one is the height of a single line. The lines helper scales a height so that one
            // maps to exactly 1 (1 * 1.5 - 0.5), then rounds to the nearest count.
            float one = FPage.MeasureString("x", font, 1000).Height;
            Func<string, float, StringFormat, int> lines = (s, w, sf) =>
                (int)Math.Round(FPage.MeasureString(s, font, w, sf).Height / one * 1.5f - 0.5f);
            var wrap = StringFormat.GenericDefault;
            var noWrap = new StringFormat(StringFormatFlags.NoWrap);
            // A width of twoWords + 1 fits "aaa bbb" but not the third word, which forces a break
            // at the second space.
            float twoWords = FPage.MeasureString("aaa bbb", font).Width;

            Assert.Equal(3, lines("a\r\nb\nc", 1000, wrap));         // CR LF counts once
            Assert.Equal(2, lines("aaa bbb ccc", twoWords + 1, wrap)); // breaks at the last space that fits
            Assert.Equal(1, lines("aaa bbb ccc", twoWords + 1, noWrap));
            Assert.True(lines("abcdefghijklmnop", twoWords, wrap) >= 2); // a long word is cut
            // The width reported for wrapped text stays within the given limit.
            Assert.True(FPage.MeasureString("aaa bbb ccc", font, twoWords + 1).Width <= twoWords + 1);
        }

        private static Image Load(Bitmap bitmap, ImageFormat format)
        {
            // Saving and reloading gives the Image the chosen RawFormat, so the canvas sees a PNG,
            // BMP or JPEG source. The stream is left open because Image.FromStream needs it for as
            // long as the image is used.
            var ms = new MemoryStream();
            bitmap.Save(ms, format);
            ms.Position = 0;
            return Image.FromStream(ms);
        }

        /// <summary>The pixel bytes of a DefineBitsLossless(2) body: format, width, height, inflated data.</summary>
        private static (int Format, int Width, int Height, byte[] Data) Lossless(byte[] b)
        {
            // The deflate data starts at offset 9: seven bytes of id, format, width and height,
            // then the two-byte zlib header, which DeflateStream does not read.
            using (var z = new DeflateStream(new MemoryStream(b, 9, b.Length - 9), CompressionMode.Decompress))
            {
                var data = new MemoryStream();
                z.CopyTo(data);
                return (b[2], U16(b, 3), U16(b, 5), data.ToArray());
            }
        }

        [Fact]
        public void DrawImageWritesTheBitmapAndAShapeOfTheTargetSize()
        {
            // A 4 x 3 image of one colour with a red first pixel, reloaded as both PNG and BMP;
            // the JPEG and the icon only need to exist.
            var bitmap = new Bitmap(4, 3, PixelFormat.Format24bppRgb);
            using (var g = Graphics.FromImage(bitmap)) g.Clear(Color.FromArgb(10, 20, 30));
            bitmap.SetPixel(0, 0, Color.Red);
            var png = Load(bitmap, ImageFormat.Png);
            var bmp = Load(bitmap, ImageFormat.Bmp);
            var jpeg = Load(new Bitmap(8, 8), ImageFormat.Jpeg);
            var iconBitmap = new Bitmap(16, 16, PixelFormat.Format32bppArgb);
            iconBitmap.SetPixel(0, 0, Color.Blue);
            var icon = Icon.FromHandle(iconBitmap.GetHicon());

            var canvas = new C1FlashCanvas(300, 200);
            canvas.DrawImage(png, new Point(10, 20));
            canvas.DrawImage(bmp, new Rectangle(0, 0, 8, 6));
            canvas.DrawImage(jpeg, new RectangleF(0, 0, 16, 16));
            canvas.DrawIcon(icon, 1, 2);
            var swf = SwfReader.Render(canvas);

            // Each image writes its bitmap, a shape filled with it and a placement, all in the
            // first frame. The JPEG uses tag 21, and the icon uses tag 36 so that it keeps its
            // alpha.
            Assert.Equal(new[] { 20, 32, 26, 20, 32, 26, 21, 32, 26, 36, 32, 26 }, swf.Frames()[0]);
            var opaque = swf.OfCode(20).ConvertAll(t => Lossless(t.Body));
            // The PNG and the BMP both become format 5 at their own 4 x 3 pixel size, whatever
            // target size they are drawn at.
            Assert.All(opaque, p => Assert.Equal((5, 4, 3), (p.Format, p.Width, p.Height)));
            // a pad byte, then (R, G, B, 0) rows read as PIX24 (0, R, G, B)
            Assert.Equal(new byte[] { 0, 255, 0, 0, 0, 10, 20, 30 }, opaque[0].Data.Take(8));
            // Both sources decode to identical pixels.
            Assert.Equal(opaque[0].Data, opaque[1].Data);

            var shapes = swf.OfCode(32).ConvertAll(t => new ShapeReader(t.Body));
            var places = swf.OfCode(26).ConvertAll(t => ShapeReader.Place(t.Body));
            // Shape bounds are the target in twips. The 4 x 3 PNG at (10, 20) gives (200, 400, 80,
            // 60), and the BMP stretched to 8 x 6 gives 160 x 120. The 8 x 8 JPEG drawn at 16 x 16
            // gives 320 x 320, and the 16 x 16 icon at (1, 2) gives (20, 40, 320, 320).
            Assert.Equal(new Rectangle(200, 400, 80, 60), shapes[0].Bounds);
            Assert.Equal(new Rectangle(0, 0, 160, 120), shapes[1].Bounds);
            Assert.Equal(new Rectangle(0, 0, 320, 320), shapes[2].Bounds);
            Assert.Equal(new Rectangle(20, 40, 320, 320), shapes[3].Bounds);
            var fill = shapes[0].Fills.Single();
            // 0x41 is a clipped bitmap fill.
            Assert.Equal(0x41, fill.Type);
            Assert.Equal(U16(swf.OfCode(20)[0].Body, 0), fill.BitmapId);
            // The fill matrix scales by 20 in 16.16 fixed point, one bitmap pixel per 20 twips,
            // and translates to the shape's corner at (200, 400).
            Assert.Equal(new[] { 20 << 16, 20 << 16, 0, 0, 200, 400 }, fill.Matrix);
            // The 8 x 8 JPEG drawn at 16 x 16 needs twice that scale, 40.
            Assert.Equal(new[] { 40 << 16, 40 << 16 }, shapes[2].Fills[0].Matrix.Take(2));
            Assert.Equal(shapes.Select(s => s.Id), places.Select(p => p.Id));
            // Depths run from 1 to 4 in drawing order.
            Assert.Equal(new[] { 1, 2, 3, 4 }, places.Select(p => p.Depth));

            byte[] jpegBody = swf.OfCode(21)[0].Body;
            // The JPEG shape fills with the JPEG bitmap's id.
            Assert.Equal(U16(jpegBody, 0), shapes[2].Fills[0].BitmapId);
            Assert.Equal(new byte[] { 0xFF, 0xD9, 0xFF, 0xD8, 0xFF, 0xD8 }, jpegBody.Skip(2).Take(6));

            // the icon keeps its transparency: pre-multiplied ARGB, the opaque blue pixel first
            var argb = Lossless(swf.OfCode(36)[0].Body);
            Assert.Equal((5, 16, 16, 16 * 16 * 4), (argb.Format, argb.Width, argb.Height, argb.Data.Length));
            Assert.Equal(new byte[] { 255, 0, 0, 255, 0, 0, 0, 0 }, argb.Data.Take(8));
        }

        private static void WriteWave(string path, int frames, short channels = 1, short bits = 16)
        {
            // Bytes per frame: 2 for 16-bit mono, and also 2 for 8-bit stereo.
            int block = channels * bits / 8;
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write(Encoding.ASCII.GetBytes("RIFF"));
                // The RIFF size counts everything after its own field: 36 header bytes plus the
                // data.
                w.Write(36 + frames * block);
                w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                w.Write(16);
                w.Write((short)1);      // PCM
                w.Write(channels);
                w.Write(11025);
                w.Write(11025 * block);
                w.Write((short)block);
                w.Write(bits);
                w.Write(Encoding.ASCII.GetBytes("data"));
                w.Write(frames * block);
                // i / channels is integer division, so every channel of a frame gets the same sine
                // sample. 8-bit samples are unsigned around 128; 16-bit samples are signed.
                for (int i = 0; i < frames * channels; i++)
                {
                    double v = Math.Sin(i / channels * 2 * Math.PI * 440 / 11025);
                    if (bits == 8) w.Write((byte)(128 + 60 * v)); else w.Write((short)(8000 * v));
                }
            }
        }

        [Fact]
        public void PlaySoundWritesDefinitionAndStartAndStopSoundStops()
        {
            // A unique temp name keeps runs apart. The file is deleted before rendering, so the
            // sound data must already have been read by PlaySound.
            string path = Path.Combine(Path.GetTempPath(), "c1flash-media-" + Guid.NewGuid().ToString("N") + ".wav");
            WriteWave(path, 11025);
            var canvas = new C1FlashCanvas(100, 100);
            ushort id;
            try
            {
                id = canvas.PlaySound(path);
                canvas.StopSound(id);
                // A missing file yields id 0 rather than an exception.
                Assert.Equal(0, canvas.PlaySound(path + ".missing"));
                // Rewriting the same path as 3000 frames of 8-bit stereo gives a second, different
                // sound.
                WriteWave(path, 3000, 2, 8);
                canvas.PlaySound(path);
                canvas.StopSound(0);
            }
            finally
            {
                File.Delete(path);
            }
            var swf = SwfReader.Render(canvas);

            // Expected order: the tag checked below, then the definition and start of the first
            // sound, and its stop. Then come the same three tags for the second sound, and finally
            // the action tag for StopSound(0). The missing file adds nothing.
            Assert.Equal(new[] { 18, 14, 15, 15, 18, 14, 15, 12 }, swf.Frames()[0]);
            Assert.Equal(new byte[] { 0x06, 0x12, 0x11, 0x2B }, swf.OfCode(18)[0].Body); // 11 kHz 16-bit mono, ADPCM, 11025
            byte[] sound = swf.OfCode(14)[0].Body;
            Assert.Equal(id, U16(sound, 0));
            Assert.Equal(0x16, sound[2]);                     // ADPCM, 11 kHz, 16-bit, mono
            Assert.Equal(11025, BitConverter.ToInt32(sound, 3));
            Assert.Equal(3, sound[7] >> 6);                   // 5-bit codes
            // 2 + 3 packet headers of 22 bits + 11022 codes of 5 bits = 55178 bits
            Assert.Equal(6898, sound.Length - 7);
            var starts = swf.OfCode(15);
            // The start and the stop share the id and differ only in their flag byte.
            Assert.Equal(new byte[] { (byte)id, (byte)(id >> 8), 0x10 }, starts[0].Body);
            Assert.Equal(new byte[] { (byte)id, (byte)(id >> 8), 0x20 }, starts[1].Body);

            // 8-bit stereo: the count is of sample pairs, and the data holds those 3000 frames alone:
            // 2 + 2 headers of 22 bits + 2999 * 2 codes of 5 bits = 30036 bits; StopSound(0) stops all sounds
            byte[] stereo = swf.OfCode(14)[1].Body;
            Assert.Equal(0x15, stereo[2]);
            Assert.Equal(3000, BitConverter.ToInt32(stereo, 3));
            // 30036 bits are 3754.5 bytes, so 3755.
            Assert.Equal(3755, stereo.Length - 7);
            // StopSound(0) is written as this action body rather than as a sound tag.
            Assert.Equal(new byte[] { 0x09, 0 }, swf.OfCode(12)[0].Body);
        }
    }
}
