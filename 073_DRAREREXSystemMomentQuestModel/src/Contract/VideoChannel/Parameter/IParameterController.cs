using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView;

namespace DRAREREX.System.MomentQuest.Contract.VideoChannel.Parameter
{
    /// <summary>
    /// Controller of one parameter's editor view; RemoveRequested is raised when the view asks to
    /// drop the parameter.
    /// </summary>
    public interface IParameterController : IDisposable
    {
        event EventHandler RemoveRequested;

        IParameterView View { get; }

        IParameter Parameter { get; }
    }
}
