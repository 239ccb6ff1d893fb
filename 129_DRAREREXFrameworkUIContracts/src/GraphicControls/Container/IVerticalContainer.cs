/*
 * Graphic control contract for a vertical container of child controls. Children can be added,
 * removed or cleared singly or in bulk. The container reports the maximum height its controls
 * container allows and raises MaxHeightChanged. It can also be told to constrain its width and to
 * add or remove a top margin before its elements.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Container
{
    /// <summary>
    /// 	Represents common Office UI component 
    /// </summary>
    public interface IVerticalContainer : IGraphicControl
    {
        bool WidthConstraint { get; set; }

        event EventHandler MaxHeightChanged;

        void AddControls(IEnumerable<IGraphicControl> controls);
        void AddControl(IGraphicControl control);
        void RemoveControl(IGraphicControl control);
        void RemoveAllControls();
        void Clear();
        int GetControlsContainerMaxHeight();

        void AddTopMarginBeforeElements();
        void RemoveTopMarginBeforeElements();
    }
}
