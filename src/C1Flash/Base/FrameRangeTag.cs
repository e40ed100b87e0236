namespace C1.C1Flash.Base
{
    internal class FrameRangeTag : TagBase
    {
        private ushort start;
        private ushort end;

        public FrameRangeTag(ushort start, ushort end) : base()
        {
            this.start = start;
            this.end = end;
        }

        public override void Write(FSWFStream stream)
        {
            FSWFStream buffer = new FSWFStream();
            buffer.WriteWord(this.start);
            buffer.WriteWord(this.end);
            stream.WriteTagHeader(TagCode.RemoveObject, buffer.Size, buffer);
        }

        public void End(ushort value)
        {
            this.end = value;
        }

        public ushort Start()
        {
            return this.start;
        }

        public void Start(ushort value)
        {
            this.start = value;
        }

        public ushort End()
        {
            return this.end;
        }
    }
}
