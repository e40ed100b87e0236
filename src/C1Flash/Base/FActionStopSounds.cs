/*
 * Action record whose serialized form is only the opcode byte 9, with no payload.
 */
namespace C1.C1Flash.Base
{
    public class FActionStopSounds : FActionRecord, IFSerialize
    {
        public FActionStopSounds()
        {
        }

        public override void WriteToSWFStream(FSWFStream stream)
        {
            stream.WriteByte(9u);
        }
    }
}
