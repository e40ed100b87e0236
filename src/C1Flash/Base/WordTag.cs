namespace C1.C1Flash.Base
{
    internal class WordTag : TagBase
    {
        private ushort value;

        public WordTag(ushort value) : base()
        {
            this.value = value;
        }

        public override void Write(FSWFStream stream)
        {
            FSWFStream buffer = new FSWFStream();
            buffer.WriteWord(this.value);
            stream.WriteTagHeader(TagCode.RemoveObject2, buffer.Size, buffer);
        }

        public ushort Value()
        {
            return this.value;
        }

        public void Value(ushort value)
        {
            this.value = value;
        }
    }
}
