/*
 * Action record written as the bare opcode byte 29, with no length field or body.
 */
namespace C1.C1Flash.Base
{
    public class FActionSetVariable : FActionRecord, IFSerialize
    {
        public FActionSetVariable()
        {
        }

        public override void WriteToSWFStream(FSWFStream stream)
        {
            stream.WriteByte(29u);
        }
    }
}
