using System.Drawing;

namespace C1.C1Flash.Base
{
	internal class NestedTagWriter : TagBase
	{
		private SwfColor color;

		public NestedTagWriter(SwfColor obj) :
			base()
		{
			this.color = obj;
		}

		override public void Write(FSWFStream bw)
		{			
			FSWFStream stream = new FSWFStream();
			this.color.WriteTo(stream);
			bw.WriteTagHeader(TagCode.SetBackgroundColor, stream.Size, stream);			
		}
	}
}
