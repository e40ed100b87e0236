/*
 * Action record written as opcode 141 and a length word of 1, followed by its skip count as that
 * single byte.
 */
namespace C1.C1Flash.Base
{
    public class FActionWaitForFrame2 : FActionRecord, IFSerialize
    {
        private ushort skipCount;

        public FActionWaitForFrame2(ushort skipCount)
        {
            this.skipCount = skipCount;
        }

        public override void WriteToSWFStream(FSWFStream stream)
        {
            stream.WriteByte(141u);
            stream.WriteWord(1u);
            stream.WriteByte(this.skipCount);
        }
    }
}
