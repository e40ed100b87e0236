using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.C1Flash.Base
{
	#region DEFSPRITE
	internal class PlaceTag : CharacterTag
	{
		private SwfRect bounds;
		private ShapeDefinition _frame;

		public PlaceTag(SwfRect obj) :
			base()
		{
			this.bounds = obj;
		}

		public ShapeDefinition ClipActions
		{ 
			get
			{
				if (this._frame == null)
					this._frame = new ShapeDefinition(); 
				return this._frame;
			}
		}

		override public void Write(FSWFStream bw)
		{			
			FSWFStream fstream = new FSWFStream();	

			fstream.WriteWord(this.CharacterId());			
			this.bounds.Write(fstream);
			this.ClipActions.Write(fstream);

			bw.WriteTagHeader(TagCode.DefineShape, fstream.Size, fstream);			
		}
	}
	#endregion

	#region DEFMOVIECLIP
	internal class RemoveTag : CharacterTag
	{
		private SwfRect bounds;
		private ShapeDefinition _frame;

		public RemoveTag(SwfRect obj) :
			base()
		{
			this.bounds = obj;
		}

		public ShapeDefinition ClipActions
		{ 
			get
			{
				if (this._frame == null)
					this._frame = new ShapeDefinition(); 
				return this._frame;
			}
		}

		override public void Write(FSWFStream bw)
		{			
			FSWFStream fstream = new FSWFStream();	

			fstream.WriteWord(this.CharacterId());			
			this.bounds.Write(fstream);
			this.ClipActions.Write(fstream);

			bw.WriteTagHeader(TagCode.DefineShape2, fstream.Size, fstream);			
		}
	}
	#endregion
}
