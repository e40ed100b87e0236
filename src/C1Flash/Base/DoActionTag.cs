/*
 * Gathers action records in order and serializes each one into a buffer, which is then written as
 * one DoAction tag behind its header.
 */
namespace C1.C1Flash.Base
{
    using System.Collections;

    internal class DoActionTag : TagBase
    {
        private ArrayList actions = new ArrayList();

        public DoActionTag()
        {
        }

        public void Add(FActionRecord action)
        {
            this.actions.Add(action);
        }

        public override void Write(FSWFStream stream)
        {
            FSWFStream buffer = new FSWFStream();
            foreach (FActionRecord record in this.actions)
            {
                record.Serialize(buffer);
            }
            // A zero byte closes the action list; with no actions, the body is just this byte.
            buffer.WriteByte(0u);
            stream.WriteTagHeader(TagCode.DoAction, buffer.Size, buffer);
        }
    }
}
