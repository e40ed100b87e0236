using System;

using C1.C1Flash.Base;

namespace C1.C1Flash
{
    /// <summary>
    /// One frame of a <see cref="C1FlashMovie"/>: the objects placed or removed and the actions run in it.
    /// </summary>
    public class FFrame
    {
        private C1FlashMovie _movie;
        private TagCollection _tags = new TagCollection();
        private DoActionTag _actions;
        private SwfMatrix _transform = new SwfMatrix();
        private AlphaColorTransform _colorTransform;

        internal FFrame(C1FlashMovie movie)
        {
            _movie = movie;
        }

        /// <summary>
        /// Gets or sets the matrix applied to the objects added after it is set.
        /// </summary>
        internal SwfMatrix Transform
        {
            get { return _transform; }
            set { _transform = value; }
        }

        /// <summary>
        /// Gets or sets the colour transform applied to the placements of this frame (null for none).
        /// </summary>
        internal AlphaColorTransform ColorTransform
        {
            get { return _colorTransform; }
            set { _colorTransform = value; }
        }

        /// <summary>
        /// Places an object in this frame at its depth, defining it first if the movie does not hold it yet.
        /// </summary>
        /// <param name="obj">The object to place.</param>
        public void AddObject(FObject obj)
        {
            obj.Define(_movie, _tags);
            SwfMatrix m = _transform;
            SwfMatrix copy = new SwfMatrix(m.scaleX, m.scaleY, m.rotateSkew0, m.rotateSkew1, m.translateX, m.translateY);
            _tags.Add(new PlaceObject2Tag(false, true, true, false, obj.Depth, obj.ID, copy, null, 0, null, 0));
            _movie.placedObjects[obj.ID] = obj;
        }

        /// <summary>
        /// Removes the object at the depth of the given object from the display list in this frame.
        /// </summary>
        /// <param name="obj">The object to remove.</param>
        public void RemoveObject(FObject obj)
        {
            _tags.Add(new RemoveObject2Tag(obj.Depth));
        }

        /// <summary>
        /// Adds an action to run in this frame.
        /// </summary>
        /// <param name="action">The action.</param>
        public void AddAction(FActionRecord action)
        {
            if (_actions == null)
            {
                _actions = new DoActionTag();
                _tags.Add(_actions);
            }
            _actions.Add(action);
        }

        internal TagCollection GetTags()
        {
            return _tags;
        }
    }
}
