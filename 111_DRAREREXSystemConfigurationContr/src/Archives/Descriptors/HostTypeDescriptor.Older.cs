namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

    /// <summary>
    /// The editor of the older host descriptor: none. Its rows are read-only and are shown in a property grid; the
    /// factory's host editor (HostSummaryInfoEditor) binds the unit-based IHostSummaryInfoTypeDescriptor only, and the
    /// archives dialog shows no editor for a descriptor that gives none, as for one that is not bindable.
    /// </summary>
    public partial class HostTypeDescriptor
    {
        public override IBaseObjectEditor GetEditor(IWinFormsControlsFactory winFormsControlsFactory) => null;
    }
}
