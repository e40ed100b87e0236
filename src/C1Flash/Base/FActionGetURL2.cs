/*
 * Action record with a send method and two load flags, which are packed into one byte after opcode
 * 154 and a length word of 1.
 */
namespace C1.C1Flash.Base
{
    public class FActionGetURL2 : FActionRecord, IFSerialize
    {
        private bool loadTarget;
        private bool loadVariables;
        private FActionGetURL2.SendMethod method;

        public FActionGetURL2(FActionGetURL2.SendMethod method, bool loadTarget, bool loadVariables)
        {
            this.method = method;
            this.loadTarget = loadTarget;
            this.loadVariables = loadVariables;
        }

        public override void WriteToSWFStream(FSWFStream stream)
        {
            stream.WriteByte(154u);
            stream.WriteWord(1u);
            // The 2-bit method, 4 zero bits and the two flags make 8 bits, which matches the
            // declared length of one byte; e.g. POST with only loadVariables gives bits 10 0000 0
            // 1.
            stream.WriteBits((uint) this.method, 2u);
            stream.WriteBits(0u, 4u);
            stream.WriteBits((uint) (this.loadTarget ? 1 : 0), 1u);
            stream.WriteBits((uint) (this.loadVariables ? 1 : 0), 1u);
        }

        /// <summary>
        /// The values are 0, 1 and 2 in declaration order, so each fits the 2-bit field.
        /// </summary>
        public enum SendMethod
        {
            None,
            GET,
            POST
        }
    }
}
