/*
 * Parameter view that holds one settable ObjectType value, paired with a ValueChanged event.
 */
using System;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Vmda;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView
{
    /// <summary>
    /// Интерфейс отображения, выбора типа объекта.
    /// </summary>
    public interface IObjectTypeParameterView : IParameterView
    {
        ObjectType ObjectType { get; set; }
        event EventHandler ValueChanged;
    }
}
