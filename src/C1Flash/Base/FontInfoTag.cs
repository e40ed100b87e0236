/*
 * Holds font information for a given font id: its name, flag set, bold and italic switches, and a
 * list of character codes that grows as codes are added.
 */
namespace C1.C1Flash.Base
{
    using System.Collections;

    internal class FontInfoTag : CharacterTag
    {
        private SwfString name;
        private FontFlags flags;
        private bool isBold;
        private bool isItalic;
        private ArrayList codes;
        private ushort fontId;

        public FontInfoTag(string name, ushort fontId, FontFlags flags, bool isBold, bool isItalic) : base()
        {
            this.name = new SwfString(name, false);
            this.fontId = fontId;
            this.flags = flags;
            this.isBold = isBold;
            this.isItalic = isItalic;
            this.codes = new ArrayList();
        }

        /// <summary>
        /// Codes are kept in the order they are added, and repeats are not filtered out.
        /// </summary>
        public void AddCode(ushort code)
        {
            this.codes.Add(code);
        }
    }
}
