/*
 * Collects ButtonRecord2 entries in the order they are added and writes them back to back in that
 * order.
 */
namespace C1.C1Flash.Base
{
    using System.Collections;

    internal class ButtonRecordList : IFSerialize
    {
        private ArrayList records = new ArrayList();

        public ButtonRecordList()
        {
        }

        public void WriteRecords(FSWFStream stream)
        {
            // An empty list writes nothing, and no count goes before the records.
            foreach (ButtonRecord2 record in this.records)
            {
                record.Write(stream);
            }
        }

        public void Add(ButtonRecord2 record)
        {
            this.records.Add(record);
        }

        public int Count()
        {
            return this.records.Count;
        }
    }
}
