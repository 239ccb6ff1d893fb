using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TabbedToolbar;

namespace DRAREREX.Application.Common.FormExtenders
{
    /// <summary>
    /// What <see cref="AlertPanelExtender"/> reads of a form's top panel extender: this folder's and the
    /// root-level (older) one both serve it.
    /// </summary>
    public interface IAlertPanelTopPanel
    {
        ITabbedToolbar TopTabbedToolbar { get; }

        event EventHandler ConstraintsChanged;
    }
}
