/*
 * Defines an editable text field. The constructor stores the bounds, sixteen flags and the
 * optional values, and Write emits them as a DefineEditText tag with two flag bytes followed only
 * by the sections whose flags are set.
 */
namespace C1.C1Flash.Base
{
    internal class TextFieldTag : CharacterTag
    {
        private SwfRect bounds;
        private bool hasText;
        private bool wordWrap;
        private bool multiline;
        private bool password;
        private bool readOnly;
        private bool hasTextColor;
        private bool hasMaxLength;
        private bool hasFont;
        private bool autoSize;
        private bool hasLayout;
        private bool noSelect;
        private bool border;
        private bool html;
        private bool useOutlines;
        private ushort fontId;
        private ushort fontHeight;
        private SwfColor textColor;
        private ushort maxLength;
        private byte align;
        private ushort leftMargin;
        private ushort rightMargin;
        private ushort indent;
        private ushort leading;
        private SwfString variableName;
        private SwfString initialText;

        /// <summary>
        /// The has-flags are taken as given and are not checked against the values, so a caller
        /// must set each one to match the data it wants written; for instance, hasFont false drops
        /// fontId and fontHeight even when they are set.
        /// </summary>
        public TextFieldTag(SwfRect bounds, bool hasText, bool wordWrap, bool multiline, bool password, bool readOnly, bool hasTextColor, bool hasMaxLength, bool hasFont, bool autoSize, bool hasLayout, bool noSelect, bool border, bool html, bool useOutlines, ushort fontId, ushort fontHeight, SwfColor textColor, ushort maxLength, byte align, ushort leftMargin, ushort rightMargin, ushort indent, ushort leading, SwfString variableName, SwfString initialText) : base()
        {
            this.bounds = bounds;
            this.hasText = hasText;
            this.wordWrap = wordWrap;
            this.multiline = multiline;
            this.password = password;
            this.readOnly = readOnly;
            this.hasTextColor = hasTextColor;
            this.hasMaxLength = hasMaxLength;
            this.hasFont = hasFont;
            this.autoSize = autoSize;
            this.hasLayout = hasLayout;
            this.noSelect = noSelect;
            this.border = border;
            this.html = html;
            this.useOutlines = useOutlines;
            this.fontId = fontId;
            this.fontHeight = fontHeight;
            this.textColor = textColor;
            this.maxLength = maxLength;
            this.align = align;
            this.leftMargin = leftMargin;
            this.rightMargin = rightMargin;
            this.indent = indent;
            this.leading = leading;
            this.variableName = variableName;
            this.initialText = initialText;
        }

        public override void Write(FSWFStream stream)
        {
            FSWFStream buffer = new FSWFStream();
            buffer.WriteWord(this.CharacterId());
            // The bounds come straight after the id and must be non-null.
            this.bounds.Write(buffer);
            // These sixteen one-bit writes fill exactly two bytes; two of the positions are fixed
            // zero bits, one after hasFont and one after border.
            buffer.WriteBits(this.hasText ? 1u : 0u, 1);
            buffer.WriteBits(this.wordWrap ? 1u : 0u, 1);
            buffer.WriteBits(this.multiline ? 1u : 0u, 1);
            buffer.WriteBits(this.password ? 1u : 0u, 1);
            buffer.WriteBits(this.readOnly ? 1u : 0u, 1);
            buffer.WriteBits(this.hasTextColor ? 1u : 0u, 1);
            buffer.WriteBits(this.hasMaxLength ? 1u : 0u, 1);
            buffer.WriteBits(this.hasFont ? 1u : 0u, 1);
            buffer.WriteBits(0u, 1);
            buffer.WriteBits(this.autoSize ? 1u : 0u, 1);
            buffer.WriteBits(this.hasLayout ? 1u : 0u, 1);
            buffer.WriteBits(this.noSelect ? 1u : 0u, 1);
            buffer.WriteBits(this.border ? 1u : 0u, 1);
            buffer.WriteBits(0u, 1);
            buffer.WriteBits(this.html ? 1u : 0u, 1);
            buffer.WriteBits(this.useOutlines ? 1u : 0u, 1);
            // The optional sections follow in a fixed order of font, color, max length and layout,
            // each only when its flag is set.
            if (this.hasFont)
            {
                buffer.WriteWord(this.fontId);
                buffer.WriteWord(this.fontHeight);
            }
            if (this.hasTextColor)
            {
                this.textColor.WriteTo(buffer);
            }
            if (this.hasMaxLength)
            {
                buffer.WriteWord(this.maxLength);
            }
            // Layout is one alignment byte followed by four 16-bit words: left margin, right
            // margin, indent and leading.
            if (this.hasLayout)
            {
                buffer.WriteByte(this.align);
                buffer.WriteWord(this.leftMargin);
                buffer.WriteWord(this.rightMargin);
                buffer.WriteWord(this.indent);
                buffer.WriteWord(this.leading);
            }
            // The variable name is always written, so it must be non-null; the initial text is
            // read only when hasText is set.
            this.variableName.Write(buffer);
            if (this.hasText)
            {
                this.initialText.Write(buffer);
            }
            stream.WriteTagHeader(TagCode.DefineEditText, buffer.Size, buffer);
        }
    }
}
