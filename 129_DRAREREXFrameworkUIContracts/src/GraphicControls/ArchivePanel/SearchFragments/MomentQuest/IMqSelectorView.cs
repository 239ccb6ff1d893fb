/*
 * Contract for a scrollable settings view that hosts an ICriteriaView, a QuerySelector combobox
 * and an event that requests saving a query template. IsSaveButtonEnabled is settable.
 * VideoChannelElementsVisibility is read-only and sits next to an ElementsVisibilityChanged event.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Combobox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest
{
    /// <summary>
    /// Интерфейс отображения, отображает настройки фильтра мгновений, внутри отображения строится критерий поиска.
    /// </summary>
    public interface IMqSelectorView : IScrollableContent, Widget.IWidget
    {
        event EventHandler ElementsVisibilityChanged;
        event EventHandler SaveQueryTemplateRequested;
        bool IsSaveButtonEnabled { get; set; }
        ICriteriaView CriteriaView { get; }
        bool VideoChannelElementsVisibility { get; }
        ICombobox QuerySelector { get; }
    }
}
