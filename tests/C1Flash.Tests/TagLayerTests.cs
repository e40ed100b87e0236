/*
 * Runs single tag-layer objects (action records, shape tags, matrices, color transforms) through a
 * fresh FSWFStream and compares the dumped bytes, or the objects' fields, with expected values.
 * Written is the shared path: it passes an FSWFStream to a write delegate and returns what
 * DumpToMemory produces.
 */
using System;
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
            // A push record is code 0x96, a 16-bit length, then a type byte and the value; a
            // string value (type 0) ends with a zero, so "abc" gives length 5.
            Assert.Equal(new byte[] { 0x96, 5, 0, 0, (byte)'a', (byte)'b', (byte)'c', 0 }, Actions(new FActionPush("abc")));
            // Type 7 holds a 32-bit little-endian integer, so 0x201 is stored as 1, 2, 0, 0.
            Assert.Equal(new byte[] { 0x96, 5, 0, 7, 1, 2, 0, 0 }, Actions(new FActionPush(0x201u)));
            Assert.Equal(new byte[] { 0x96, 2, 0, 5, 1 }, Actions(new FActionPush(true)));
            // Type 1 is a 32-bit float; 1.0 is 0x3F800000, stored little-endian.
            Assert.Equal(new byte[] { 0x96, 5, 0, 1, 0, 0, 0x80, 0x3F }, Actions(new FActionPush(1f)));
            Assert.Equal(new byte[] { 0x83, 4, 0, (byte)'u', 0, (byte)'w', 0 }, Actions(new FActionGetURL("u", "w")));
            Assert.Equal(new byte[] { 0x8C, 2, 0, (byte)'L', 0 }, Actions(new FActionGotoLabel("L")));
            Assert.Equal(new byte[] { 0x8B, 2, 0, (byte)'t', 0 }, Actions(new FActionSetTarget("t")));
            Assert.Equal(new byte[] { 0x9A, 1, 0, 0x40 }, Actions(new FActionGetURL2(FActionGetURL2.SendMethod.GET, false, false)));
        }

        [Fact]
        public void ShapeTagsWriteWhenTheirShapeWasNeverAskedFor()
        {
            // The first 16 bits are the tag header; shifting out the 6 length bits gives the code,
            // 2 for DefineShape and 22 for DefineShape2.
            Assert.Equal(2, BitConverter.ToUInt16(Written(new DefineShapeTag(new SwfRect(0, 0, 20, 20)).Write), 0) >> 6);
            Assert.Equal(22, BitConverter.ToUInt16(Written(new DefineShape2Tag(new SwfRect(0, 0, 20, 20)).Write), 0) >> 6);
        }

        [Fact]
        public void ConcatenatedMatricesKeepFixedPointFactorsAndTwips()
        {
            // 2 << 16 and 3 << 16 are scales 2 and 3 in 16.16 fixed point; concatenating with the
            // identity on either side must leave them and the translation unchanged.
            var m = new SwfMatrix(2 << 16, 3 << 16, 0, 0, 100, 200);
            var one = new SwfMatrix();
            one.Concatenate(m);
            m.Concatenate(new SwfMatrix());
            Assert.Equal((2 << 16, 3 << 16, 0, 0, 100, 200), (one.scaleX, one.scaleY, one.rotateSkew0, one.rotateSkew1, one.translateX, one.translateY));
            Assert.True(m.Equals(one));
        }

        [Fact]
        public void CombinedColorTransformsMultiplyInEightDotEightAndWidenTheirFields()
        {
            // Factors are 8.8, so 256 is 1.0 and 128 * 256 / 256 stays 128; both combinations must
            // serialize like a transform built directly from the product.
            var expected = Written(new AlphaColorTransform(true, true, 1000, 0, 0, 0, 128, 256, 256, 128).WriteTo);
            var alpha = AlphaColorTransform.FromOpacity(0.5);
            alpha.Combine(new AlphaColorTransform(true, true, 1000, 0, 0, 0, 128, 256, 256, 256));
            Assert.Equal(expected, Written(alpha.WriteTo));
            var color = AlphaColorTransform.FromOpacity(0.5);
            color.Combine(new ColorTransform(true, true, 1000, 0, 0, 128, 256, 256));
            Assert.Equal(expected, Written(color.WriteTo));
        }

        private static byte[] Actions(FActionRecord action)
        {
            return Written(action.Serialize);
        }

        private static byte[] Written(Action<FSWFStream> write)
        {
            var stream = new FSWFStream();
            write(stream);
            var ms = new MemoryStream();
            stream.DumpToMemory(ms);
            return ms.ToArray();
        }
    }
}
