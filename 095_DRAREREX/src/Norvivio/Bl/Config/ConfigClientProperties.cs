namespace Norvivio.Bl.Config
{
  /// <summary>
  /// The credentials a file was fetched with (017's NodeRemoteFileSystem sets them on the answer), kept on the client
  /// only, so that a later listing of the same share can send them again.
  /// </summary>
  public sealed partial class FileInfo
  {
    public string UserName { get; set; }

    public string Password { get; set; }

    /// <summary>
    /// The ".." entry a file browser puts first in a folder's listing, to go up.
    /// </summary>
    public bool IsBackward { get; set; }

    public bool IsFile => Type == EFileType.Ftfile;

    public bool IsDirectory => Type == EFileType.Ftdirectory;

    /// <summary>
    /// A path of the form \\server\share\....
    /// </summary>
    public bool IsSmbShare => Path != null && Path.StartsWith(@"\\");

    /// <summary>
    /// The folder that holds this one: "C:\" for "C:\dir", "/" for "/var", "\\srv\share" for "\\srv\share\dir"; null for a
    /// root (a drive, "/", a share; the listing of roots, path "", holds them) and for the listing of roots itself.
    /// </summary>
    public string ParentPath
    {
      get
      {
        var separators = new[] { '\\', '/' };
        var path = (Path ?? string.Empty).TrimEnd(separators);
        var last = path.LastIndexOfAny(separators);
        if (last < 0 || IsSmbShare && (path.IndexOfAny(separators, 2) is var server && (server < 0 || path.IndexOfAny(separators, server + 1) < 0)))
          return null;
        var parent = path.Substring(0, last);
        return parent.Length == 0 || parent.EndsWith(":") ? parent + path[last] : parent;
      }
    }

    /// <summary>
    /// A file not created yet, named in a folder of the node, for a browser that lets one choose a new file.
    /// </summary>
    public static FileInfo CreateFileTemplate(string fileName, string folderPath, bool isSmbShare, string userName, string password, EFileType fileType)
    {
      return new FileInfo
      {
        Name = fileName,
        Path = DRAREREX.Framework.Utility.PathUtility.Combine(isSmbShare, folderPath, fileName),
        Type = fileType,
        UserName = userName,
        Password = password
      };
    }
  }

}
