namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// Format of a map image or tile: raw tile data, a bitmap (BMP is the name the image resources
    /// use for it) or a vector drawing; Unknown when a file could not be recognized.
    /// </summary>
    public enum ImageType
    {
        Unknown,
        Data,
        Bitmap,
        BMP = Bitmap,
        Svg,
        // older contract's name, for its caller (042 EditableMapViewController): a scene image, whose size a new
        // map keeps
        ImageType_Scn = 4,
    }
}
