/*
 * Two near-identical shape characters that differ only in the tag code written. Each keeps its
 * bounds and a definition created on first access to Shape. Unlike DefineShape3Tag, they leave
 * useExtendedStyles at its default.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.C1Flash.Base
{
	#region DEFINESHAPE
	internal class DefineShapeTag : CharacterTag
	{
		private SwfRect bounds;
		private ShapeDefinition _shape;

		public DefineShapeTag(SwfRect obj) :
			base()
		{
			this.bounds = obj;
		}

		public ShapeDefinition Shape
		{ 
			get
			{
				// Write reads the definition through this property, so an untouched tag still
				// writes an empty definition instead of failing on null.
				if (this._shape == null)
					this._shape = new ShapeDefinition(); 
				return this._shape;
			}
		}

		override public void Write(FSWFStream bw)
		{			
			FSWFStream fstream = new FSWFStream();	

			fstream.WriteWord(this.CharacterId());			
			this.bounds.Write(fstream);
			this.Shape.Write(fstream);

			bw.WriteTagHeader(TagCode.DefineShape, fstream.Size, fstream);			
		}
	}
	#endregion

	#region DEFINESHAPE2
	internal class DefineShape2Tag : CharacterTag
	{
		private SwfRect bounds;
		private ShapeDefinition _shape;

		public DefineShape2Tag(SwfRect obj) :
			base()
		{
			this.bounds = obj;
		}

		public ShapeDefinition Shape
		{ 
			get
			{
				if (this._shape == null)
					this._shape = new ShapeDefinition(); 
				return this._shape;
			}
		}

		override public void Write(FSWFStream bw)
		{			
			FSWFStream fstream = new FSWFStream();	

			fstream.WriteWord(this.CharacterId());			
			this.bounds.Write(fstream);
			this.Shape.Write(fstream);

			// This tag code is the only difference from DefineShapeTag.Write.
			bw.WriteTagHeader(TagCode.DefineShape2, fstream.Size, fstream);			
		}
	}
	#endregion
}
