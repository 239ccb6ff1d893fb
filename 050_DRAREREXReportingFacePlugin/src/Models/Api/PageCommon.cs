/*
 * Defines the paged result models: a shared page index and completeness flag, face pages with
 * optional photos, request pages and the stored protocol request parameters.
 */
using System;
using System.Xml.Serialization;
using DRAREREX.Reporting.FacePlugin.Contract;

namespace DRAREREX.Reporting.FacePlugin.Models.Api
{
    public class PageInfo
    {
        public int PageIndex { get; set; }
        public bool IsPageComplete { get; set; }
    }
    public class FacePage : PageInfo
    {
        public Guid RequestUid { get; set; }
        public bool IsCachingComplete { get; set; }
        public int TotalFaces { get; set; }
        public Face[] Faces { get; set; }
        public RequestStatus RequestStatus { get; set; }
        /// <summary>
        /// Rounds up so a partial last page counts: 45 faces at 20 per page give 3 pages. A page
        /// size of zero returns 0, avoiding a division by zero.
        /// </summary>
        public int GetTotalPages(int pageSize)
        {
            if (pageSize == 0)
            {
                return 0;
            }
            return (int)Math.Ceiling((double)TotalFaces / pageSize);
        }
    }
    public class Face
    {
        public long Index { get; set; }
        public Guid Uid { get; set; }
        public Guid PhotoId { get; set; }
        public DateTime Time { get; set; }
        public string Camera { get; set; }
        public string Server { get; set; }
        public Guid[] CategoryIds { get; set; }
        public double Similarity { get; set; }
    }

    public class FilterCriteriaList
    {
      public TypedLocalizedConstParam[] Criteria { get; set; }
    }

  public class FacePageWithPhoto : FacePage
  {
    /// <summary>
    /// Filled by Mapper.GetFacePage in the same order as Faces.
    /// </summary>
    public FacePhoto[] Photos { get; set; }
  }
  

 

  public class RequestPage : PageInfo
  {
    public bool IsCachingComplete { get; set; }
    public int TotalCount { get; set; }
    public RequestInfo[] Requests { get; set; }
  }

  /// <summary>
  /// The search parameters shown for a stored request; Mapper.GetRequestPage fills every field
  /// except Servers.
  /// </summary>
  public class ProtocolRequest
  {
    public DateTime From { get; set; }
    public DateTime To { get; set; }
    public double SimilarityThreshold { get; set; }
    public string[] Cameras { get; set; }
    public string[] Servers { get; set; }
    public Guid PhotoId { get; set; }
  }
}
