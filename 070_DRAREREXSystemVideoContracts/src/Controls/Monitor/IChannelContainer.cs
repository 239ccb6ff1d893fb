/*
 * Declares a widget that is also a layoutable container of selectable controls addressed by
 * integer index. Callers add, insert, remove, select and look up controls, and each lookup works
 * both ways, index to control and control to index. They can also apply an IXKratorLayout, set a
 * fixing-cell rectangle and toggle control visibility. The container reports replacement requests,
 * completed replacements, index changes, layout changes, selection changes and visible-bounds
 * changes through events.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

using System;
using System.Collections.Generic;
using System.Drawing;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor {

    public interface IChannelContainer : IWidget, ILayoutableContainer {
        IEnumerable<IStitchedVideoUnderlay> StitchingUnderlays { get; }

        ILayoutLinkedControls LayoutLinkedControls { set; get; }

        /// <summary>
        /// The payload pairs an int with an untyped object, so handlers receive both values in one
        /// argument.
        /// </summary>
        event DataEventHandler<Pair<int, object>> ControlReplaceRequest;

        event DataEventHandler<int> ControlReplaced;

        /// <summary>
        /// Two ints travel together in one Pair, so a handler sees both numbers of a single change
        /// at once.
        /// </summary>
        event DataEventHandler<Pair<int, int>> ChannelIndexChanged;

        event DataEventHandler<IXKratorLayout> LayoutChanged;

        event EventHandler SelectedControlChanged;

        event DataEventHandler<ISelectableControl> ControlVisibleBoundsChanged;

        ISelectableControl SelectedControl { get; }

        ISelectableControl GetControlBy(int index);

        IEnumerable<ISelectableControl> SelectableControls { get; }

        int GetIndex(ISelectableControl control);

        int GetSelectedControlIndex();

        /// <summary>
        /// reselect defaults to false, so a call without arguments passes false.
        /// </summary>
        void DeselectControl(bool reselect = false);

        void Clear();

        /// <summary>
        /// Unlike AddControl, this takes an explicit int position.
        /// </summary>
        void InsertControl(ISelectableControl control, int position);

        void SelectControl(ISelectableControl control);

        void SelectControlBy(int index);

        void SetLayout(IXKratorLayout layout);

        void AddControl(ISelectableControl control);

        void RemoveControl(ISelectableControl control);

        Rectangle PossibleFixingCellBounds { get; set; }

        void SetControlsVisibility(bool isVisible, bool isSearchingMode);

        void FreeControlPlace(ISelectableControl sender);
    }
}
