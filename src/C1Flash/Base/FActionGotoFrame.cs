/*
 * Action record that jumps to a stored frame index; it writes opcode 129, a length word of 2, then
 * the 16-bit index.
 */
namespace C1.C1Flash.Base
{
    public class FActionGotoFrame : FActionRecord, IFSerialize
    {
        private ushort frameIndex;

        public FActionGotoFrame(ushort frameIndex)
        {
            this.frameIndex = frameIndex;
        }

        public override void WriteToSWFStream(FSWFStream stream)
        {
            stream.WriteByte(129u);
            stream.WriteWord(2u);
            stream.WriteWord(this.frameIndex);
        }
    }
}
