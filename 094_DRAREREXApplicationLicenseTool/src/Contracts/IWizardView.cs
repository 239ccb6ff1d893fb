/*
 * Shows a settable page and raises next, previous and final-close requests; Page is the
 * framework's IPage, not this namespace's own.
 */
using System;
using IPage = DRAREREX.Framework.UI.Utility.Wizard.Contracts.IPage;

namespace DRAREREX.Application.LicenseTool.Contracts {
    public interface IWizardView {
        event EventHandler NextPageRequested;
        event EventHandler PreviousPageRequested;
        event EventHandler FinalPageClosing;

        IPage Page { get; set; }
    }
}
