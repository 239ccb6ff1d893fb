namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// Output format of an export. The settings store it as an int; the first six values keep the
    /// order of the export agent's formats (garvito.ru.MMSS.Export.EOutputFormat: JPG, PDF, MKV, AVI,
    /// EXE, MP4). The callers name one format several ways, so those names are aliases of one value:
    /// the default format, a screenshot and JPG are one still image.
    /// </summary>
    public enum EOutputFormat
    {
        Jpg = 0,
        Pdf = 1,
        Mkv = 2,
        Avi = 3,
        ExeBuilder = 4,
        Mp4 = 5,
        Bmp = 6,
        Native = 7,
        Print = 8,
        RaiserExe = 9,
        SNAPSHOTS_AND_VIDEO = 10,

        Default = Jpg,
        Screenshot = Jpg,
        JPG = Jpg,
        Jpeg = Jpg,
        JPEG = Jpg,
        OF_JPG = Jpg,
        PDF = Pdf,
        OF_PDF = Pdf,
        MKV = Mkv,
        OF_MKV = Mkv,
        AVI = Avi,
        OF_AVI = Avi,
        EXE = ExeBuilder,
        OF_EXE = ExeBuilder,
        MP4 = Mp4,
        OF_MP4 = Mp4,
        BMP = Bmp,
        AXV = Native
    }
}
