/*
 * Translates between the plugin's API and contract types and the face service contract types, in
 * both directions. Sort and filter options, the protocol search request and comma-separated filter
 * query strings go in and come out as service objects. Service faces, request pages, states and
 * statuses come back out as API models. Enum mappings are explicit switches that throw on any
 * value without a case, and several mappers return null for null input. GetRequestPage reads back
 * the criteria that GetRequest writes, using defaults for any criterion a stored request lacks,
 * while GetFaceFilterCriteria logs its failures and returns null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Reporting.FacePlugin.Contract;
using DRAREREX.Reporting.Plugin;
using Drarerex.FaceService.Contract;
using Drarerex.FaceService.Contract.Options;
using Drarerex.FaceService.Contract.Requests;
using Drarerex.FaceService.Utils;
using DRAREREX.Reporting.FacePlugin.Models.Api;
using DRAREREX.Logging;
using FaceMetadata = Drarerex.FaceService.Contract.FaceMetadata;
using RequestCriteria = Drarerex.FaceService.Contract.RequestCriteria;
using RequestSortOptions = Drarerex.FaceService.Contract.Options.RequestSortOptions;

namespace DRAREREX.Reporting.FacePlugin.Mapping
{
    public static class Mapper
    {
        /// <summary>
        /// Bounds of the SQL Server datetime type, marked as UTC; GetRequestPage uses them as the
        /// time range of a stored request that has no TimeRange criterion.
        /// </summary>
        public static readonly DateTime MinDateTime = DateTime.SpecifyKind(System.Data.SqlTypes.SqlDateTime.MinValue.Value, DateTimeKind.Utc);
        public static readonly DateTime MaxDateTime = DateTime.SpecifyKind(System.Data.SqlTypes.SqlDateTime.MaxValue.Value, DateTimeKind.Utc);

        /// <summary>
        /// Lists the metadata kinds that GetFace and GetFacePage read from each face: protocol
        /// (time and camera), category, photo and similarity.
        /// </summary>
        public static MetadataTypes[] GetRequredMetadata()
        {
            return new[] {MetadataTypes.Protocol, MetadataTypes.Category, MetadataTypes.FacePhoto, MetadataTypes.Similarity};
        }

        /// <summary>
        /// Null options map to null. The plugin's DateOrder becomes the service GroupOrder and
        /// FaceOrder keeps its name; both go through the SortOrder convert, which throws on
        /// anything other than Ascending or Descending.
        /// </summary>
        public static Drarerex.FaceService.Contract.Options.FaceSortOptions GetFaceSort(FacePlugin.Contract.FaceSortOptions value)
        {
            if (value == null)
            {
                return null;
            }
            var result = new Drarerex.FaceService.Contract.Options.FaceSortOptions { GroupOrder = convert(value.DateOrder), FaceOrder = convert(value.FaceOrder) };
            switch (value.Criteria)
            {
                case FacePlugin.Contract.FaceSortCriteria.Camera:
                    result.Criteria = Drarerex.FaceService.Contract.Options.FaceSortCriteria.Camera;
                    break;
                case FacePlugin.Contract.FaceSortCriteria.Similarity:
                    result.Criteria = Drarerex.FaceService.Contract.Options.FaceSortCriteria.Similarity;
                    break;
                case FacePlugin.Contract.FaceSortCriteria.Time:
                    result.Criteria = Drarerex.FaceService.Contract.Options.FaceSortCriteria.Time;
                    break;
                // A criterion other than Camera, Similarity or Time throws ApplicationException
                // rather than falling back to a default sort.
                default:
                    throw new System.ApplicationException();
            }
            return result;
        }
        /// <summary>
        /// Turns one group of same-criterion filters into a single service filter. A Category group
        /// becomes one FromCategories holding every value parsed as a Guid, so a malformed value
        /// throws FormatException. Similarity uses only the first value in the group, read as a
        /// percentage: "50" gives a range from 0.5 to 1.
        /// </summary>
        private static Drarerex.FaceService.Contract.FaceFilter convert(IGrouping<FaceFilterCriteria, Filter<FaceFilterCriteria>> filters)
        {
            switch (filters.First().Criterion)
            {
                case FaceFilterCriteria.Category:
                    return new RequestCriteria.FromCategories { Categories = filters.Select(f => new Guid(f.Value)).ToArray() };
                case FaceFilterCriteria.Similarity:
                    var min = double.Parse(filters.First().Value) / 100;
                    // A minimum that is not above zero, such as "0" or "-10", yields null, which
                    // GetFaceFilter drops, so it means no similarity filter at all.
                    return !(min > 0) ? null : new RequestCriteria.SimilarityRange { Min = double.Parse(filters.First().Value) / 100, Max = 1 };
                default:
                    throw new ArgumentException("Invalid criteria");
            }
        }
        public static Drarerex.FaceService.Contract.Options.FaceFilterOptions GetFaceFilter(FacePlugin.Contract.FaceFilterOptions value)
        {
            if (value == null || value.Filters == null)
            {
                return null;
            }
            // Grouping by criterion merges repeated criteria: Category=a, Category=b,
            // Similarity=50 becomes two service filters, FromCategories {a, b} and SimilarityRange
            // 0.5 to 1. Groups that convert to null are removed.
            return new Drarerex.FaceService.Contract.Options.FaceFilterOptions { Filters = value.Filters.GroupBy(f => f.Criterion).Select(g => convert(g)).Where(f => f != null).ToArray() };
        }
        /// <summary>
        /// Builds a persistent protocol search carrying the request's uid, start time and author,
        /// plus four criteria: camera source, time range, similarity threshold and a photo pattern
        /// pairing the request's PhotoId with the supplied image bytes.
        /// </summary>
        public static ProtocolSearch GetRequest(RequestInfo requestInfo, byte[] rPhotoBytes)
        {
            var request = new ProtocolSearch
            {
                Uid = requestInfo.Uid,
                StartTime = requestInfo.StartTime,
                Author = requestInfo.Author,
                IsPersistent = true,
                Criteria = new Criterion[]
                {
                    new RequestCriteria.Source
                    {
                        Cameras = requestInfo.Request.Cameras
                    },
                    new RequestCriteria.TimeRange
                    {
                        From = requestInfo.Request.From,
                        To = requestInfo.Request.To
                    },
                    new RequestCriteria.SimilarityThreshold
                    {
                        Value = requestInfo.Request.SimilarityThreshold
                    },
                    new RequestCriteria.PhotoPattern
                    {
                        Value = new FaceMetadata.FacePhoto
                        {
                            Uid = requestInfo.Request.PhotoId,
                            Image = rPhotoBytes
                        }
                    }
                }
            };
            return request;
        }

        /// <summary>
        /// Maps only Ascending and Descending; any other value, such as an undefined integer cast
        /// to the enum, throws ApplicationException.
        /// </summary>
        private static Drarerex.FaceService.Contract.Options.SortOrder convert(FacePlugin.Models.Api.SortOrder order)
        {
            switch (order)
            {
                case FacePlugin.Models.Api.SortOrder.Ascending:
                    return Drarerex.FaceService.Contract.Options.SortOrder.Ascending;
                case FacePlugin.Models.Api.SortOrder.Descending:
                    return Drarerex.FaceService.Contract.Options.SortOrder.Descending;
                default:
                    throw new System.ApplicationException();
            }
        }

        /// <summary>
        /// Mirrors GetFaceSort for request lists: null maps to null, Order goes through the
        /// SortOrder convert, and only the StartTime, Author and Comment criteria are accepted
        /// while others throw.
        /// </summary>
        internal static RequestSortOptions GetRequestSort(FacePlugin.Contract.RequestSortOptions value)
        {
            if (value == null)
            {
                return null;
            }
            var result = new RequestSortOptions { Order = convert(value.Order) };
            switch (value.Criteria)
            {
                case FacePlugin.Contract.RequestSortCriteria.StartTime:
                    result.Criteria = Drarerex.FaceService.Contract.Options.RequestSortCriteria.StartTime;
                    break;
                case FacePlugin.Contract.RequestSortCriteria.Author:
                    result.Criteria = Drarerex.FaceService.Contract.Options.RequestSortCriteria.Author;
                    break;
                case FacePlugin.Contract.RequestSortCriteria.Comment:
                    result.Criteria = Drarerex.FaceService.Contract.Options.RequestSortCriteria.Comment;
                    break;
                default:
                    throw new System.ApplicationException();
            }
            return result;
        }

        /// <summary>
        /// Builds a FacePageWithPhoto but returns it typed as FacePage. Photos is filled in the
        /// same order as Faces, so index i in both arrays refers to the same face; a null face list
        /// yields two empty arrays. RequestUid, TotalFaces, IsCachingComplete and RequestStatus are
        /// not set here.
        /// </summary>
        public static FacePage GetFacePage(int pageIndex, FaceGetResponse item)
        {
            // IsPageComplete is the inverse of the service's IsIncomplete flag.
            var result = new FacePageWithPhoto
            {
                Faces = item.Faces != null ? item.Faces.Select(f => GetFace(f)).ToArray() : new FacePlugin.Models.Api.Face[0],
                IsPageComplete = !item.IsIncomplete,
                PageIndex = pageIndex,
                Photos = item.Faces != null ? item.Faces.Select(f => new FacePlugin.Contract.FacePhoto { Uid = f.GetMetadata<FaceMetadata.FacePhoto>().Uid, Image = f.GetMetadata<FaceMetadata.FacePhoto>().Image }).ToArray() : new FacePlugin.Contract.FacePhoto[0]
            };
            return result;
        }
        /// <summary>
        /// Time and Camera come from protocol metadata, PhotoId from photo metadata and Similarity
        /// from similarity metadata. CategoryIds is null rather than an empty array when the face
        /// has no categories.
        /// </summary>
        public static FacePlugin.Models.Api.Face GetFace(Drarerex.FaceService.Contract.Face item)
        {
            var categories = item.GetMetadataArray<FaceMetadata.Category>().Select(c => c.Uid).ToArray();
            var result = new FacePlugin.Models.Api.Face
            {
                Uid = item.Uid,
                Time = item.GetMetadata<FaceMetadata.Protocol>().Time,
                Camera = item.GetMetadata<FaceMetadata.Protocol>().Camera,
                PhotoId = item.GetMetadata<FaceMetadata.FacePhoto>().Uid,
                Similarity = item.GetMetadata<FaceMetadata.Similarity>().Value,
                CategoryIds = categories.Any() ? categories : null
            };
            return result;
        }

        /// <summary>
        /// Same mapping as GetFace, additionally handing back the photo's image bytes through the
        /// out parameter.
        /// </summary>
        public static FacePlugin.Models.Api.Face GetFaceWithPhoto(Drarerex.FaceService.Contract.Face item, out byte[] photo)
        {
            photo = item.GetMetadata<FaceMetadata.FacePhoto>().Image;
            return GetFace(item);
        }

        /// <summary>
        /// Maps the four known service states one to one; any other value falls out of the switch
        /// and throws ApplicationException.
        /// </summary>
        public static FacePlugin.Contract.RequestState GetState(Drarerex.FaceService.Contract.RequestState state)
        {
            switch (state)
            {
                case Drarerex.FaceService.Contract.RequestState.Canceled:
                    return FacePlugin.Contract.RequestState.Canceled;
                case Drarerex.FaceService.Contract.RequestState.Completed:
                    return FacePlugin.Contract.RequestState.Completed;
                case Drarerex.FaceService.Contract.RequestState.Error:
                    return FacePlugin.Contract.RequestState.Error;
                case Drarerex.FaceService.Contract.RequestState.InProgress:
                    return FacePlugin.Contract.RequestState.InProgress;
            }
            throw new System.ApplicationException("unknown Drarerex.FaceService.Contract.RequestState");
        }
        /// <summary>
        /// A null status maps to null; the state goes through GetState, and the counters, last
        /// checked face time and duration are copied unchanged.
        /// </summary>
        public static FacePlugin.Contract.RequestStatus GetStatus(Drarerex.FaceService.Contract.RequestStatus status)
        {
            if (status == null)
            {
                return null;
            }
            var result = new FacePlugin.Contract.RequestStatus
            {
                State = GetState(status.State),
                CheckedFaces = status.CheckedFaces,
                TotalFaces = status.TotalFaces,
                TotalFoundFaces = status.TotalFoundFaces,
                LastCheckedFaceTime = status.LastCheckedFaceTime,
                Duration = status.Duration
            };
            return result;
        }


        /// <summary>
        /// Lists every value of the service RequestSortCriteria enum by name, each with the label
        /// stored under the resource key "RequestSortCriteria_" plus that name.
        /// </summary>
        public static RequestSortCriteriaList GetRequestSort()
        {
            Log.Warn("GetRequestSort() use only RequestSortFlags.Nothing");

            // The callback passed to Process logs a warning for each name whose resource string is
            // missing or empty; the same lookup is repeated below to fill LocalizedName.
            var criteriaNames = ((Drarerex.FaceService.Contract.Options.RequestSortCriteria[])Enum.GetValues(typeof(Drarerex.FaceService.Contract.Options.RequestSortCriteria))).Select(pi => pi.ToString()).Process(
              i =>
              {
                  if (string.IsNullOrEmpty(Resources.ResourceManager.GetString("RequestSortCriteria_" + i)))
                  {
                      Log.Warn("RequestSortCriteria.{0} is not translated", i);
                  }
              });
            var result = new RequestSortCriteriaList
            {
                Criteria = criteriaNames.Select(i => new LocalizedConstParam { Name = i, LocalizedName = Resources.ResourceManager.GetString("RequestSortCriteria_" + i) }).ToArray(),
            };
            return result;
        }

        /// <summary>
        /// Converts a service request page into the API model, always marking it complete. Each
        /// request's criteria are read back by type. A missing criterion falls back to no cameras,
        /// the full MinDateTime to MaxDateTime range, Guid.Empty as PhotoId or a zero similarity
        /// threshold. Bookmark is copied only when present.
        /// </summary>
        internal static FacePlugin.Models.Api.RequestPage GetRequestPage(int pageIndex, Drarerex.FaceService.Contract.RequestPage requests)
        {
            var result = new FacePlugin.Models.Api.RequestPage
            {
                IsPageComplete = true,
                PageIndex = pageIndex,
                TotalCount = requests.TotalCount,
                Requests = requests.Requests.Select(r => new RequestInfo
                {
                    Uid = r.Uid,
                    Author = r.Author,
                    Duration = r.Duration,
                    StartTime = r.StartTime,
                    Status = GetStatus(r.Status),
                    Bookmark = r.Bookmark != null ? new FacePlugin.Models.Api.Bookmark
                    {
                        Comment = r.Bookmark.Comment,
                        Tags = r.Bookmark.Tags
                    } : null,
                    Request = new ProtocolRequest()
                    {
                        Cameras = r.GetCriterion<RequestCriteria.Source>() != null ? r.GetCriterion<RequestCriteria.Source>().Cameras : new string[0],
                        From = r.GetCriterion<RequestCriteria.TimeRange>() != null ? r.GetCriterion<RequestCriteria.TimeRange>().From : MinDateTime,
                        To = r.GetCriterion<RequestCriteria.TimeRange>() != null ? r.GetCriterion<RequestCriteria.TimeRange>().To : MaxDateTime,
                        PhotoId = r.GetCriterion<RequestCriteria.PhotoPattern>() != null ? r.GetCriterion<RequestCriteria.PhotoPattern>().Value.Uid : Guid.Empty,
                        SimilarityThreshold =
                            r.GetCriterion<RequestCriteria.SimilarityThreshold>() != null
                                ? r.GetCriterion<RequestCriteria.SimilarityThreshold>().Value
                                : 0,
                    },
                }).ToArray()
            };
            return result;
        }

        /// <summary>
        /// Parses parallel comma-separated lists of criterion names and values, pairing them by
        /// position: "Category,Similarity" with "&lt;guid&gt;,50" gives one Category filter and one
        /// Similarity filter.
        /// </summary>
        public static FacePlugin.Contract.Filter<FaceFilterCriteria>[] GetFaceFilterCriteria(string filterCriteria, string filterValue)
        {
            try
            {
                var filterCriteriaw = new List<string>(filterCriteria.Split(','));
                var filterValues = new List<string>(filterValue.Split(','));
                // Lists of different lengths, such as two names and three values, are logged and
                // return null.
                if (filterCriteriaw.Count != filterValues.Count)
                {
                    Log.Error("Invalid filter criteria list. " +
                        "Filter criteria names : {0}. Filter criteria values : {1}.",
                        filterCriteria, filterValue);
                    return null;
                }
                var result = new List<FacePlugin.Contract.Filter<FaceFilterCriteria>>();
                for (var i = 0; i < filterCriteriaw.Count; i++)
                {
                    FaceFilterCriteria filterCriterion;
                    // A pair with an empty name or value is skipped, so "Category," with "x,"
                    // yields a single filter.
                    if (!string.IsNullOrEmpty(filterCriteriaw[i]) && !string.IsNullOrEmpty(filterValues[i]))
                    {
                        // Enum.Parse is case-sensitive here; an unknown name throws and is handled
                        // by the catch below.
                        filterCriterion = (FaceFilterCriteria)Enum.Parse(typeof(FaceFilterCriteria), filterCriteriaw[i]);
                        result.Add(new FacePlugin.Contract.Filter<FaceFilterCriteria>
                        {
                            Criterion = filterCriterion,
                            Value = filterValues[i],
                        });
                    }
                }
                // When no pair is usable the result is null, not an empty array.
                return result.Count == 0 ? null : result.ToArray();
                
            }
            catch (System.Exception error)
            {
                // Any exception, including a null argument failing at Split or an unknown
                // criterion name, is logged with both raw strings and becomes a null result.
                Log.Error(error, "Parse filter criteria error. Filter criteria name : {0}. Filter criteria value : {1}.",
                    filterCriteria, filterValue);
                return null;
            }
        }
        
    }
}
