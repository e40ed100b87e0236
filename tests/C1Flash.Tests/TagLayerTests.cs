using System.Drawing;
using System.IO;
using C1.C1Flash.Base;
using Xunit;

namespace C1Flash.Tests
{
    public class TagLayerTests
    {
        [Fact]
        public void SmallMovieWritesHeaderTagsAndFrames()
        {
            var movie = new SwfMovie();
            movie.AddTag(new NestedTagWriter(new SwfColor(Color.FromArgb(0x12, 0x34, 0x56), false)));
            var actions = new DoActionTag();
            actions.Add(new FActionStop());
            actions.Add(new FActionGotoFrame(1));
            movie.AddTag(actions);
            movie.AddTag(new EndTag());
            movie.AddTag(new EndTag());
            var ms = new MemoryStream();
            movie.SaveToMemory(ms, 4000, 3000, 12f);
            byte[] bytes = ms.ToArray();

            var swf = new SwfReader(bytes);
            Assert.Equal("FWS", swf.Signature);
            Assert.Equal(7, swf.Version);
            Assert.Equal((uint)bytes.Length, swf.FileLength);
            Assert.Equal(4000, swf.Width);
            Assert.Equal(3000, swf.Height);
            Assert.Equal(12.0, swf.FrameRate);
            Assert.Equal(2, swf.FrameCount);
            Assert.Equal(new[] { 9, 12, 1, 1, 0 }, swf.Tags.ConvertAll(t => t.Code));
            Assert.Equal(new byte[] { 0x12, 0x34, 0x56 }, swf.Tags[0].Body);
            // ActionStop, ActionGotoFrame(1) with its length, ActionEnd
            Assert.Equal(new byte[] { 0x07, 0x81, 2, 0, 1, 0, 0 }, swf.Tags[1].Body);
            Assert.Empty(swf.Tags[4].Body);
        }

        [Fact]
        public void ActionsWithValuesWriteTheirRecords()
        {
            Assert.Equal(new byte[] { 0x96, 5, 0, 0, (byte)'a', (byte)'b', (byte)'c', 0 }, Actions(new FActionPush("abc")));
            Assert.Equal(new byte[] { 0x96, 5, 0, 7, 1, 2, 0, 0 }, Actions(new FActionPush(0x201u)));
            Assert.Equal(new byte[] { 0x96, 2, 0, 5, 1 }, Actions(new FActionPush(true)));
            Assert.Equal(new byte[] { 0x96, 5, 0, 1, 0, 0, 0x80, 0x3F }, Actions(new FActionPush(1f)));
            Assert.Equal(new byte[] { 0x83, 4, 0, (byte)'u', 0, (byte)'w', 0 }, Actions(new FActionGetURL("u", "w")));
            Assert.Equal(new byte[] { 0x8C, 2, 0, (byte)'L', 0 }, Actions(new FActionGotoLabel("L")));
            Assert.Equal(new byte[] { 0x8B, 2, 0, (byte)'t', 0 }, Actions(new FActionSetTarget("t")));
            Assert.Equal(new byte[] { 0x9A, 1, 0, 0x40 }, Actions(new FActionGetURL2(FActionGetURL2.SendMethod.GET, false, false)));
        }

        private static byte[] Actions(FActionRecord action)
        {
            var stream = new FSWFStream();
            action.Serialize(stream);
            var ms = new MemoryStream();
            stream.DumpToMemory(ms);
            return ms.ToArray();
        }
    }
}
