using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts;

namespace garvito.ngp.BusinessLayer;

/// <summary>
/// What the older devices tab's host node (111 HostConfigurableObject) reads and writes of a host: its licence client,
/// the face and plate lists of its recognizers, its web server's settings, its domain, the product its licence is for
/// and its display name.
/// </summary>
public partial interface IHost
{
  ILicenseServiceClient LicenseServiceClient { get; }

  IHostFaceSearcher FaceSearcher { get; }

  IHostLPRSearcher LPRSearcher { get; }

  Drarerex.Ngp.BusinessLayer.Configuration.IConfigurable WebServerEx { get; }

  IDomain Domain { get; }

  ProductType GetProductType();

  new string DisplayName { get; set; }
}

/// <summary>
/// The state of the licence service a host works under, and its changes.
/// </summary>
public interface ILicenseServiceClient
{
  Norvivio.Bl.License.LicenseServiceStatus LicenseServiceStatus { get; }

  event EventHandler<LicenseServiceStatusArgs> LicenseServiceStatusChanged;
}

/// <summary>
/// One list of a host's recognizer: its id and name, and the score a face must reach on it.
/// </summary>
public class SearcherList
{
  public SearcherList(Guid id, string name)
  {
    Id = id;
    Name = name;
  }

  public Guid Id { get; }

  public string Name { get; }

  public float MinimalScore { get; set; }
}

/// <summary>
/// The face lists of a host's recognizer, made, renamed, given the score a face must reach, and removed.
/// </summary>
public interface IHostFaceSearcher : IFaceSearcher
{
  IEnumerable<SearcherList> GetFaceLists { get; }

  Guid CreateFaceList(string name);

  void RenameFaceList(Guid listId, string name);

  void SetOnlineMinimalScore(Guid listId, float score);

  void RemoveFaceList(Guid listId);
}

/// <summary>
/// The licence-plate lists of a host's recognizer, made, renamed and removed.
/// </summary>
public interface IHostLPRSearcher : ILPRSearcher
{
  IEnumerable<SearcherList> GetLPRLists { get; }

  Guid CreateLPRList(string name);

  void RenameLPRList(Guid listId, string name);

  void RemoveLPRList(Guid listId);
}
