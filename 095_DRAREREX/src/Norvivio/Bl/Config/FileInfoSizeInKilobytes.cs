namespace Norvivio.Bl.Config
{
  public sealed partial class FileInfo
  {
    /// <summary>
    /// The size the file browser shows (053 FileBrowserView): whole kilobytes, a started one counted, so a
    /// non-empty file never shows 0.
    /// </summary>
    public ulong SizeInKilobytes => (SizeBytes + 1023) / 1024;
  }
}
