namespace Norvivio.Bl.Config
{
  public sealed partial class FileInfo
  {
    /// <summary>
    /// The path a picker or an archive's volume list shows for the file (053 RemoteFilePicker, BaseArchiveDomesticVolumeEditor;
    /// 111 ArchiveConfigurationController).
    /// </summary>
    public string DisplayPath => Path;
  }
}
