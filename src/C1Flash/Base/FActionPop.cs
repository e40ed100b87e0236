/*
 * Action record made up solely of opcode byte 23, with no fields to serialize.
 */
namespace C1.C1Flash.Base
{
    public class FActionPop : FActionRecord, IFSerialize
    {
        public FActionPop()
        {
        }

        public override void WriteToSWFStream(FSWFStream stream)
        {
            stream.WriteByte(23u);
        }
    }
}
