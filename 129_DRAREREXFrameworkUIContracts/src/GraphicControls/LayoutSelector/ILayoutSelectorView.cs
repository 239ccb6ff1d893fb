/*
 * Graphic control that shows layout thumbnails keyed by layout Guid. The caller fills it through
 * InitLayoutThumbnails or Add, edits entries by Guid and moves the selection. The view reports
 * renames, apply requests, deletions, panel expansion and a new ordering as events.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutSelector {
    public interface ILayoutSelectorView : IGraphicControl {
        event KeyValueDataEventHandler<Guid, string> LayoutDisplayNameChanged;
        event KeyValueDataEventHandler<Guid, string> LayoutDisplayIDChanged;
        event EventHandler<ApplyLayoutArgs> LayoutMustApplied;
        event DataEventHandler<bool> PanelExpandedChanged;
        event DataEventHandler<Guid> DeleteLayoutClicked;
        event DataEventHandler<List<Guid>> LayoutsOrderChanged;
        void InitLayoutThumbnails(IList<KeyValuePair<ILayout, bool>> layouts, bool onlyCamerasUpdated);
        void Add(ILayout layout, bool isShared, int index = 0);
        void Update(ILayout layout, bool isShared);
        /// <summary>
        /// Returns whether a thumbnail with that Guid was removed. As an out parameter, index is
        /// assigned on every path, so check the result before using it.
        /// </summary>
        bool RemoveBy(Guid layoutId, out int index);
        void SetDisplayName(Guid layoutId, string newLayoutName);
        void SetDisplayID(Guid layoutId, string displayId);
        bool IsLayoutAdded(Guid id);
        bool IsDeleteLayoutMode { get; set; }
        void SelectPreviousLayout();
        void SelectNextLayout();
        bool HasOnlyDynamicLayout { get; }
        bool HasNoThumbnails { get; }
        bool CanReorderLayouts { get; set; }
        Guid SelectedLayoutId { get; set; }
        Guid DefaultLayoutId { get; set; }
        bool CanUseDefaultLayout { get; set; }
    }
}
