/*
 * Action record that writes only the opcode byte 28, with neither a length nor a body.
 */
namespace C1.C1Flash.Base
{
    public class FActionGetVariable : FActionRecord, IFSerialize
    {
        public FActionGetVariable()
        {
        }

        public override void WriteToSWFStream(FSWFStream stream)
        {
            stream.WriteByte(28u);
        }
    }
}
