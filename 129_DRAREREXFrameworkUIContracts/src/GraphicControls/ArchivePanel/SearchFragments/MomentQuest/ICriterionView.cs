/*
 * Contract for one criterion, mirroring the criteria view one level down. It asks for a parameter
 * list or for a parameter by Type, hosts IParameterView children, and raises RemoveRequested and
 * HeightChanged. Callers can set IsNewParametersAvailable.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest
{
    public interface ICriterionView : Widget.IWidget
    {
        event EventHandler RemoveRequested;
        event DRAREREX.Framework.Utility.DataEventHandler<Type> AddParameterRequested;
        event EventHandler ShowParameterListRequested;
        event EventHandler HeightChanged;

        void ShowParameterList(IEnumerable<KeyValuePair<Type, string>> parameters);

        void AddParameterView(ParameterView.IParameterView view);

        bool IsNewParametersAvailable { get; set; }
    }
}
