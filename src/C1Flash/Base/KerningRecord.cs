/*
 * A kerning adjustment for a pair of character codes. The codes are written as single bytes or as
 * 16-bit words, depending on the IsWide flag.
 */
namespace C1.C1Flash.Base
{
    internal class KerningRecord : SwfTag
    {
        private bool isWide;
        private ushort firstCode;
        private ushort secondCode;
        private short adjustment;

        public KerningRecord(ushort firstCode, ushort secondCode, short adjustment) : base()
        {
            // A record starts narrow; DefineFont2Tag switches it to wide before writing it.
            this.isWide = false;
            this.firstCode = firstCode;
            this.secondCode = secondCode;
            this.adjustment = adjustment;
        }

        public override void Write(FSWFStream stream)
        {
            if (this.isWide)
            {
                stream.WriteWord(this.firstCode);
                stream.WriteWord(this.secondCode);
            }
            else
            {
                // In the narrow form each code takes one byte instead of two, so the record is 4
                // bytes long instead of 6.
                stream.WriteByte(this.firstCode);
                stream.WriteByte(this.secondCode);
            }
            stream.WriteWord((uint) this.adjustment);
        }

        public bool IsWide()
        {
            return this.isWide;
        }

        public void IsWide(bool value)
        {
            this.isWide = value;
        }
    }
}
