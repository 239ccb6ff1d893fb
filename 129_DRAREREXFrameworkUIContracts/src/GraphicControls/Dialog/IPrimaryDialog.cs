/*
 * Context dialog that exposes its last secondary dialog as an ESecondaryDialog value.
 */
using DRAREREX.Framework.UI.Utility;
using DRAREREX.BusinessLayer.Contracts.Configuration.Dialog;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog
{
    public interface IPrimaryDialog : IBaseContextDialog
    {
        ESecondaryDialog LastSecondaryDialog { get; }
    }
}
