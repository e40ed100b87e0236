namespace C1.C1Flash.Base
{
    using System.Collections;

    internal class ClipAction : IFSerialize
    {
        private uint eventFlags;
        private ArrayList actions = new ArrayList();

        public ClipAction()
        {
        }

        public virtual void WriteWithLength(FSWFStream stream)
        {
            FSWFStream buffer = new FSWFStream();
            buffer.WriteWord(this.eventFlags);
            foreach (FActionRecord record in this.actions)
            {
                record.Serialize(buffer);
            }
            buffer.WriteByte(0u);
            stream.WriteWord(2u + buffer.Size);
            stream.Append(buffer);
        }

        public void Clear()
        {
            this.actions.Clear();
            this.eventFlags = 0u;
        }

        public void AddEvent(ClipEventType eventType)
        {
            switch (eventType)
            {
                case ClipEventType.Data:
                    this.eventFlags |= 0x100u;
                    break;

                case ClipEventType.KeyUp:
                    this.eventFlags |= 0x80u;
                    break;

                case ClipEventType.KeyDown:
                    this.eventFlags |= 0x40u;
                    break;

                case ClipEventType.MouseUp:
                    this.eventFlags |= 0x20u;
                    break;

                case ClipEventType.MouseDown:
                    this.eventFlags |= 0x10u;
                    break;

                case ClipEventType.MouseMove:
                    this.eventFlags |= 8u;
                    break;

                case ClipEventType.Unload:
                    this.eventFlags |= 4u;
                    break;

                case ClipEventType.EnterFrame:
                    this.eventFlags |= 2u;
                    break;

                case ClipEventType.Load:
                    this.eventFlags |= 1u;
                    break;
            }
        }

        public void AddKeyCode(uint keyCode)
        {
            this.eventFlags |= (keyCode << 9);
        }

        public void Add(FActionRecord action)
        {
            this.actions.Add(action);
        }

        public void WriteLast(FSWFStream stream)
        {
            stream.WriteWord(0u);
            stream.WriteWord(this.eventFlags);
            foreach (FActionRecord record in this.actions)
            {
                record.Serialize(stream);
            }
            stream.WriteByte(0u);
            stream.FlushBits();
        }
    }
}
