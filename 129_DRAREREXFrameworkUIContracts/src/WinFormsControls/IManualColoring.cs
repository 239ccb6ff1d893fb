/*
 * Reports, read-only, whether a control's coloring is manual.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    public interface IManualColoring
    {
        bool ManualColoring { get; }
    }
}
