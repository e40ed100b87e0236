/*
 * Action record written as opcode 159 and a length word of 1, followed by one byte that is 1 when
 * play is set and 0 otherwise.
 */
namespace C1.C1Flash.Base
{
    public class FActionGotoFrame2 : FActionRecord, IFSerialize
    {
        private bool play;

        public FActionGotoFrame2(bool play)
        {
            this.play = play;
        }

        public override void WriteToSWFStream(FSWFStream stream)
        {
            stream.WriteByte(159u);
            stream.WriteWord(1u);
            stream.WriteByte(this.play ? 1u : 0u);
        }
    }
}
