/*
 * Requests a new displayable object of a given type, with the parent and the current selection as
 * context. Handlers set Processed, which starts false, to report that they dealt with the request.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    public class NewDisplayableObjectRequestedEventArgs : EventArgs
    {
        public NewDisplayableObjectRequestedEventArgs(IDisplayableObject parent, IDisplayableObject selected, DisplayableObjectType type)
        {
            Parent = parent;
            Selected = selected;
            Type = type;
        }

        public IDisplayableObject Parent { get; }

        public IDisplayableObject Selected { get; }

        public DisplayableObjectType Type { get; }

        public bool Processed { get; set; }
    }
}
