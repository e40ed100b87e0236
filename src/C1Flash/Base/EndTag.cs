namespace C1.C1Flash.Base
{
    internal class EndTag : TagBase
    {
        public EndTag() : base()
        {
        }

        public override void Write(FSWFStream stream)
        {
            stream.WriteTagHeader(TagCode.ShowFrame, 0u, null);
        }

        internal override bool IsEnd()
        {
            return true;
        }
    }
}
