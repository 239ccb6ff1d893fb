namespace DRAREREX.Framework.Utility.CustomUIA
{
    /// <summary>
    /// Simple interface to provide an help text 
    /// </summary>
    public interface IUIAHelpTextSupport
    {
        /// <summary>
        /// Help text exposed to UI Automation clients for this object.
        /// </summary>
        HelpText HelpText { get; }
    }
}
