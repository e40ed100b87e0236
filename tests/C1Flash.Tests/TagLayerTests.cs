using System.IO;
using C1.C1Flash.Base;
using Xunit;

namespace C1Flash.Tests
{
    public class TagLayerTests
    {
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
