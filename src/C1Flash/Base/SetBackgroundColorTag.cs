/*
 * A tag whose body is just the colour as written by SwfColor.WriteTo, wrapped in a
 * SetBackgroundColor header.
 */
using System.Drawing;

namespace C1.C1Flash.Base
{
	internal class SetBackgroundColorTag : TagBase
	{
		private SwfColor color;

		public SetBackgroundColorTag(SwfColor obj) :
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
