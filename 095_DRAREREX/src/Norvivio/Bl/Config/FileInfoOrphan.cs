namespace Norvivio.Bl.Config
{
  public sealed partial class FileInfo
  {
    /// <summary>
    /// A volume file the node did not find, known by its path only (017's BaseArchiveVolumeUnitTypeDescriptor keeps one
    /// and looks the file up again on the next refresh).
    /// </summary>
    public bool IsOrphan { get; private set; }

    public static FileInfo CreateOrphanFile(string path)
    {
      return new FileInfo { Path = path, IsOrphan = true };
    }

    /// <summary>
    /// A path of the form \\server\share\... (017's ArchiveBlockVolumeUnitTypeDescriptor: such a volume is remote).
    /// </summary>
    public static bool IsSmbSharePath(string path)
    {
      return path != null && path.StartsWith(@"\\");
    }
  }
}
