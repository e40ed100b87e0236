/*
 * Wraps a WinForms horizontal scroll bar for a SlideDesignerPanel, passing its size, position,
 * range, step and value through get/set methods and forwarding each Scroll event to the panel's
 * OnHScroll. A separate visibility flag is updated together with the bar by SetVisible but alone
 * by SetVisibleState, so the flag and the bar's Visible can differ. ReleaseResources unhooks the
 * handler and disposes the bar once.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel.Design;
using System.ComponentModel;
using C1.C1Flash.Design;

namespace C1.C1Flash.SlideDesigner
{
	#region HScrolBar Proxy
	[Serializable]
	[TypeConverter(typeof(GenericTypeConverter))]
	internal class HorizontalScrollBarWrapper : IDisposable
	{
		private SlideDesignerPanel m_owner;
		private bool m_visible;
		private bool m_disposed = false;
		private HScrollBar m_hsb;
		internal HorizontalScrollBarWrapper(SlideDesignerPanel owner)
		{
			this.m_owner = owner;
			this.m_hsb = new HScrollBar();
			this.m_hsb.Cursor = System.Windows.Forms.Cursors.Default;
			// The range starts empty at 0..0, so Value stays 0 until the owner sets a real range.
			this.m_hsb.Minimum = this.m_hsb.Maximum = 0;
			this.m_hsb.Scroll += new ScrollEventHandler(m_hsb_Scroll);
		}

		void IDisposable.Dispose()
		{
			this.ReleaseResources(true);
		}

		/// <summary>
		/// リソースを解放します
		/// </summary>
		/// <param name="disposing">ユーザーによるDispose呼び出しならtrue</param>
		public virtual void ReleaseResources(bool disposing)
		{
			// The flag makes repeated calls do nothing.
			if (this.m_disposed == false)
			{
				if (disposing)
				{
					this.m_hsb.Scroll -= new ScrollEventHandler(m_hsb_Scroll);
					this.m_hsb.Dispose();
				}
				// The flag is set even when disposing is false, so a later call with true will not
				// dispose the bar.
				this.m_disposed = true;
			}
		}

		private void m_hsb_Scroll(object sender, ScrollEventArgs e)
		{
			// With no owner, scroll events are dropped.
			if (this.m_owner != null)
			{
				this.m_owner.OnHScroll(e);
			}
		}

		#region Properties

		internal HScrollBar GetScrollBar()
		{
			return this.m_hsb;
		}

		public int GetHeight()
		{
			return this.m_hsb.Height;
		}

		public void SetHeight(int value)
		{
			this.m_hsb.Height = value;
		}

		internal System.Int32 GetWidth()
		{
			return this.m_hsb.Width;
		}

		internal void SetWidth(System.Int32 value)
		{
			this.m_hsb.Width = value;
		}

		internal System.Boolean GetVisible()
		{
			return this.m_hsb.Visible;
		}

		internal void SetVisible(System.Boolean value)
		{
			this.m_hsb.Visible = value;
			// GetVisible reads the control's own Visible, while GetVisibleState reads this flag.
			this.m_visible = value;
		}

		internal System.Boolean GetVisibleState()
		{
			return this.m_visible;
		}

		internal void SetVisibleState(System.Boolean value)
		{
			this.m_visible = value;
		}

		internal System.Drawing.Point GetLocation()
		{
			return this.m_hsb.Location;
		}

		internal void SetLocation(System.Drawing.Point value)
		{
			this.m_hsb.Location = value;
		}

		internal System.Int32 GetMaximum()
		{
			return this.m_hsb.Maximum;
		}

		internal void SetMaximum(System.Int32 value)
		{
			this.m_hsb.Maximum = value;
		}

		internal System.Int32 GetMinimum()
		{
			return this.m_hsb.Minimum;
		}

		internal void SetMinimum(System.Int32 value)
		{
			this.m_hsb.Minimum = value;
		}

		internal System.Int32 GetLargeChange()
		{
			return this.m_hsb.LargeChange;
		}

		internal void SetLargeChange(System.Int32 value)
		{
			// Zero or negative steps are ignored and the previous step is kept.
			if (value > 0)
			{
				this.m_hsb.LargeChange = value;
			}
		}

		internal System.Int32 GetSmallChange()
		{
			return this.m_hsb.SmallChange;
		}

		internal void SetSmallChange(System.Int32 value)
		{
			if (value > 0)
			{
				this.m_hsb.SmallChange = value;
			}
		}

		internal System.Int32 GetValue()
		{
			return this.m_hsb.Value;
		}

		internal void SetValue(System.Int32 value)
		{
			// Clamps into the range before assigning, because WinForms throws on an out-of-range
			// Value; for example, with Minimum 0 and Maximum 100, a value of 150 becomes 100.
			if (value < this.m_hsb.Minimum)
			{
				value = this.m_hsb.Minimum;
			}
			if (value > this.m_hsb.Maximum)
			{
				value = this.m_hsb.Maximum;
			}

			this.m_hsb.Value = value;
		}

		#endregion Properties


		public override String ToString()
		{
			return "Horizontal ScrollBar";
		}
	}
	#endregion HScrolBar Proxy
}
