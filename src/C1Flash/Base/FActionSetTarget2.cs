/*
 * Action record that emits the single opcode byte 32 and stores no target name.
 */
namespace C1.C1Flash.Base
{
    public class FActionSetTarget2 : FActionRecord, IFSerialize
    {
        public FActionSetTarget2()
        {
        }

        public override void WriteToSWFStream(FSWFStream stream)
        {
            stream.WriteByte(32u);
        }
    }
}
