/*
 * Disposable controller that shows a given secondary dialog, so callers dispose it when they are
 * done with it.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog
{
    public interface ISecondaryDialogController : IDisposable
    {
        void Show(ISecondaryDialog dialog);
    }
}
