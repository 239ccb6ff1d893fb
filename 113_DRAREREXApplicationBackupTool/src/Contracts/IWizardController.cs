/*
 * Pairs a wizard's current state with the view that displays it; implementations are disposable.
 */
namespace DRAREREX.Application.BackupTool.Contracts
{
    using DRAREREX.Framework.UI.Utility.Wizard.Contracts;
    using System;

    internal interface IWizardController : IDisposable
    {
        IState State
        {
            get;
        }

        IWizardView View
        {
            get;
        }
    }
}
