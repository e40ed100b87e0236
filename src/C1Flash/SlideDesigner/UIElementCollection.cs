/*
 * Ordered list of a slide panel's elements that keeps each element's owner in step with
 * membership. Adding or inserting sets the owner, lets the element react through OnAttached and
 * reports "Add" to the panel. Removing clears the owner, calls OnRemoved and reports "Remove", and
 * clearing reports a null element and a null name. With a null parent, the list still changes but
 * no owner is set and nothing is reported.
 */
using System;
using System.Collections;

namespace C1.C1Flash.SlideDesigner
{
	/// <summary>
	/// Collection contains UIElement objects in the slide.
	/// </summary>
    internal class UIElementCollection : CollectionBase
	{
		#region Fields (9) 

		SlideDesignerPanel _parent = null;

		#endregion Fields 
		#region Constructors (1) 

		/// <summary>
		/// Initialize a new instance of the UIElementCollection class.
		/// </summary>
		/// <param name="parent">Slide panel who owns this collection</param>
		public UIElementCollection( SlideDesignerPanel parent )
		{
			_parent = parent;
		}

		#endregion Constructors 
		#region Methods (16) 

		// Public Methods (15) 

		/// <summary>
		/// Performs additional custom processes.
		/// </summary>
		public virtual void Prepare ()
		{
		}
		
		/// <summary>
		/// Gets the UI element at the specified index.
		/// </summary>
		public UIElement this[ int index ]
		{
			get
			{
				return (UIElement)List[index];
			}
		}

		/// <summary>
		/// Adds a UI element to the end of the collection
		/// </summary>
		/// <param name="ele">The <see cref="UIElement"/> object to add.</param>
		/// <returns>The position into which the new UI element was inserted.</returns>
		public int Add( UIElement ele )
		{						
			// Add has no duplicate check, so the same element can be added twice.
			int index = List.Add( ele );
			if (_parent != null)
			{
				// The owner must be set before OnAttached, because attachment handlers such as
				// UIText's measure text through the owner's window.
				ele.owner = _parent;				
				ele.OnAttached();
				_parent.OnUIElementChanged( ele, "Add" );
			}

			return index;
		}

		/// <summary>
		/// Removes the UI element from the collection.
		/// </summary>
		/// <param name="ele">The <see cref="UIElement"/> object to remove.</param>		
		public void Remove(UIElement ele)
		{
			// The owner is cleared before removal, so OnRemoved runs on an element that is already
			// detached.
			ele.owner = null;
			List.Remove(ele);
			ele.OnRemoved();

			if (_parent != null)
			{
				_parent.OnUIElementChanged( ele, "Remove" );
			}
		}

		/// <summary>
		/// Inserts a UI element into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index where value should be inserted.</param>
		/// <param name="value">The <see cref="UIElement"/> object to insert. The value can be <b>null</b></param>
		public void Insert(int index, UIElement value)
		{
			// Unlike Add, Insert does nothing when the element is already present.
			if (List.Contains(value))
				return;

			List.Insert(index, value);

			if (_parent != null)
			{
				value.owner = _parent;
				value.OnAttached();
				_parent.OnUIElementChanged( value, "Add" );
			}
		}

		/// <summary>
		/// Removes all the UI elements from the collection.
		/// </summary>
		public void RemoveAll()
		{
			// Owners are cleared while enumerating, and the list is emptied only afterwards,
			// because changing the list inside the foreach would invalidate the enumerator.
			foreach (UIElement ele in this)
			{
				ele.owner = null;
				ele.OnRemoved();
			}
			List.Clear();

			if (_parent != null)
			{					
				// Reported with a null element and a null name, as a single change for the whole
				// list.
				_parent.OnUIElementChanged( null, null );
			}
		}

		/// <summary>
		/// Determines the index of a specific <see cref="UIElement"/> in the collection.	
		/// </summary>
		/// <param name="ele">The <see cref="UIElement"/> to find.</param>
		/// <returns>
		/// The zero-based index of the position of the UI element.
		/// </returns>
		public int IndexOf(UIElement ele)
		{
			return List.IndexOf(ele);
		}

		/// <summary>
		/// Returns true if collection contains this UI element
		/// </summary>
		/// <param name="ele">The <see cref="UIElement"/> to find.</param>
		/// <returns>
		/// <b>true</b> if ele was found in the collection; otherwise, <b>false</b>.
		/// </returns>
		public bool Contains(UIElement ele)
		{
			return List.Contains(ele);
		}

		#endregion Methods 
	}
}
