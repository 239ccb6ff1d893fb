/*
 * Receives OnTick calls as a progress signal; IConfigurableObject.ApplyChanges takes one as its
 * argument.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    public interface IApplyChangesProgressTracker
    {
        void OnTick();
    }
}
