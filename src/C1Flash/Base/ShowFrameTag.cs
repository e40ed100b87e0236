/*
 * A tag that ends a frame. It has no body, hence the zero size and null buffer, and it overrides
 * IsShowFrame to return true.
 */
namespace C1.C1Flash.Base
{
    internal class ShowFrameTag : TagBase
    {
        public ShowFrameTag() : base()
        {
        }

        public override void Write(FSWFStream stream)
        {
            stream.WriteTagHeader(TagCode.ShowFrame, 0u, null);
        }

        internal override bool IsShowFrame()
        {
            return true;
        }
    }
}
