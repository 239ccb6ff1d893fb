using System;

namespace DRAREREX.Framework.UI.Contracts.Controllers
{
    /// <summary>
    /// Controller of the panel that offers to reopen the layouts a rule replaced; disposing it detaches it from
    /// the panel, the layout manager and the frame timer.
    /// </summary>
    public interface IAutoLayoutPanelController : IDisposable
    {
    }
}
