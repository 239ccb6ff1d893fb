namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// Marks the attribute of a property that gives the file browser its filter (description and expression);
    /// the browser's editor reads it from the property's attributes.
    /// </summary>
    public interface IFileBrowserFilterAttribute
    {
    }
}
