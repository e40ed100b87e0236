using System;

using C1.C1Flash.Base;

namespace C1.C1Flash
{
    /// <summary>
    /// Base class of the objects that can be placed on a frame of a <see cref="C1FlashMovie"/>.
    /// </summary>
    public abstract class FObject
    {
        private ushort _depth;
        private C1FlashMovie _definedIn;
        private int _definedRevision;

        /// <summary>
        /// Gets or sets the depth at which the object is placed on the display list.
        /// </summary>
        public ushort Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }

        /// <summary>
        /// Gets the character id the object places (valid once the object has been defined in a movie).
        /// </summary>
        public abstract ushort ID { get; }

        /// <summary>
        /// Appends the definition tags of the object (its parts first), creating new character tags each time,
        /// and remembers the id of the character to place.
        /// </summary>
        internal abstract void WriteDefinition(TagCollection tags);

        /// <summary>
        /// Defines the object in the movie unless it is already defined for the movie's current revision.
        /// </summary>
        internal void Define(C1FlashMovie movie, TagCollection tags)
        {
            if (_definedIn == movie && _definedRevision == movie.revision)
            {
                return;
            }
            WriteDefinition(tags);
            _definedIn = movie;
            _definedRevision = movie.revision;
        }
    }
}
