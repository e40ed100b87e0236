/*
 * Abstract tag base whose Write defaults to writing nothing and whose IsShowFrame defaults to
 * false.
 */
namespace C1.C1Flash.Base
{
    internal abstract class SwfTag : IFSerialize
    {
        public SwfTag()
        {
        }

        public virtual void Write(FSWFStream stream)
        {
        }

        internal virtual bool IsShowFrame()
        {
            return false;
        }
    }
}
