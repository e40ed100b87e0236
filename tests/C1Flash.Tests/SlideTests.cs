/*
 * Renders C1FlashSlide movies and reads them back with SwfReader, checking frame count and rate,
 * the navigation buttons and their actions, the per-frame stop actions and texts, the button
 * images and the property range checks. The helpers split tags into frames, decode DefineButton2
 * bodies and inflate lossless bitmaps, so each assertion can look at single fields. Tests that
 * render depend on the character id counter starting over for each movie, and run one at a time as
 * set for the assembly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using C1.C1Flash;
using Xunit;

namespace C1Flash.Tests
{
    public class SlideTests
    {
        /// <summary>
        /// SWF tag codes compared against Tag.Code.
        /// </summary>
        const int ShowFrame = 1, DoAction = 12, DefineBitsLossless = 20, DefineBitsJpeg2 = 21, PlaceObject2 = 26,
            RemoveObject2 = 28, DefineShape3 = 32, DefineButton2 = 34, DefineEditText = 37;

        /// <summary>A DefineButton2 read back: records (state flags, character, depth) and (condition, actions).</summary>
        class Button
        {
            public int Id;
            public List<(int Flags, int Char, int Depth)> Records = new List<(int, int, int)>();
            public List<(int Cond, byte[] Actions)> Conds = new List<(int, byte[])>();

            public Button(byte[] b)
            {
                Id = BitConverter.ToUInt16(b, 0);
                // Skips the id, a flags byte and the 16-bit action offset, landing on the first
                // button record.
                int pos = 5;
                // The records end at a zero byte; a record's first byte is its state flags.
                while (b[pos] != 0)
                {
                    Records.Add((b[pos], BitConverter.ToUInt16(b, pos + 1), BitConverter.ToUInt16(b, pos + 3)));
                    var bits = new BitReader(b, pos + 5);
                    // The matrix is only skipped: each optional part holds two fields of n bits,
                    // and the translation always holds two fields of t bits.
                    if (bits.Read(1) == 1) { int n = (int)bits.Read(5); bits.Read(2 * n); }   // MATRIX
                    if (bits.Read(1) == 1) { int n = (int)bits.Read(5); bits.Read(2 * n); }
                    int t = (int)bits.Read(5); bits.Read(2 * t);
                    pos = bits.BytePosition;
                    // The color transform starts on a new byte.
                    bits = new BitReader(b, pos);                                              // CXFORMWITHALPHA
                    int flags = (int)bits.Read(2), nb = (int)bits.Read(4);
                    // Each of the two flag bits adds a group of four nb-bit fields; flags 3 with
                    // nb 9, for example, skip 72 bits.
                    bits.Read(nb * 4 * ((flags & 1) + (flags >> 1)));
                    pos = bits.BytePosition;
                }
                // Steps over the zero byte that ends the records.
                pos++;
                // The stored offset counts from its own field at byte 3, so it must point exactly
                // here.
                Assert.Equal(pos, 3 + BitConverter.ToUInt16(b, 3));                            // ActionOffset
                // Each condition record starts with its size up to the next record; a size of 0
                // marks the last one, which runs to the end of the body.
                for (int size = 1; size != 0; pos += size)
                {
                    size = BitConverter.ToUInt16(b, pos);
                    int end = size == 0 ? b.Length : pos + size;
                    // The 16-bit condition flags follow the size, and the action bytes follow
                    // both.
                    Conds.Add((BitConverter.ToUInt16(b, pos + 2), b.Skip(pos + 4).Take(end - pos - 4).ToArray()));
                }
            }
        }

        static C1FlashSlide NewSlide(int pages)
        {
            // Each page's rectangle is shifted 10 pixels per page index, so the pages differ.
            var slide = new C1FlashSlide(300, 200);
            for (int i = 0; i < pages; i++)
                slide.AddPage().FillRectangle(Brushes.Blue, 10 * i, 10, 50, 50);
            return slide;
        }

        /// <summary>The tags of each frame.</summary>
        static List<List<SwfReader.Tag>> Frames(SwfReader swf)
        {
            // Starts with an open frame; each ShowFrame opens the next, and End tags (code 0) are
            // dropped.
            var frames = new List<List<SwfReader.Tag>> { new List<SwfReader.Tag>() };
            foreach (var t in swf.Tags)
                if (t.Code == ShowFrame) frames.Add(new List<SwfReader.Tag>());
                else if (t.Code != 0) frames[frames.Count - 1].Add(t);
            // The list opened by the last ShowFrame is removed, so any tags after it are lost.
            frames.RemoveAt(frames.Count - 1);
            return frames;
        }

        /// <summary>
        /// The depth is at body bytes 1 and 2, after the flags byte.
        /// </summary>
        static int[] PlacedDepths(List<SwfReader.Tag> frame) =>
            frame.Where(t => t.Code == PlaceObject2).Select(t => (int)BitConverter.ToUInt16(t.Body, 1)).ToArray();

        static bool HasText(SwfReader.Tag t, string s) =>
            Encoding.UTF8.GetString(t.Body).Contains(s);

        /// <summary>
        /// Skips the 7 bytes of id, format, width and height plus the 2-byte zlib header, so
        /// DeflateStream sees raw deflate data; the trailing Adler-32 is not checked.
        /// </summary>
        static byte[] Pixels(SwfReader.Tag lossless) =>
            new DeflateStream(new MemoryStream(lossless.Body, 9, lossless.Body.Length - 9), CompressionMode.Decompress)
                .ReadFully();

        [Fact]
        public void ManualSlide_FramePerPage_ButtonsStopsAndTexts()
        {
            var slide = NewSlide(3);
            // 500 ms per page gives 2 frames per second, checked below as the 8.8 frame rate.
            slide.Interval = 500;
            string path = Path.GetTempFileName();
            try
            {
                slide.RenderToFile(path);
                var swf = SwfReader.FromFile(path);
                Assert.Equal(3, swf.FrameCount);
                Assert.Equal(2.0, swf.FrameRate);
                // Sizes are in twips, 20 per pixel.
                Assert.Equal(300 * 20, swf.Width);
                Assert.Equal(200 * 20, swf.Height);

                // four buttons, defined once; their release (0x08) actions: GotoFrame 0, PrevFrame, NextFrame, GotoFrame 2
                var buttons = swf.OfCode(DefineButton2).Select(t => new Button(t.Body)).ToList();
                Assert.Equal(4, buttons.Count);
                Assert.All(buttons, b => Assert.Equal(0x08, Assert.Single(b.Conds).Cond));
                // GotoFrame record: code, 16-bit length 2, frame index 0, then the end-of-actions
                // byte.
                Assert.Equal(new byte[] { 0x81, 2, 0, 0, 0, 0 }, buttons[0].Conds[0].Actions);
                Assert.Equal(new byte[] { 0x05, 0 }, buttons[1].Conds[0].Actions);
                Assert.Equal(new byte[] { 0x04, 0 }, buttons[2].Conds[0].Actions);
                Assert.Equal(new byte[] { 0x81, 2, 0, 2, 0, 0 }, buttons[3].Conds[0].Actions);

                // up, over, down and hit records; the hit shape has a fill, so it can be clicked
                var b0 = buttons[0];
                Assert.Equal(new[] { 1, 2, 4, 8 }, b0.Records.Select(r => r.Flags).ToArray());
                // The hit character's DefineShape3. Its bounds are skipped by reading the 5-bit
                // size and four fields, which leaves the fill-style count, and that count must be
                // 1.
                var hit = swf.OfCode(DefineShape3).Single(t => BitConverter.ToUInt16(t.Body, 0) == b0.Records[3].Char);
                var rect = new BitReader(hit.Body, 2);
                rect.Read(4 * (int)rect.Read(5));
                Assert.Equal(1, hit.Body[rect.BytePosition]);

                var frames = Frames(swf);
                for (int i = 0; i < 3; i++)
                {
                    var f = frames[i];
                    foreach (var b in buttons)
                        Assert.Contains(f, t => t.Code == PlaceObject2 && BitConverter.ToUInt16(t.Body, 3) == b.Id);
                    // The button depths in placement order, filtered to the range the buttons use.
                    Assert.Equal(new[] { 65435, 65436, 65437, 65438 }, PlacedDepths(f).Where(d => d >= 65435 && d < 65455));
                    // Each frame has one DoAction holding five 0x07 actions and the end byte.
                    Assert.Equal(Enumerable.Repeat((byte)0x07, 5).Concat(new byte[] { 0 }), Assert.Single(f, t => t.Code == DoAction).Body);
                    Assert.Contains(f, t => t.Code == DefineEditText && HasText(t, "Page " + (i + 1)));
                    // Depth 65457 is placed in every frame, and frame 1 removes the previous
                    // object there first, as asserted below.
                    Assert.Contains(65457, PlacedDepths(f));
                }
                // The header and footer texts appear only in frame 0, at depths 65455 and 65456.
                Assert.Contains(frames[0], t => t.Code == DefineEditText && HasText(t, "Page Header"));
                Assert.Contains(frames[0], t => t.Code == DefineEditText && HasText(t, "Page Footer"));
                Assert.Contains(65455, PlacedDepths(frames[0]));
                Assert.Contains(65456, PlacedDepths(frames[0]));
                Assert.Contains(frames[1], t => t.Code == RemoveObject2 && BitConverter.ToUInt16(t.Body, 0) == 65457);

                // the stream holds the same movie, texts included
                var ms = new MemoryStream();
                // A second, equal slide rendered to a stream must give the same bytes as the file,
                // which needs its character ids to start over just as they did for the first.
                var again = NewSlide(3);
                again.Interval = 500;
                again.RenderToStream(ms);
                Assert.Equal(File.ReadAllBytes(path), ms.ToArray());
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ButtonLooks_LabelsEmbeddedAndCustomImages()
        {
            // 0: labels drawn by the slide; each state and caption looks different
            var swf = SwfReader.Render(NewSlide(1));
            // Twelve bitmaps: three per button for four buttons.
            var labels = swf.OfCode(DefineBitsLossless).Select(t => Pixels(t)).ToList();
            Assert.Equal(12, labels.Count);
            Assert.NotEqual(labels[0], labels[2]);   // First up, down
            Assert.NotEqual(labels[0], labels[3]);   // First up, Back up
            var noCustom = NewSlide(1);
            noCustom.ImageIndex = 4;                 // without custom images: the labels
            // ImageIndex 4 with no CustomButtonImages set draws the same label bitmaps as the
            // default.
            Assert.Equal(labels, SwfReader.Render(noCustom).OfCode(DefineBitsLossless).Select(t => Pixels(t)).ToList());

            // 1: the embedded images, whose size sets the buttons' size
            var slide = NewSlide(1);
            Assert.Equal(new Size(60, 20), slide.FirstButton.Size);
            slide.ImageIndex = 1;
            swf = SwfReader.Render(slide);
            Assert.Equal(12, swf.OfCode(DefineBitsJpeg2).Count);
            // The embedded images replace all lossless bitmaps.
            Assert.Empty(swf.OfCode(DefineBitsLossless));

            // 4: the custom images: [0] normal, [2] down of First ... [9], [11] of Last
            slide = NewSlide(1);
            var images = new Image[12];
            for (int i = 0; i < 12; i++)
            {
                var bmp = new Bitmap(8, 8);
                // Image i is filled with red 10 * i, so each bitmap can be told apart after
                // rendering.
                using (var g = Graphics.FromImage(bmp)) g.Clear(Color.FromArgb(10 * i, 0, 0));
                images[i] = bmp;
            }
            slide.CustomButtonImages = images;
            slide.ImageIndex = 4;
            swf = SwfReader.Render(slide);
            // Byte 1 of the inflated pixels is the red of the first pixel, after its alpha byte.
            var red = swf.OfCode(DefineBitsLossless).Select(t => (int)Pixels(t)[1]).ToList();
            Assert.Equal(12, red.Count);
            for (int b = 0; b < 4; b++)
            {
                // The normal image of button b is index 3b and its down image is 3b + 2; for b = 1
                // this expects red 30 and 50.
                Assert.Equal(10 * 3 * b, red[3 * b]);
                Assert.Equal(10 * (3 * b + 2), red[3 * b + 2]);
            }
        }

        [Fact]
        public void InvisibleButtonsAndTexts_LeftOut()
        {
            var slide = NewSlide(2);
            slide.NextButton.Visible = false;
            slide.PageHeader.Visible = false;
            slide.PageFooter.Visible = false;
            slide.PageNumber.Visible = false;
            var swf = SwfReader.Render(slide);
            // Hiding Next leaves three buttons, and hiding all three texts leaves no
            // DefineEditText.
            Assert.Equal(3, swf.OfCode(DefineButton2).Count);
            Assert.Empty(swf.OfCode(DefineEditText));
            foreach (var f in Frames(swf))
            {
                // Depth 65437 is the one left empty.
                Assert.Equal(new[] { 65435, 65436, 65438 }, PlacedDepths(f).Where(d => d >= 65435));
                Assert.Equal(5, Assert.Single(f, t => t.Code == DoAction).Body.Length);   // 3 + 1 stops, end
            }
        }

        [Fact]
        public void AutomaticMode_NoButtonsNoStops()
        {
            var slide = NewSlide(3);
            // Automatic mode at 250 ms gives 4 frames per second and drops the buttons and the
            // DoAction stops.
            slide.SlideMode = SlideMode.Automatic;
            slide.Interval = 250;
            var swf = SwfReader.Render(slide);
            Assert.Equal(3, swf.FrameCount);
            Assert.Equal(4.0, swf.FrameRate);
            Assert.Empty(swf.OfCode(DefineButton2));
            Assert.Empty(swf.OfCode(DoAction));
            // The five texts stay: the header, the footer and one per page.
            Assert.Equal(5, swf.OfCode(DefineEditText).Count);
        }

        [Fact]
        public void PagesSizeIntervalChecks_AndClean()
        {
            var slide = NewSlide(0);
            var p0 = slide.AddPage();
            var p1 = slide.AddPage();
            Assert.Same(p0, slide[0]);
            Assert.Same(p1, slide[1]);
            // An index past the last page throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => slide[2]);
            Assert.Throws<ArgumentOutOfRangeException>(() => new C1FlashSlide(0, 100));
            // 2880 is the largest width accepted, 0 is rejected as a height, and an interval of 9
            // is rejected.
            Assert.Throws<ArgumentOutOfRangeException>(() => slide.Width = 2881);
            Assert.Throws<ArgumentOutOfRangeException>(() => slide.Height = 0);
            Assert.Throws<ArgumentOutOfRangeException>(() => slide.Interval = 9);
            slide.Width = 2880;
            Assert.Equal(2880 * 20, SwfReader.Render(slide).Width);

            // Clean removes all pages. After three new pages are added, the Last button's
            // GotoFrame must point at frame 2.
            slide.Clean();
            Assert.Equal(0, slide.PageCount);
            slide.AddPage();
            slide.AddPage();
            slide.AddPage();
            var swf = SwfReader.Render(slide);
            Assert.Equal(3, swf.FrameCount);
            var last = swf.OfCode(DefineButton2).Select(t => new Button(t.Body)).Last();
            Assert.Equal(new byte[] { 0x81, 2, 0, 2, 0, 0 }, last.Conds[0].Actions);
        }
    }

    static class StreamExtensions
    {
        /// <summary>
        /// Copies the stream from its current position to its end into a new array.
        /// </summary>
        public static byte[] ReadFully(this Stream s)
        {
            var ms = new MemoryStream();
            s.CopyTo(ms);
            return ms.ToArray();
        }
    }
}
