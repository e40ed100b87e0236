/*
 * Action record whose whole encoding is the opcode byte 4, since it stores no fields.
 */
namespace C1.C1Flash.Base
{
    public class FActionNextFrame : FActionRecord, IFSerialize
    {
        public FActionNextFrame()
        {
        }

        public override void WriteToSWFStream(FSWFStream stream)
        {
            stream.WriteByte(4u);
        }
    }
}
