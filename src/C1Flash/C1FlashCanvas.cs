/*
 * Wraps a C1FlashMovie as a drawing page sized in canvas units, checking the license when it is
 * built. The constructor validates the size, then creates the movie with each side multiplied by
 * Constants.TWIPS and sets frameIndex to 0. Later size changes stay in the canvas fields until
 * RenderToFile or RenderToStream copies them, scaled again, into the movie just before it writes
 * output. Clearing and hashing are handed on to the movie.
 */
using System;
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
    [ToolboxBitmap(typeof(C1FlashCanvas), "C1FlashCanvas.png")]
    [ToolboxItem(true)]
    [Designer(typeof(C1FlashDesigner))]
    [LicenseProvider(typeof(LicenseProvider))]
    public class C1FlashCanvas : FPage, IWebFlashSink
    {
        #region "变量以及属性定义"

        /// <summary>
        /// Canvas width, default 550. The setter accepts 1 to 2880 and never touches the movie, so
        /// a new value reaches output only at the next render.
        /// </summary>
        private int _width = 550;
        /// <summary>
        /// 设置Canvas的宽度
        /// </summary>
        [C1Category("Size"), DefaultValue(550), C1Description("Gets or sets the width of the canvas.")]
        public int Width
        {
            get
            {
                return _width;
            }
            set
            {
                if (value <= 0 || value > 2880)
                {
                    throw new ArgumentOutOfRangeException(Localizer.GetPhrase("Please use value between 1 and 2880 for Width and Height."));
                }
                _width = value;
            }
        }

        /// <summary>
        /// Follows the same 1 to 2880 rule as _width, default 400. Setting 600 here takes effect
        /// only when a render call copies 600 × Constants.TWIPS into the movie.
        /// </summary>
        private int _height = 400;
        /// <summary>
        /// 设置Canvas的高度
        /// </summary>
        [C1Category("Size"), DefaultValue(400), C1Description("Gets or sets the height of the canvas.")]
        public int Height
        {
            get
            {
                return _height;
            }
            set
            {
                if (value <= 0 || value > 2880)
                {
                    throw new ArgumentOutOfRangeException(Localizer.GetPhrase("Please use value between 1 and 2880 for Width and Height."));
                }
                _height = value;
            }
        }

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public C1FlashCanvas()
            : this(550, 400)
        {
        }
        /// <summary>
        /// 初始化C1FlashCanvas对象
        /// </summary>
        /// <param name="width">C1FlashCanvas的宽度</param>
        /// <param name="height">C1FlashCanvas的高度</param>
        public C1FlashCanvas(int width, int height)
        {
            // 认证license
            RuntimeLicenseProvider.ResolveLicense(typeof(C1FlashCanvas), this);

            // The size is checked here because the fields below are assigned directly, bypassing
            // the property setters.
            if (width <= 0 || width > 2880 || height <= 0 || height > 2880)
            {
                throw new System.ArgumentOutOfRangeException(Localizer.GetPhrase("Please use value between 1 and 2880 for Width and Height."));
            }
            this._width = width;
            this._height = height;
            // The internal movie constructor does no license check of its own. It validates the
            // scaled size against 1 to 57600 and resets SwfMovie.characterCounter.
            movie = new C1FlashMovie(width * Constants.TWIPS, height * Constants.TWIPS, true);
            frameIndex = 0;
        }

        /// <summary>
        /// 返回Movie的哈希码
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return movie.GetHashCode();
        }

        #region ** IWebFlashSink Members
        /// <summary>
        /// 清空所有的绘图内容
        /// </summary>
        /// <param name="color">背景色</param>
        [C1Description("Clears all the content of the canvas.")]
        public void Clear(Color color)
        {
            // Drawn objects are removed before the color is set. Because of that order, passing
            // Color.Transparent still clears the objects and then throws from the movie's
            // BackgroundColor setter.
            this.ClearObjects();
            movie.BackgroundColor = color;

        }
        #endregion

        #region ** IFlashSink Members

        /// <summary>
        /// 将flash内容渲染到SWF文件 
        /// </summary>
        /// <param name="fileName">文件名</param>
        [C1Description("Renders the flash content to a SWF file.")]
        public void RenderToFile(string fileName)
        {
            // The size is synced right before writing, since the canvas Width and Height setters
            // leave the movie unchanged.
            movie.Width = this._width * Constants.TWIPS;
            movie.Height = this._height * Constants.TWIPS;
            movie.RenderToFile(fileName);
        }

        /// <summary>
        /// 将flash内容渲染到内存流
        /// </summary>
        /// <param name="memStream">内存流</param>
        [C1Description("Renders the flash content to a memory stream.")]
        public void RenderToStream(MemoryStream memStream)
        {
            movie.Width = this._width * Constants.TWIPS;
            movie.Height = this._height * Constants.TWIPS;
            movie.RenderToStream(memStream);
        }

        #endregion
    }
}
