/*
 * Action record that outputs just the opcode byte 39; it has no fields to write.
 */
namespace C1.C1Flash.Base
{
    public class FActionStartDrag : FActionRecord, IFSerialize
    {
        public FActionStartDrag()
        {
        }

        public override void WriteToSWFStream(FSWFStream stream)
        {
            stream.WriteByte(39u);
        }
    }
}
