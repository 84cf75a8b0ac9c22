using System;

namespace Flame.Controls
{
    /// <summary>
    /// Event data that carries the InOutControl an event occured on.
    /// </summary>
    public class InOutControlEventArgs : EventArgs
    {
        /// <summary>
        /// Only this assembly can read the control, and it is fixed once constructed.
        /// </summary>
        internal InOutControl InOutControl { get; private set; }

        /// <summary>
        /// Creates a new InOutControlEventArgs.
        /// </summary>
        /// <param name="inOutControl">The control that the event occured on.</param>
        public InOutControlEventArgs(InOutControl inOutControl)
        {
            InOutControl = inOutControl;
        }
    }
}
