/*
 * Builds C1FlashMovie objects directly, renders them to bytes and reads the result back with
 * SwfReader. It checks the header, the tags written into each frame, and the argument checks on
 * size, frame rate and background colour.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using C1.C1Flash;
using C1.C1Flash.Base;
using Xunit;

namespace C1Flash.Tests
{
    public class MovieTests
    {
        [Fact]
        public void FramesHoldTheirObjectsAndActionsUpToTheHighestFrameAsked()
        {
            var movie = new C1FlashMovie(2000, 1000, 24f);
            var rect = new FRectangle(new Rectangle(0, 0, 200, 100));
            rect.FillSolidColor(Color.Red);
            rect.Depth = 3;
            movie.Frames(0).AddObject(rect);
            // Removing and re-adding in frame 1 writes a remove tag and a placement, but no second
            // shape definition.
            movie[1].RemoveObject(rect);
            movie[1].AddObject(rect);
            // Asking for frame 3 creates frames 0 to 3, so the file has four frames, with frame 2
            // empty.
            FFrame last = movie.Frames(3);
            last.AddAction(new FActionStop());
            last.AddAction(new FActionGotoFrame(2));
            last.AddAction(new FActionGetURL("u", "w"));
            last.AddAction(new FActionPush(true));
            last.AddAction(new FActionPlay());
            Assert.Same(movie.Frames(2), movie[2]);

            var ms = new MemoryStream();
            movie.RenderToStream(ms);
            var swf = new SwfReader(ms.ToArray());
            Assert.Equal(("FWS", 7, (uint)ms.Length), (swf.Signature, swf.Version, swf.FileLength));
            Assert.Equal((2000, 1000, 24.0, 4), (swf.Width, swf.Height, swf.FrameRate, swf.FrameCount));
            Assert.Equal(new[] { "32,26", "28,26", "", "12" }, swf.Frames().Select(f => string.Join(",", f)));
            var places = swf.OfCode(26).ConvertAll(t => ShapeReader.Place(t.Body));
            int id = new ShapeReader(swf.OfCode(32)[0].Body).Id;
            Assert.All(places, p => Assert.Equal((3, id), (p.Depth, p.Id)));
            // The remove body is depth 3 as a little-endian 16-bit value.
            Assert.Equal(new byte[] { 3, 0 }, swf.OfCode(28)[0].Body);
            // All five actions go into one action tag in the last frame.
            Assert.Equal(new byte[] { 0x07, 0x81, 2, 0, 2, 0, 0x83, 4, 0, (byte)'u', 0, (byte)'w', 0, 0x96, 2, 0, 5, 1, 0x06, 0 },
                swf.OfCode(12)[0].Body);

            // Clean drops every frame, leaving only the end tag; the same rectangle added again is
            // defined anew.
            movie.Clean();
            Assert.Equal(new[] { 0 }, SwfReader.Render(movie).Tags.Select(t => t.Code));
            movie.Frames(0).AddObject(rect);
            Assert.Equal(new[] { 32, 26, 1, 0 }, SwfReader.Render(movie).Tags.Select(t => t.Code));
        }

        [Fact]
        public void SizeRateAndBackgroundAreChecked()
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => new C1FlashMovie(0, 100));
            Assert.Throws<ArgumentOutOfRangeException>(() => new C1FlashMovie(100, 100, 0f));
            var movie = new C1FlashMovie();
            Assert.Throws<ArgumentOutOfRangeException>(() => movie.FrameRate = 0.001f);
            Assert.Throws<ArgumentOutOfRangeException>(() => movie.Width = 57601);
            // A transparent background is rejected as a plain argument error rather than a range
            // error.
            Assert.Throws<ArgumentException>(() => movie.BackgroundColor = Color.Transparent);

            movie.Frames(0);
            // White writes no background tag, while any other colour writes one with its RGB
            // bytes.
            movie.BackgroundColor = Color.White;
            Assert.Equal(new[] { 1, 0 }, SwfReader.Render(movie).Tags.Select(t => t.Code));
            movie.BackgroundColor = Color.FromArgb(1, 2, 3);
            var swf = SwfReader.Render(movie);
            Assert.Equal(new[] { 9, 1, 0 }, swf.Tags.Select(t => t.Code));
            Assert.Equal(new byte[] { 1, 2, 3 }, swf.Tags[0].Body);
        }
    }
}
