/*
 * Action record that serializes to the single opcode byte 7 and nothing more.
 */
namespace C1.C1Flash.Base
{
    public class FActionStop : FActionRecord, IFSerialize
    {
        public FActionStop()
        {
        }

        public override void WriteToSWFStream(FSWFStream stream)
        {
            stream.WriteByte(7u);
        }
    }
}
