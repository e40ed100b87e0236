/*
 * A tag that removes whatever object sits at a given depth. The body is only the 16-bit depth, and
 * Depth can be changed at any time before Write runs.
 */
namespace C1.C1Flash.Base
{
    internal class RemoveObject2Tag : TagBase
    {
        private ushort depth;

        public RemoveObject2Tag(ushort depth) : base()
        {
            this.depth = depth;
        }

        public override void Write(FSWFStream stream)
        {
            FSWFStream buffer = new FSWFStream();
            buffer.WriteWord(this.depth);
            stream.WriteTagHeader(TagCode.RemoveObject2, buffer.Size, buffer);
        }

        public ushort Depth()
        {
            return this.depth;
        }

        public void Depth(ushort value)
        {
            this.depth = value;
        }
    }
}
