/*
 * Action record that writes just its opcode, 35, and holds no values of its own.
 */
namespace C1.C1Flash.Base
{
    public class FActionSetProperty : FActionRecord, IFSerialize
    {
        public FActionSetProperty()
        {
        }

        public override void WriteToSWFStream(FSWFStream stream)
        {
            stream.WriteByte(35u);
        }
    }
}
