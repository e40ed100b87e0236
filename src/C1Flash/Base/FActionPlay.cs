/*
 * Action record written as the single opcode byte 6; it stores no data.
 */
namespace C1.C1Flash.Base
{
    public class FActionPlay : FActionRecord, IFSerialize
    {
        public FActionPlay()
        {
        }

        public override void WriteToSWFStream(FSWFStream stream)
        {
            stream.WriteByte(6u);
        }
    }
}
