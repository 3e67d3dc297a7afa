/*
 * Event data pairing a gesture mode with an arbitrary state object, both fixed at construction,
 * plus an optional cursor.
 */
using System;
using System.Windows.Input;

namespace CalviVel.Controls.Adorners
{
    public class GestureModeEventArgs : EventArgs
    {
        public GestureMode Mode { get; private set; }
        public object State { get; private set; }
        /// <summary>
        /// Stays null from the two-argument constructor, and its public setter allows assignment
        /// afterwards.
        /// </summary>
        public Cursor Cursor { get; set; }
        
        public GestureModeEventArgs( GestureMode mode, object state)
        {
            this.Mode = mode;
            this.State = state;
        }
        public GestureModeEventArgs( GestureMode mode, object state, Cursor cursor)
        {
            this.Mode = mode;
            this.State = state;
            this.Cursor = cursor;
        }
    }
}
