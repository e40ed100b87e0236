/*
 * Action record written as opcode byte 8 alone; it keeps no state to serialize.
 */
namespace C1.C1Flash.Base
{
    public class FActionToggleQuality : FActionRecord, IFSerialize
    {
        public FActionToggleQuality()
        {
        }

        public override void WriteToSWFStream(FSWFStream stream)
        {
            stream.WriteByte(8u);
        }
    }
}
