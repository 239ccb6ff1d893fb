/*
 * A disposable wizard controller exposing its current state and a wizard view, whose type comes
 * through an alias.
 */
using System;
using DRAREREX.Framework.UI.WinFormControls.Wizard.Contracts;
using IWizardView = DRAREREX.Framework.UI.Utility.Wizard.Contracts.IWizardView;

namespace DRAREREX.Application.LicenseTool.Contracts
{
    public interface IWizardController : IDisposable
    {
        IState State { get; }
        IWizardView View { get; }
	}
}
