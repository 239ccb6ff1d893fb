namespace DRAREREX.Reporting.Plugin.Templating
{
    /// <summary>
    /// A report property whose editor is built from a named template, with its data under a view-data key.
    /// </summary>
    public interface ITemplatedProperty
    {
        string TemplateName { get; }

        string ViewDataKey { get; }
    }
}
