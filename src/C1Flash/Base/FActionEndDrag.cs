/*
 * Action record whose serialized form is the single opcode byte 40, with no body.
 */
namespace C1.C1Flash.Base
{
    public class FActionEndDrag : FActionRecord, IFSerialize
    {
        public FActionEndDrag()
        {
        }

        public override void WriteToSWFStream(FSWFStream stream)
        {
            stream.WriteByte(40u);
        }
    }
}
