using System;
using System.Drawing;

using C1.C1Flash.Base;

namespace C1.C1Flash
{
    /// <summary>
    /// A text field drawn by the player with a device font.
    /// </summary>
    public class FEditText : FObject
    {
        private Rectangle _bounds;
        private string _text;
        private string _fontName;
        private bool _italic;
        private bool _bold;
        private bool _readOnly;
        private bool _noSelect;
        private int _height = 240;
        private bool _autoSize;
        private FAlignment _align = FAlignment.Left;
        private bool _wordWrap;
        private bool _multiLine;
        private bool _html;
        private Color _foreColor = Color.Black;
        private ushort _id;

        /// <summary>
        /// Initializes a new text field.
        /// </summary>
        /// <param name="bounds">Bounds of the field, in twips.</param>
        /// <param name="text">Text of the field.</param>
        /// <param name="fontName">Name of the device font.</param>
        /// <param name="italic">Whether the font is italic.</param>
        /// <param name="bold">Whether the font is bold.</param>
        public FEditText(Rectangle bounds, string text, string fontName, bool italic, bool bold)
        {
            _bounds = bounds;
            _text = text;
            _fontName = fontName;
            _italic = italic;
            _bold = bold;
        }

        /// <summary>
        /// Gets or sets whether the text cannot be edited.
        /// </summary>
        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }

        /// <summary>
        /// Gets or sets whether the text cannot be selected.
        /// </summary>
        public bool NoSelect
        {
            get { return _noSelect; }
            set { _noSelect = value; }
        }

        /// <summary>
        /// Gets or sets the height of the font, in twips.
        /// </summary>
        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }

        /// <summary>
        /// Gets or sets whether the field resizes to fit its text.
        /// </summary>
        public bool AutoSize
        {
            get { return _autoSize; }
            set { _autoSize = value; }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment of the text.
        /// </summary>
        public FAlignment Align
        {
            get { return _align; }
            set { _align = value; }
        }

        /// <summary>
        /// Gets or sets whether long lines wrap at the right edge of the field.
        /// </summary>
        public bool WordWrap
        {
            get { return _wordWrap; }
            set { _wordWrap = value; }
        }

        /// <summary>
        /// Gets or sets whether the field shows more than one line.
        /// </summary>
        public bool MultiLine
        {
            get { return _multiLine; }
            set { _multiLine = value; }
        }

        /// <summary>
        /// Gets or sets whether the text is HTML.
        /// </summary>
        public bool Html
        {
            get { return _html; }
            set { _html = value; }
        }

        /// <summary>
        /// Gets or sets the colour of the text.
        /// </summary>
        public Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; }
        }

        /// <summary>
        /// Gets the character id of the text field (valid once the field has been defined in a movie).
        /// </summary>
        public override ushort ID
        {
            get { return _id; }
        }

        /// <summary>
        /// Appends the device font and the text field.
        /// </summary>
        internal override void WriteDefinition(TagCollection tags)
        {
            DefineFont2Tag font = new DefineFont2Tag(_fontName, FontFlags.None, _bold, _italic);

            // the player wraps and breaks lines only in multiline fields
            bool multiLine = _multiLine || _wordWrap || (_text != null && _text.IndexOfAny(new char[] { '\r', '\n' }) >= 0);

            SwfString initialText = new SwfString(_text, true);
            initialText.isUtf8 = true;

            TextFieldTag field = new TextFieldTag(new SwfRect(_bounds), true, _wordWrap, multiLine, false, _readOnly,
                true, false, true, _autoSize, true, _noSelect, false, _html, false,
                font.CharacterId(), (ushort)_height, new SwfColor(_foreColor, true), 0, (byte)_align, 0, 0, 0, 0,
                new SwfString("", true), initialText);

            tags.Add(font);
            tags.Add(field);
            _id = field.CharacterId();
        }
    }
}
