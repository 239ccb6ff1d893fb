/*
 * Declares events for displayable objects deleted one at a time or as a collection, and for a
 * request to create a new one.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    using System;
    using System.Collections.Generic;
    using DRAREREX.Framework.Utility;

    public interface IDisplayableObjectAction
    {
        event DataEventHandler<IDisplayableObject> DisplayableObjectDeleted;

        event DataEventHandler<IEnumerable<IDisplayableObject>> DisplayableObjectsCollectionDeleted;

        event EventHandler<NewDisplayableObjectRequestedEventArgs> NewDisplayableObjectRequested;
    }
}
