using System;

namespace C1.C1Flash.Base
{
	internal class PlaceObject : SwfTag
	{
		private PlaceObject.PlaceFlags flags;

		private bool hasClipRecord;
		private bool hasShortValue;
		private bool hasSecondValue;
		private bool hasFirstValue;

		private uint firstValue;
		private uint secondValue;
		private ushort shortValue;

		private byte clipByte;
		private ClipActionRecord2 clipRecord;

		public PlaceObject(PlaceObject.PlaceFlags placeFlags, bool withClipRecord, bool withShortValue, bool withSecondValue, bool withFirstValue, uint first, uint second, ushort shortData, byte clipData, ClipActionRecord2 record)
		{
			this.flags = placeFlags;
			this.hasClipRecord = withClipRecord;
			this.hasShortValue = withShortValue;
			this.hasSecondValue = withSecondValue;
			this.hasFirstValue = withFirstValue;
			this.firstValue = first;
			this.secondValue = second;
			this.shortValue = shortData;
			this.clipByte = clipData;
			this.clipRecord = record;
		}

		public virtual void Write(FSWFStream stream)
		{
			stream.WriteBits((uint) this.flags, 4);
			stream.WriteBits((uint) (this.hasClipRecord ? 1 : 0), 1);
			stream.WriteBits((uint) (this.hasShortValue ? 1 : 0), 1);
			stream.WriteBits((uint) (this.hasSecondValue ? 1 : 0), 1);
			stream.WriteBits((uint) (this.hasFirstValue ? 1 : 0), 1);
			if(this.hasFirstValue)
			{
				stream.WriteDWord(this.firstValue);
			}
			if(this.hasSecondValue)
			{
				stream.WriteDWord(this.secondValue);
			}
			if(this.hasShortValue)
			{
				stream.WriteWord(this.shortValue);
			}
			if(this.hasClipRecord)
			{
				stream.WriteByte(this.clipByte);
				this.clipRecord.Write(stream);
			}
		}

		[Flags]
		public enum PlaceFlags
		{
			Move = 1,

			Character = 2
		}
	}
}
