/*
 * Keeps up to eight morph gradient records ordered by start ratio and writes a count byte followed
 * by each record.
 */
using System;
using System.Collections;

namespace C1.C1Flash.Base
{
	internal class MorphGradientList : IFSerialize
	{
		private ArrayList records = new ArrayList();

		public MorphGradientList()
		{
		}

		private int FindInsertIndex(uint ratio)
		{
			int index = 0;
			foreach(MorphGradientRecord record in this.records)
			{
				// Ordering uses the start ratio only, so end ratios may come out in any order; a
				// record with an equal start ratio is placed before the existing ones.
				if(record.StartRatio >= ratio)
				{
					break;
				}
				index++;
			}
			return index;
		}

		public void Add(MorphGradientRecord record)
		{
			if(this.records.Count >= 8)
			{
				throw new Exception(C1.Util.Localization.Localizer.GetPhrase("No more gradient record could be added, limitation is 8."));
			}
			int index = this.FindInsertIndex(record.StartRatio);
			this.records.Insert(index, record);
		}

		public void Write(FSWFStream stream)
		{
			stream.WriteByte((uint) this.records.Count);
			foreach(MorphGradientRecord record in this.records)
			{
				record.Write(stream);
			}
		}
	}
}
