namespace DRAREREX.Reporting.Plugin.Security
{
    /// <summary>
    /// A role a plug-in defines: its name, and the text shown for it.
    /// </summary>
    public interface IPluginRole
    {
        string Name { get; }

        string DisplayName { get; }

        string Description { get; }
    }
}
