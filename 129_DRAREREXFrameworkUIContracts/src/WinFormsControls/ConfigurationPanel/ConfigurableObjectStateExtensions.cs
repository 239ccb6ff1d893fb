/*
 * Uses a single comparison: every state other than Removing counts as not removed.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    public static class ConfigurableObjectStateExtensions
    {
        public static bool IsNotRemoved(this ConfigurableObjectState state)
        {
            return state != ConfigurableObjectState.Removing;
        }
    }
}
