/*
 * A solid fill style, written as a fill-type byte of 0, meaning solid, followed by the colour.
 */
namespace C1.C1Flash.Base
{
	internal class SolidFillStyle : FillStyle
	{
		public SwfColor color;
		public SolidFillStyle(SwfColor color)
		{
			this.color = color;
		}
		public override void Write(FSWFStream stream)
		{
			stream.WriteByte(0);
			this.color.WriteTo(stream);
		}
	}
}
