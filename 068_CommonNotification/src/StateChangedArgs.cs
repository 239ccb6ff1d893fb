/*
 * Event arguments that carry a single boolean state value, Current.
 */
using System;

namespace CommonNotification
{
    public class StateChangedArgs:EventArgs
    {
        private bool _current;
        public bool Current => this._current;

        public StateChangedArgs(bool current)
        {
            this._current = current;
        }
    }
}
