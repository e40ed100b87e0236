/*
 * Collects one button condition: a bitmask of state-change events and an optional key code, plus a
 * list of action records. It serializes them as one condition-action record of a DefineButton2
 * tag. WriteWithLength is used for every record except the last, and WriteLast for the final one.
 * Clear resets both parts so the object can be reused.
 */
namespace C1.C1Flash.Base
{
    using System.Collections;

    internal class ButtonCondAction : IFSerialize
    {
        /// <summary>
        /// The low nine bits hold the ButtonCondition flags. Bits 9 and up hold whatever AddKeyCode
        /// ORs in.
        /// </summary>
        private uint eventFlags;
        private ArrayList actions = new ArrayList();

        public ButtonCondAction()
        {
        }

        public virtual void WriteWithLength(FSWFStream stream)
        {
            // The body is buffered first so that its size is known before the size word is
            // written.
            FSWFStream buffer = new FSWFStream();
            buffer.WriteWord(this.eventFlags);
            foreach (FActionRecord record in this.actions)
            {
                record.Serialize(buffer);
            }
            buffer.WriteByte(0u);
            // The added 2 covers the size word itself, so the value is the distance to the next
            // record. For example, with no actions the buffer holds 2 flag bytes and 1 end byte,
            // so 5 is written.
            stream.WriteWord(2u + buffer.Size);
            stream.Append(buffer);
        }

        public void Clear()
        {
            this.actions.Clear();
            this.eventFlags = 0u;
        }

        public void AddEvent(ButtonCondition eventType)
        {
            // Each case sets the bit equal to its own enum value. A combined value, such as 0x3,
            // matches no case and sets nothing.
            switch (eventType)
            {
                case ButtonCondition.OverDownToIdle:
                    this.eventFlags |= 0x100u;
                    break;

                case ButtonCondition.IdleToOverDown:
                    this.eventFlags |= 0x80u;
                    break;

                case ButtonCondition.OutDownToIdle:
                    this.eventFlags |= 0x40u;
                    break;

                case ButtonCondition.OutDownToOverDown:
                    this.eventFlags |= 0x20u;
                    break;

                case ButtonCondition.OverDownToOutDown:
                    this.eventFlags |= 0x10u;
                    break;

                case ButtonCondition.OverDownToOverUp:
                    this.eventFlags |= 8u;
                    break;

                case ButtonCondition.OverUpToOverDown:
                    this.eventFlags |= 4u;
                    break;

                case ButtonCondition.OverUpToIdle:
                    this.eventFlags |= 2u;
                    break;

                case ButtonCondition.IdleToOverUp:
                    this.eventFlags |= 1u;
                    break;
            }
        }

        public void AddKeyCode(uint keyCode)
        {
            // The key code is placed above the nine condition bits, so code 13 gives 13 << 9 =
            // 0x1A00. Calling this twice ORs the two codes together.
            this.eventFlags |= (keyCode << 9);
        }

        public void Add(FActionRecord action)
        {
            this.actions.Add(action);
        }

        public void WriteLast(FSWFStream stream)
        {
            // A size of zero marks this as the last condition record of the button, as the SWF
            // format requires.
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
