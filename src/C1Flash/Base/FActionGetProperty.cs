/*
 * Action record that writes only the opcode byte 34 and carries no operands of its own.
 */
namespace C1.C1Flash.Base
{
    public class FActionGetProperty : FActionRecord, IFSerialize
    {
        public FActionGetProperty()
        {
        }

        public override void WriteToSWFStream(FSWFStream stream)
        {
            stream.WriteByte(34u);
        }
    }
}
