/*
 * Context dialog that asks for a disarm period, which is read back as Minutes.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog
{
    public interface IDisarmForTimeDialog : IBaseContextDialog
    {
        int Minutes { get; }
    }
}
