using System;
using System.Collections;
using System.Drawing;

using C1.C1Flash.Base;

namespace C1.C1Flash
{
    /// <summary>
    /// A button: an image for each of its up, over and down states, a shape for the area that reacts to the
    /// mouse, and the actions run on button events.
    /// </summary>
    public class FButton : FObject
    {
        private FImage _up;
        private FImage _over;
        private FImage _down;
        private FShape _hitArea;
        private ArrayList _events = new ArrayList();
        private ArrayList _actions = new ArrayList();
        private ushort _id;

        /// <summary>
        /// Initializes a new button.
        /// </summary>
        /// <param name="up">The image shown while the mouse is not over the button.</param>
        /// <param name="over">The image shown while the mouse is over the button.</param>
        /// <param name="down">The image shown while the button is pressed.</param>
        /// <param name="hitArea">The area that reacts to the mouse (not shown).</param>
        public FButton(FImage up, FImage over, FImage down, FShape hitArea)
        {
            _up = up;
            _over = over;
            _down = down;
            _hitArea = hitArea;
            // a hit area without fill cannot be clicked; it is never shown, so any colour does
            _hitArea.FillSolidColor(Color.Black);
        }

        /// <summary>
        /// Gets the character id of the button (valid once the button has been defined in a movie).
        /// </summary>
        public override ushort ID
        {
            get { return _id; }
        }

        /// <summary>
        /// Adds an action to run when the given event occurs.
        /// </summary>
        /// <param name="ev">The button event.</param>
        /// <param name="action">The action.</param>
        public void AddAction(FButtonEvent ev, FActionRecord action)
        {
            _events.Add(ev);
            _actions.Add(action);
        }

        internal override void WriteDefinition(TagCollection tags)
        {
            _up.WriteDefinition(tags);
            _over.WriteDefinition(tags);
            _down.WriteDefinition(tags);
            _hitArea.WriteDefinition(tags);

            DefineButton2Tag button = new DefineButton2Tag(false);
            button.AddButtonRecord(new ButtonRecord2(false, false, false, true, _up.ID, 1, new SwfMatrix(), null));
            button.AddButtonRecord(new ButtonRecord2(false, false, true, false, _over.ID, 2, new SwfMatrix(), null));
            button.AddButtonRecord(new ButtonRecord2(false, true, false, false, _down.ID, 3, new SwfMatrix(), null));
            button.AddButtonRecord(new ButtonRecord2(true, false, false, false, _hitArea.ID, 4, new SwfMatrix(), null));
            for (int i = 0; i < _actions.Count; i++)
            {
                ButtonCondAction condAction = new ButtonCondAction();
                // FButtonEvent values are the condition bits; ButtonCondAction keeps the bit of the equal ButtonCondition
                condAction.AddEvent((ButtonCondition)(FButtonEvent)_events[i]);
                condAction.Add((FActionRecord)_actions[i]);
                button.AddCondAction(condAction);
            }
            tags.Add(button);
            _id = button.CharacterId();
        }
    }
}
