/*
 * Contract for the view that lists search criteria. It raises a request to show the list of
 * criterion types and a request to add one by Type, takes ICriterionView children through AddView,
 * and reports HeightChanged.
 */
using System;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest
{
    /// <summary>
    /// Интерфейс абстрактного отображения "Детали фильтра", здесь отображаются параметры поиска.
    /// </summary>
    public interface ICriteriaView : Widget.IWidget
    {
        event DRAREREX.Framework.Utility.DataEventHandler<Type> AddCriterionRequested;
        event EventHandler ShowCriterionListRequested;
        event EventHandler HeightChanged;

        void ShowCriteriaList(IEnumerable<KeyValuePair<Type, string>> criterions);

        void AddView(ICriterionView view);

        void RemoveView();
    }
}
