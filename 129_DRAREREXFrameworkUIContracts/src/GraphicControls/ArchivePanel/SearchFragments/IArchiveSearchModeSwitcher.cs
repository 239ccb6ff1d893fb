/*
 * Contract for a widget that switches between several search content panels, each described by a
 * SearchContentInfo. Callers fill it with InitContent, naming the entry that starts active. They
 * then listen to ContentActivated for the entry chosen and to ZoomOutRequest, and read the current
 * choice back with GetCurrentlyActiveContent.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments
{
    public interface IArchiveSearchModeSwitcher : Widget.IWidget
    {
        IGraphicControlsFactory ControlsFactory { get; }

        event DataEventHandler<SearchContentInfo> ContentActivated;
        event EventHandler ZoomOutRequest;
        bool IsInitialization { get; set; }
        IArchiveSearchRangeSelector RangeSelector { get; }

        void InitContent(
            IEnumerable<SearchContentInfo> contentInfo,
            SearchContentInfo activeContentInfo);

        void UpdatePanel(SearchContentInfo contentInfo);

        void ExpandPanel(SearchContentInfo contentInfo);

        void Clear();

        void ProcessZoomFinished();

        void ResetParameters();

        SearchContentInfo GetCurrentlyActiveContent();
    }
}
