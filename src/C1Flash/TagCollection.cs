using System;
using System.Collections;

using C1.C1Flash.Base;

namespace C1.C1Flash
{
    /// <summary>
    /// Ordered list of the tags of a frame.
    /// </summary>
    internal class TagCollection : IEnumerable
    {
        private ArrayList _tags = new ArrayList();

        /// <summary>
        /// Appends a tag.
        /// </summary>
        internal void Add(SwfTag tag)
        {
            _tags.Add(tag);
        }

        public IEnumerator GetEnumerator()
        {
            return _tags.GetEnumerator();
        }
    }
}
