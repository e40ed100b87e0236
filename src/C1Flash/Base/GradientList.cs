/*
 * Keeps up to eight gradient records in ascending ratio order and writes a count byte followed by
 * each record.
 */
using System;
using System.Collections;

namespace C1.C1Flash.Base
{
	internal class GradientList : IFSerialize
	{
		private ArrayList records = new ArrayList();

		public GradientList()
		{
		}

		private int FindInsertIndex(uint ratio)
		{
			int index = 0;
			foreach(GradientRecord record in this.records)
			{
				// A new record goes before the first one with an equal or higher ratio, so records
				// with equal ratios end up newest first.
				if(record.Ratio >= ratio)
				{
					break;
				}
				index++;
			}
			return index;
		}

		public void Add(GradientRecord record)
		{
			if(this.records.Count >= 8)
			{
				throw new Exception(C1.Util.Localization.Localizer.GetPhrase("No more gradient record could be added, limitation is 8."));
			}
			int index = this.FindInsertIndex(record.Ratio);
			this.records.Insert(index, record);
		}

		public void Write(FSWFStream stream)
		{
			stream.WriteByte((uint) this.records.Count);
			foreach(GradientRecord record in this.records)
			{
				record.Write(stream);
			}
		}
	}
}
