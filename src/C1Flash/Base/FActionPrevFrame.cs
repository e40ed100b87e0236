/*
 * Action record that writes the one opcode byte 5 and nothing else, and holds no state.
 */
namespace C1.C1Flash.Base
{
    public class FActionPrevFrame : FActionRecord, IFSerialize
    {
        public FActionPrevFrame()
        {
        }

        public override void WriteToSWFStream(FSWFStream stream)
        {
            stream.WriteByte(5u);
        }
    }
}
