namespace Norvivio.Bl.Config
{
  public sealed partial class FileInfo
  {
    /// <summary>
    /// The path a unit's property keeps for a file chosen in a remote browser (017's FileBrowserEditor, 053's
    /// RemoteFolderBrowserDialog): the path as the node names it, a share's in its \\server\share form.
    /// </summary>
    public string GetUniversalPath()
    {
      return Path;
    }
  }
}
