/*
 * Holds an SWF movie as a list of frames plus a frame count, frame rate, size and background
 * color, and serializes it on demand. Frames and the indexer grow the list and raise the frame
 * count to cover each requested index; drawing code then adds tags to those frames. CreateWriter
 * walks the counted frames in order, copying their tags into a new SwfMovie with a frame
 * terminator after each. The render methods hand that writer the size and rate. Every constructor
 * resets the static SwfMovie.characterCounter to 0, so creating any movie restarts that shared
 * counter.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.IO;

using C1.Util;
using C1.Util.Licensing;
using C1.Util.Localization;
using C1.C1Flash.Base;
using C1.C1Flash.Design;

namespace C1.C1Flash
{
    [Designer(typeof(C1FlashDesigner)), ToolboxBitmap(typeof(C1FlashMovie), "C1FlashMovie.png"), ToolboxItem(true), LicenseProvider(typeof(LicenseProvider))]
    public class C1FlashMovie : Component, IWebFlashSink
    {
        /// <summary>
        /// Number of frames that get rendered: one more than the highest index requested since the
        /// last Clean. It can be smaller than frameList.Count, which is grown ahead with spare
        /// frames.
        /// </summary>
        private int _frameCount;
        internal int revision;
        internal FrameList frameList = new FrameList();
        private float _frameRate = 12f;
        /// <summary>
        /// Defaults to 11000 × 8000, in the units C1FlashCanvas produces by multiplying its size by
        /// Constants.TWIPS. Every path that sets these keeps them within 1 to 57600.
        /// </summary>
        private int _width = 11000;
        private int _height = 8000;
        /// <summary>
        /// Color.Empty means CreateWriter writes no background tag.
        /// </summary>
        private Color _bgColor = Color.Empty;
        internal Hashtable placedObjects = new Hashtable();

        #region ** public properties

        /// <summary>
        /// 构造函数，Movie clip不需要认证
        /// </summary>
        /// <param name="nouse"></param>
        internal C1FlashMovie(bool nouse)
        {
            SwfMovie.characterCounter = 0;
        }

        /// <summary>
        /// 构造函数，Movie clip不需要认证
        /// </summary>
        /// <param name="nouse"></param>
        internal C1FlashMovie(int width, int height, bool nouse)
        {
            // The internal constructors check only the size, not the license. C1FlashCanvas calls
            // the three-argument one after resolving its own license.
            if (width <= 0 || width > 57600 || height <= 0 || height > 57600)
            {
                throw new ArgumentOutOfRangeException(Localizer.GetPhrase("Please use value between 1 and 57600 for Width and Height."));
            }
            this._width = width;
            this._height = height;
            SwfMovie.characterCounter = 0;            
        }

        /// <summary>
        /// init
        /// </summary>
        [C1Description("Initialize a new instance of C1FlashMovie object.")]
        public C1FlashMovie()
        {
            // license
            RuntimeLicenseProvider.ResolveLicense(typeof(C1FlashMovie), this);
            SwfMovie.characterCounter = 0;
        }

        [C1Description("Initialize a new instance of C1FlashMovie object with the specified width and height.")]
        public C1FlashMovie(int width, int height)
            : this()
        {
            if (width <= 0 || width > 57600 || height <= 0 || height > 57600)
            {
                throw new ArgumentOutOfRangeException(Localizer.GetPhrase("Please use value between 1 and 57600 for Width and Height."));
            }
            this._width = width;
            this._height = height;
        }

        /// <summary>
        /// init，指定frame rate
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="frameRate"></param>
        [C1Description("Initialize a new instance of C1FlashMovie object with the specified width, height and frame rate.")]
        public C1FlashMovie(int width, int height, float frameRate)
            : this(width, height)
        {
            // This constructor rejects 0 and below, while the FrameRate setter rejects anything
            // under 0.01. Both cap the rate at 120.
            if (frameRate <= 0f || frameRate > 120f)
            {
                throw new ArgumentOutOfRangeException();
            }
            this._frameRate = frameRate;
        }

        public override int GetHashCode()
        {
            // Adds up the hash codes of every tag in the first _frameCount frames. An empty movie
            // therefore returns 0, and moving tags between counted frames keeps the same value.
            int res = 0;
            for (int i = 0; i < _frameCount; i++)
            {
                var frame = frameList.GetFrame(i);
                var framContent = frame.GetTags();
                foreach (SwfTag dobj in framContent)
                {
                    res += dobj.GetHashCode();
                }
            }
            return res;
        }

        /// <summary>
        /// Frame rate of the movie in fps
        /// </summary>
		[DefaultValue(12f), C1Description("Gets or sets the frame rate of the movie.")]
        public float FrameRate
        {
            get
            {
                return this._frameRate;
            }
            set
            {
                if (value < 0.01f || value > 120f)
                {
                    throw new ArgumentOutOfRangeException();
                }
                this._frameRate = value;
            }
        }

        /// <summary>
        /// Width of the movie
        /// </summary>
		[C1Category("Size"), DefaultValue(11000), C1Description("Gets or sets the width of the movie.")]
        public int Width
        {
            get
            {
                return this._width;
            }
            set
            {
                if (value <= 0 || value > 57600)
                {
                    throw new ArgumentOutOfRangeException(Localizer.GetPhrase("Please use value between 1 and 57600 for Width and Height."));
                }
                this._width = value;
            }
        }

        /// <summary>
        /// Height of the movie
        /// </summary>
		[C1Category("Size"), DefaultValue(8000), C1Description("Gets or sets the height of the movie.")]
        public int Height
        {
            get
            {
                return this._height;
            }
            set
            {
                if (value <= 0 || value > 57600)
                {
                    throw new ArgumentOutOfRangeException(Localizer.GetPhrase("Please use value between 1 and 57600 for Width and Height."));
                }
                this._height = value;
            }
        }

        /// <summary>
        /// background color
        /// </summary>
		[C1Category("Appearance"), DefaultValue(typeof(Color), "Empty"), C1Description("Gets or sets the back ground color.")]
        public Color BackgroundColor
        {
            get
            {
                return this._bgColor;
            }
            set
            {
                if (value == Color.Transparent)
                {
                    throw new ArgumentException(Localizer.GetPhrase("Transparent back ground color is not supported."));
                }
                this._bgColor = value;
            }
        }

        #endregion

        /// <summary>
        /// 获取某个frame
        /// </summary>
        /// <param name="index">frame序号</param>
        [C1Description("Gets a frame object from the index.")]
        public FFrame Frames(int index)
        {
            // Asking for index 4 when _frameCount is 2 raises it to 5, while lower indices leave
            // it unchanged. Every frame up to the highest requested one is rendered, including
            // empty ones.
            if (index + 1 > _frameCount)
            {
                _frameCount = index + 1;
            }
            var existFrames = frameList.Count;
            if (index >= existFrames)
            {
                // Grows the list to the index plus seven spare frames. With 0 existing and index
                // 0, 8 frames are added (0 to 7); with 8 existing and index 10, 10 are added,
                // giving 18.
                var diff = index - existFrames + 8;
                for (int i = 0; i < diff; i++)
                {
                    frameList.AddFrame(new FFrame(this));
                }
            }
            var res = this.frameList.GetFrame(index);
            return res;
        }

        [C1Description("Gets a frame object from the index.")]
        public FFrame this[int index]
        {
            get
            {
                // Same counting and growth as Frames, so both lookups return frames from the same
                // list.
                if (index + 1 > _frameCount)
                {
                    _frameCount = index + 1;
                }
                var existFrames = frameList.Count;
                if (index >= existFrames)
                {
                    var diff = index - existFrames + 8;
                    for (int i = 0; i < diff; i++)
                    {
                        frameList.AddFrame(new FFrame(this));
                    }
                }
                var res = this.frameList.GetFrame(index);
                return res;
            }
        }

        /// <summary>
        /// 清除sheets
        /// </summary>
        [C1Description("Cleans the movie.")]
        public void Clean()
        {
            // Replacing the list drops every frame and its tags, while size, rate and background
            // color are kept. New frames are created again on the next Frames or indexer call.
            frameList = new FrameList();
            _frameCount = 0;
            revision++;
        }


        #region ** IFlashSink Members
        private SwfMovie CreateWriter()
        {
            var writer = new SwfMovie();
            // skip the background tag when the color is empty or white
            if (!_bgColor.IsEmpty && (!_bgColor.Equals(Color.White)))
            {
                var set = new SetBackgroundColorTag(new SwfColor(_bgColor, false));
                writer.AddTag(set);
            }
            for (int i = 0; i < _frameCount; i++)
            {
                var frame = frameList.GetFrame(i);
                var framContent = frame.GetTags();
                foreach (SwfTag dobj in framContent)
                {
                    // Each PlaceObject2Tag is given its frame's ColorTransform at render time, so
                    // the transform set on the frame when rendering applies to every placement in
                    // it.
                    PlaceObject2Tag ds = dobj as PlaceObject2Tag;
                    if (ds != null)
                    {
                        ds.SetColorTransform(frame.ColorTransform);
                    }
                    writer.AddTag(dobj);
                }
                    // Emitted after every counted frame, even one with no tags, so three counted
                    // frames yield three ShowFrameTags.
                    writer.AddTag(new ShowFrameTag());
            }
            return writer;
        }
        /// <summary>
        /// 将Movie clip渲染到SWF文件
        /// </summary>
        /// <param name="fileName"></param>
        [C1Description("Renders the flash content to a SWF file.")]
        public void RenderToFile(string fileName)
        {
            SwfMovie writer = this.CreateWriter();
            // A fresh writer is built on each call, so frames changed after an earlier render are
            // reflected in the new output.
            writer.SaveToFile(fileName, _width, _height, _frameRate);
        }

        /// <summary>
        /// 渲染到内存流
        /// </summary>
        /// <param name="memStream"></param>
        [C1Description("Renders the flash content to a memory stream.")]
        public void RenderToStream(MemoryStream memStream)
        {
            var writer = CreateWriter();
            writer.SaveToMemory(memStream, _width, _height, _frameRate);
        }

        #endregion
    }
}
