namespace Norvivio.Bl.Config
{
  /// <summary>
  /// What a folder picker asks of a chosen folder (053's SmbShareEditor): whether it may be written to, from the
  /// permissions the node reports, and its disk space, fetched separately and kept on the client only.
  /// </summary>
  public sealed partial class FileInfo
  {
    public bool IsWritable => (Perms & EFSPermissions.Write) != 0;

    public SpaceInfo SpaceInfo { get; set; }
  }
}
