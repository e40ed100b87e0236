/*
 * Wraps a WinForms VScrollBar for a SlideDesignerPanel, passes its Scroll events to the owner's
 * OnVerticalScroll, and exposes its size, position, range and value through getter and setter
 * method pairs. It also keeps its own visibility flag beside the control's. Disposing detaches the
 * handler and releases the control once.
 */
namespace C1.C1Flash.SlideDesigner
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    [Serializable, TypeConverter(typeof(C1.C1Flash.Design.GenericTypeConverter))]
    internal class VerticalScrollBarHost : IDisposable
    {
        private SlideDesignerPanel owner;
        private bool visibleState;
        private bool disposed;
        private System.Windows.Forms.VScrollBar scrollBar;

        internal VerticalScrollBarHost(SlideDesignerPanel owner)
        {
            this.owner = owner;
            this.scrollBar = new System.Windows.Forms.VScrollBar();
            this.scrollBar.Cursor = Cursors.Default;
            // Minimum and Maximum both start at 0, so the bar begins with a single position until
            // the owner sets a range.
            this.scrollBar.Minimum = this.scrollBar.Maximum = 0;
            this.scrollBar.Scroll += new ScrollEventHandler(this.OnScroll);
        }

        /// <summary>
        /// The explicit interface call always passes true, so the handler is removed and the
        /// control disposed.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// The disposed flag turns later calls into no-ops; with disposing false, only the flag is
        /// set and the control is left alone.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.scrollBar.Scroll -= new ScrollEventHandler(this.OnScroll);
                    this.scrollBar.Dispose();
                }
                this.disposed = true;
            }
        }

        private void OnScroll(object sender, ScrollEventArgs e)
        {
            // With a null owner, a scroll moves only the bar itself and nothing is notified.
            if (this.owner != null)
            {
                this.owner.OnVerticalScroll(e);
            }
        }

        internal System.Windows.Forms.VScrollBar ScrollBar()
        {
            return this.scrollBar;
        }
        public int Width()
        {
            return this.scrollBar.Width;
        }
        public void Width(int value)
        {
            this.scrollBar.Width = value;
        }
        internal int Height()
        {
            return this.scrollBar.Height;
        }
        internal void Height(int value)
        {
            this.scrollBar.Height = value;
        }
        /// <summary>
        /// Reads the control's own Visible, which WinForms reports as false while a parent is
        /// hidden, so it can differ from VisibleState.
        /// </summary>
        internal bool Visible()
        {
            return this.scrollBar.Visible;
        }
        /// <summary>
        /// Sets the control and the stored flag together, keeping the two in step.
        /// </summary>
        internal void Visible(bool value)
        {
            this.scrollBar.Visible = value;
            this.visibleState = value;
        }
        internal bool VisibleState()
        {
            return this.visibleState;
        }
        /// <summary>
        /// Changes only the stored flag and leaves the control's visibility as it is.
        /// </summary>
        internal void VisibleState(bool value)
        {
            this.visibleState = value;
        }
        internal Point Location()
        {
            return this.scrollBar.Location;
        }
        internal void Location(Point value)
        {
            this.scrollBar.Location = value;
        }
        internal int Maximum()
        {
            return this.scrollBar.Maximum;
        }
        internal void Maximum(int value)
        {
            this.scrollBar.Maximum = value;
        }
        internal int Minimum()
        {
            return this.scrollBar.Minimum;
        }
        internal void Minimum(int value)
        {
            this.scrollBar.Minimum = value;
        }
        internal int LargeChange()
        {
            return this.scrollBar.LargeChange;
        }
        internal void LargeChange(int value)
        {
            // Negative values are ignored because a WinForms ScrollBar throws on them, so the
            // previous step stays.
            if (value >= 0)
                this.scrollBar.LargeChange = value;
        }
        internal int SmallChange()
        {
            return this.scrollBar.SmallChange;
        }
        internal void SmallChange(int value)
        {
            if (value >= 0)
                this.scrollBar.SmallChange = value;
        }
        internal int Value()
        {
            return this.scrollBar.Value;
        }
        internal void Value(int value)
        {
            // The value is clamped into the current range first because the control rejects values
            // outside it; e.g. with a range of 0 to 100, 150 becomes 100 and -5 becomes 0.
            if (value < this.scrollBar.Minimum)
                value = this.scrollBar.Minimum;
            if (value > this.scrollBar.Maximum)
                value = this.scrollBar.Maximum;
            this.scrollBar.Value = value;
        }
        /// <summary>
        /// Returns fixed text, not state, whenever the host is shown as a string.
        /// </summary>
        public override string ToString()
        {
            return "Vertical ScrollBar";
        }
    }
}
