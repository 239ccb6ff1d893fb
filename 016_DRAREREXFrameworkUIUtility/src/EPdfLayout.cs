namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// Page orientation of exported PDF files; the order is that of the layout list of the export settings.
    /// </summary>
    public enum EPdfLayout
    {
        Portrait,
        Album
    }
}
