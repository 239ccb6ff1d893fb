/*
 * Holds an SMB share's server, share and credentials, parsed by Create and joined back together by
 * RootPath and UserIdentity.
 */
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.Utility;
using System;

#nullable enable

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
  public class SmbShare
  {
    public string? Domain { get; set; }

    public string? Server { get; set; }

    public string? Share { get; set; }

    public string? User { get; set; }

    public string? Password { get; set; }

    public string? UserIdentity => !Domain.IsNullOrEmpty() ? Domain + "\\" + User : User;

    public string RootPath => "\\\\" + Server + "\\" + Share;

    public static SmbShare Create(string path, string? user, string? password)
    {
      // Accepts an optional leading pair of slashes, a server name, an optional port that is
      // dropped, and the rest as the share; //files:445/public/docs/ gives Server files and Share
      // public/docs.
      var pathMatch = new System.Text.RegularExpressions.Regex(@"^(?:[\/\\]{2})?([\w._$-]+)(?::\d+)?[\/\\](.+)").Match(path);
      if (!pathMatch.Success)
      {
        throw new ArgumentException("Path is not a SMB share.");
      }

      var result = new SmbShare
      {
        Server = pathMatch.Groups[1].Value,
        Share = pathMatch.Groups[2].Value.Trim(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar),
      };

      if (!user.IsNullOrEmpty())
      {
        var userParts = user.SplitBySeparator(new[] { "\\", "/" }, false);
        if (userParts.Length > 1)
        {
          result.Domain = userParts[0];
          result.User = userParts[1];
        }
        else
        {
          result.User = userParts[0];
        }
      }

      result.Password = password;
      return result;
    }
  }
}
