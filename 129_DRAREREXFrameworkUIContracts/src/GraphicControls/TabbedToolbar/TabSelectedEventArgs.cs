/*
 * Event data reporting a tab selection change as the previous and the new tab index, both fixed at
 * construction.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.TabbedToolbar
{
    public class TabSelectedEventArgs : EventArgs
    {
        public int OldIndex { get; }

        public int NewIndex { get; }

        public TabSelectedEventArgs(int oldIndex, int newIndex) {
            OldIndex = oldIndex;
            NewIndex = newIndex;
        }
    }
}
