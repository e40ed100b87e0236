/*
 * Action record written as opcode 138 with a length word of 3, which covers the 16-bit frame index
 * and the one-byte skip count that follow it.
 */
namespace C1.C1Flash.Base
{
    public class FActionWaitForFrame : FActionRecord, IFSerialize
    {
        private ushort frameIndex;
        private ushort skipCount;

        public FActionWaitForFrame(ushort frameIndex, ushort skipCount)
        {
            this.frameIndex = frameIndex;
            this.skipCount = skipCount;
        }

        public override void WriteToSWFStream(FSWFStream stream)
        {
            stream.WriteByte(138u);
            stream.WriteWord(3u);
            stream.WriteWord(this.frameIndex);
            stream.WriteByte(this.skipCount);
        }
    }
}
