/*
 * Lists the selectable three-dimensional styles: none, indented or convex.
 */
namespace DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView
{
    public enum Style3D
    {
        None,
        Indented,
        Convex
    }
}
