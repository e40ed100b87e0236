using System;
using System.Collections;

namespace C1.C1Flash
{
    /// <summary>
    /// The frames of a movie, in order.
    /// </summary>
    internal class FrameList
    {
        private ArrayList _frames = new ArrayList();

        /// <summary>
        /// Gets the number of frames.
        /// </summary>
        internal int Count
        {
            get { return _frames.Count; }
        }

        /// <summary>
        /// Appends a frame.
        /// </summary>
        internal void AddFrame(FFrame frame)
        {
            _frames.Add(frame);
        }

        /// <summary>
        /// Gets the frame at the given index.
        /// </summary>
        internal FFrame GetFrame(int index)
        {
            return (FFrame)_frames[index];
        }
    }
}
