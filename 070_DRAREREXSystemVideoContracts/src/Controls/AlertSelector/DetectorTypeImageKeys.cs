namespace DRAREREX.System.Video.Contracts.Controls.AlertSelector
{
    /// <summary>
    /// The image keys of detector types that an alert selector view hands to the builder of its
    /// thumbnails, one set a view. Its callers only create it and pass it on.
    /// </summary>
    public class DetectorTypeImageKeys
    {
    }
}
