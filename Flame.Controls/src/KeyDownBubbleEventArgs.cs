using System;
using System.Windows.Forms;

namespace Flame.Controls
{
    /// <summary>
    /// A KeyDownEvent that can be marked as handled for bubbling up through Flame.Controls.
    /// </summary>
    public class KeyDownBubbleEventArgs : EventArgs
    {
        /// <summary>
        /// Gets InOutControl.
        /// </summary>
        public InOutControl InOutControl { get; private set; }

        /// <summary>
        /// Gets KeyEventArgs.
        /// </summary>
        public KeyEventArgs KeyEventArgs { get; private set; }

        /// <summary>
        /// Gets or sets if the event is handled.
        /// </summary>
        public bool Handled { get; set; }

        /// <summary>
        /// Creates a new KeyDownBubbleEventArgs.
        /// </summary>
        /// <param name="inOutControl">The InOutControl the event occured on.</param>
        /// <param name="keyEventArgs">The initial KeyEventArgs.</param>
        public KeyDownBubbleEventArgs(InOutControl inOutControl, KeyEventArgs keyEventArgs)
        {
            // Handlers along the bubble path set this to true to stop further handling, so every
            // new key press starts unhandled.
            Handled = false;
            InOutControl = inOutControl;
            // The original KeyEventArgs is kept by reference, so changes to it are seen by its
            // other holders.
            KeyEventArgs = keyEventArgs;
        }
    }
}
