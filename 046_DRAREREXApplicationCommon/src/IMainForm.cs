using System;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;

namespace DRAREREX.Application.Common
{
    /// <summary>
    /// Defines form login strategy
    /// </summary>
    public interface IMainForm : IForm
    {
        #region Events

        /// <summary>
        /// Raised when client click Logoff button.
        /// </summary>
        event EventHandler LogoffRequested;              

        #endregion                
    }
}
