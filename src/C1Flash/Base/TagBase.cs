/*
 * Concrete tag base without a character id; its Write writes nothing.
 */
namespace C1.C1Flash.Base
{
    internal class TagBase : SwfTag
    {
        public TagBase() : base()
        {
        }

        public override void Write(FSWFStream stream)
        {
        }
    }
}
