/*
 * Builds a DefineButton2 tag from button records and condition actions added before Write. Write
 * lays out the id, the menu flag, an action offset, the records ended by a zero byte, and then the
 * actions.
 */
namespace C1.C1Flash.Base
{
    using System.Collections;

    internal class DefineButton2Tag : CharacterTag
    {
        private bool trackAsMenu;
        private ArrayList condActions = new ArrayList();
        private ArrayList buttonRecords = new ArrayList();

        public DefineButton2Tag(bool trackAsMenu) : base()
        {
            this.trackAsMenu = trackAsMenu;
        }

        public void AddCondAction(ButtonCondAction action)
        {
            this.condActions.Add(action);
        }

        public void AddButtonRecord(ButtonRecord2 record)
        {
            this.buttonRecords.Add(record);
        }

        public override void Write(FSWFStream stream)
        {
            FSWFStream buffer = new FSWFStream();
            buffer.WriteWord(this.CharacterId());
            buffer.WriteByte(this.trackAsMenu ? 1u : 0u);
            FSWFStream records = new FSWFStream();
            foreach (ButtonRecord2 record in this.buttonRecords)
            {
                record.Write(records);
            }
            records.WriteByte(0u);
            // The offset counts from the offset field itself: its 2 bytes, plus the records, plus
            // their end byte. For example, 10 bytes of records plus the end byte make 11, so 13 is
            // written.
            uint actionOffset = records.Size + 2;
            buffer.WriteWord(actionOffset);
            buffer.Append(records);
            int count = this.condActions.Count;
            for (int i = 0; i < count; i++)
            {
                ButtonCondAction action = (ButtonCondAction) this.condActions[i];
                // Only the final action is written with a zero size. Every earlier one carries its
                // own size, so a reader can step from one action record to the next.
                if (i == (count - 1))
                {
                    action.WriteLast(buffer);
                }
                else
                {
                    action.WriteWithLength(buffer);
                }
            }
            stream.WriteTagHeader(TagCode.DefineButton2, buffer.Size, buffer);
        }
    }
}
