/*
 * A single map tab. It is a composite background button with editable text, bound to one map by
 * MapId, and carries selection, edit mode, editing status and its own deletion request event.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.MapToolbar
{
    public interface IMapTab : ICompositeBackgroundButton, IButtonWithEditableText
    {
        Guid MapId { get; }
        bool IsSelected { set; get; }
        bool IsEditMode { get; set; }
        EditingStatus EditingStatus { get; set; }

        event EventHandler MapDeletionRequested;
    }
}
