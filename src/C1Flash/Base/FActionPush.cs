/*
 * Action record that pushes one value; the constructor used fixes its kind, with type 0 for a
 * string, 1 for a float, 5 for a bool and 7 for an unsigned integer.
 */
namespace C1.C1Flash.Base
{
    public class FActionPush : FActionRecord, IFSerialize
    {
        private uint type;
        private SwfString stringValue;
        private float floatValue;
        private bool reserved;
        private uint intValue;

        public FActionPush(string value)
        {
            this.stringValue = new SwfString(value, true);
            this.floatValue = 0f;
            this.type = 0u;
        }

        public FActionPush(float value)
        {
            this.floatValue = value;
            this.type = 1u;
        }

        public FActionPush(bool value)
        {
            this.intValue = value ? 1u : 0u;
            this.type = 5u;
        }

        public FActionPush(uint value)
        {
            this.intValue = value;
            this.type = 7u;
        }

        public override void WriteToSWFStream(FSWFStream stream)
        {
            FSWFStream body = new FSWFStream();
            // The body starts with the type byte, then holds the value, and is handed with code
            // 150 to FActionRecord.WriteRecord.
            body.WriteByte(this.type);
            switch (this.type)
            {
                case 0u:
                    this.stringValue.Write(body);
                    break;
                case 1u:
                    // The two BitConverter calls reinterpret the float's four bytes as a uint, so
                    // its IEEE bit pattern is written; e.g. 1.0f goes out as 0x3F800000.
                    body.WriteDWord(System.BitConverter.ToUInt32(System.BitConverter.GetBytes(this.floatValue), 0));
                    break;
                case 5u:
                    // A bool takes a single byte holding 1 or 0.
                    body.WriteByte(this.intValue);
                    break;
                // Type 7 lands here and is written as a 32-bit word.
                default:
                    body.WriteDWord(this.intValue);
                    break;
            }
            FActionRecord.WriteRecord(stream, 150u, body);
        }
    }
}
