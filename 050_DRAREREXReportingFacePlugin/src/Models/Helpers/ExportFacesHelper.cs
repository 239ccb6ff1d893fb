/*
 * Builds a FaceExportReport for one face search. It fetches the result faces for the chosen export
 * range, decodes the search photo and a base64 video frame into bitmaps, and turns the sort,
 * filter and camera settings into localized display text. Face pages come through
 * syncSearchResult, which polls the API once a second until a page is ready.
 * getExportProtocolSearchResult picks the page range from the ExportType, and
 * getExportPagesProtocolSearchResult walks that range page by page. Every lookup goes through the
 * IFacePluginApi passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using DRAREREX.Reporting.FacePlugin.Contract;
using DRAREREX.Reporting.FacePlugin.Mapping;
using DRAREREX.Reporting.FacePlugin.Models.Api;
using DRAREREX.Reporting.FacePlugin.Models.Reports;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Logging;

namespace DRAREREX.Reporting.FacePlugin.Models.Helpers
{
    class ExportFacesHelper
    {
        /// <summary>
        /// Source of every search, photo, camera and criteria lookup in this class; set once by the
        /// constructor.
        /// </summary>
        private IFacePluginApi _impl;

        public ExportFacesHelper(IFacePluginApi impl)
        {
            _impl = impl;
        }
        
        public FaceExportReport GetFaceExportReport(Guid searchId, int pageIndex, int pageSize, ExportType exportType, int? pageFrom, int? pageTo,
            SortOrder dateSortOrder, SortOrder sortOrder, string sortCriteria, string filterCriteria, string filterValue,
            string host, string camera, DateTime? timestamp, string snapshot)
        {
            string exportDescription;
            // pageFrom and pageTo arrive 1-based and become 0-based here, so 2 and 4 become 1 and
            // 3. When they are absent the range is pages 0 through 10000, and only
            // ExportType.Pages uses it.
            var entities = getExportProtocolSearchResult(searchId, pageIndex, pageSize, exportType,
                  pageFrom.HasValue ? pageFrom.Value - 1 : 0, pageTo.HasValue ? pageTo.Value - 1 : 10000,
                  dateSortOrder, sortOrder, sortCriteria, filterCriteria, filterValue,
                  out exportDescription);

            var cameras = _impl.GetCamerasCache();
            
            // Holds the message of the last failed image load, so a video frame failure replaces a
            // search photo failure.
            string errorMessage = String.Empty;
            //here we will store our image if one is loaded
            Image image = null;
            // load image

            var request = _impl.GetProtocolSearchRequest(searchId);
            // A failed photo load leaves image null and records the message, and the report is
            // still built.
            try
            {
                using (var loadedStream = _impl.GetPhoto(request.Request.PhotoId))
                {
                    using (var loadedImage = Image.FromStream(loadedStream))
                    {
                        // The copy into a new Bitmap keeps the image usable after the stream and
                        // the decoded image are disposed, because Image.FromStream needs its
                        // stream to stay open.
                        image = new Bitmap(loadedImage);
                    }
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                Log.Error(ex, "ExportFaces can't get search photo");
            }

            Image videoImage = null;
            try
            {
                // snapshot is a base64 image; bad base64 or bad image data is caught below in the
                // same way as the photo.
                using (var videostream = new MemoryStream(Convert.FromBase64String(snapshot)))
                {
                    using (var loadedVideoImage = Image.FromStream(videostream))
                    {
                        videoImage = new Bitmap(loadedVideoImage);
                    }
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                Log.Error(ex, "ExportFaces can't get videoframe");
            }
            
            // Single throws unless exactly one sort criterion has this name, so an unknown
            // sortCriteria fails the whole report.
            var sortCriteriaLocalized =
                _impl.GetFaceSortCriteria().SortCriteria.Where(c => c.Name == sortCriteria)
                    .Select(c => c.LocalizedName).Single();

            var filters = Mapper.GetFaceFilterCriteria(filterCriteria, filterValue);
            // Pairs each parsed filter with every API criterion. It keeps the localized names
            // where the criterion name equals the filter value and the criterion type equals the
            // filter's enum name. Similarity is left out here and shown on its own.
            string filter = string.Join(",", (filters
                .SelectMany(f => _impl.GetFilterCriteria().Criteria, (f, fc) => new {f, fc})
                .Where(b => b.f.Criterion != FaceFilterCriteria.Similarity && b.fc.Name == b.f.Value && b.fc.Type == b.f.Criterion.ToString())
                .Select(b => b.fc.LocalizedName)).ToArray());

            // SingleOrDefault gives null when no similarity filter is set, and FilterSimilarity
            // then reads just "%". More than one similarity filter throws.
            string filterSimilarity =
                (filters.Where(c => c.Criterion == FaceFilterCriteria.Similarity).Select(c => c.Value).SingleOrDefault());

            // Matches the camera whose connection string has camera as its second colon-separated
            // part, so "a:5" matches camera "5". No match gives null, and more than one match
            // throws.
            var cameraText = cameras.Cameras.Where(c =>
            {
                var splits = c.ConnectionString.Split(':');
                return splits.Count() >= 2 && splits[1] == camera.ToString();
            }).Select(c => c.Name).SingleOrDefault();

            
            // Interval and item times are shown in local time. The similarity threshold is a
            // fraction shown as a percent, so 0.75 becomes "75%". Camera ids are compared as
            // parsed Guids, which makes case and format differences irrelevant. Warning categories
            // become the localized warning text and all other categories become empty strings,
            // joined with commas. Photo is decoded from the face photo stream when the API returns
            // one; otherwise it is null.
            return new FaceExportReport
            {
                Params = new FaceExportReport.Parameters()
                {
                    Interval = String.Format("{0} - {1}", request.Request.From.ToLocalTime(), request.Request.To.ToLocalTime()),
                    Similarity = String.Format("{0}%", request.Request.SimilarityThreshold * 100),
                    Cameras = string.Join(", ", request.Request.Cameras.Select(i => cameras.Cameras.Where(c => new Guid(c.Id) == new Guid(i)).Select(c => c.Name).SingleOrDefault()).ToArray()),
                    Servers = string.Join(", ", request.Request.Servers),
                    ErrorMessage = errorMessage,
                    Screenshot = image,
                    SearchId = searchId,
                    ExportDescription = exportDescription,
                    PageSize = pageSize,
                    DateSortOrder = getLocalizedSortOrder(dateSortOrder),
                    SortOrder = getLocalizedSortOrder(sortOrder),
                    SortCriteria = sortCriteriaLocalized,
                    FilterCriteria = filter,
                    FilterSimilarity = String.Format("{0}%", filterSimilarity),
                    Host = host,
                    Camera = cameraText,
                    Timestamp = timestamp ?? DateTime.MinValue,
                    VideoScreenshot = videoImage
                },
                Items = entities.Select(ff => new FaceExportReport.Item
                {
                    Index = ff.Index,
                    Uid = ff.Uid,
                    Time = ff.Time.ToLocalTime(),
                    Camera = cameras.Cameras.Where(c => new Guid(c.Id) == new Guid(ff.Camera)).Select(c => c.Name).SingleOrDefault(),
                    Server = ff.Server,
                    Categories = String.Join(",", ff.CategoryIds == null ? new string[] { } : ff.CategoryIds.Select(cc => 
                        cc == FaceFilterCriteriaCategory.Warning
                            ? Resources.WarningCategory
                            : String.Empty).ToArray()),
                    Similarity = ff.Similarity,
                    Photo = _impl.GetFacePhoto(ff.PhotoId) != null ?  Image.FromStream(_impl.GetFacePhoto(ff.PhotoId)) : null
                }).ToArray()
            };
        }

        /// <summary>
        /// Polls one page once a second. It returns only when the page is complete and holds faces,
        /// or when caching is complete and the page is empty; in every other case it sleeps and
        /// asks again.
        /// </summary>
        private FacePage syncSearchResult(Guid searchId, int pageIndex, int pageSize,
               SortOrder dateSortOrder, SortOrder sortOrder, string sortCriteria,
               string filterCriteria, string filterValue)
        {
            while (true)
            {
                FacePage result = _impl.GetProtocolSearchResult(searchId, pageIndex, pageSize,
                    dateSortOrder, sortOrder, sortCriteria,
                    filterCriteria, filterValue,
                    false);


                if (result.IsPageComplete && result.Faces.Length > 0)
                    return result;

                // A complete page that is still empty is returned only once caching has finished.
                if (result.IsCachingComplete && result.Faces.Length == 0)
                    return result;

                System.Threading.Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Chooses which faces to export and sets the description shown in the report. Current
        /// fetches the page at pageIndex and labels it 1-based, so index 2 shows "(3)". All fetches
        /// page 0 with the page size taken from the app setting. Pages collects the 0-based range
        /// from pageFrom to pageTo.
        /// </summary>
        private Face[] getExportProtocolSearchResult(Guid searchId, int pageIndex, int pageSize,
            ExportType exportType, int pageFrom, int pageTo,
            SortOrder dateSortOrder, SortOrder sortOrder, string sortCriteria,
            string filterCriteria, string filterValue, out string exportDescription)
        {
            switch (exportType)
            {
                case ExportType.Current:
                    exportDescription = Resources.ExportTypeCurrentInfo + string.Format(" ({0})", pageIndex + 1);
                    return syncSearchResult(searchId, pageIndex, pageSize,
                        dateSortOrder, sortOrder, sortCriteria,
                        filterCriteria, filterValue).Faces;

                case ExportType.All:
                    exportDescription = Resources.ExportTypeAllInfo;
                    // Falls back to 10000 when the setting is absent; int.Parse throws if the
                    // setting is not a number.
                    var exportTypeAllLimitStr = ConfigurationManager.AppSettings["FaceExport_ExportTypeAll_Limit"] ?? "10000";
                    return syncSearchResult(searchId, 0, int.Parse(exportTypeAllLimitStr),
                        dateSortOrder, sortOrder, sortCriteria,
                        filterCriteria, filterValue).Faces;

                case ExportType.Pages:
                    exportDescription = String.Format(Resources.ExportTypePagesInfo, pageFrom + 1, pageTo + 1);
                    return getExportPagesProtocolSearchResult(searchId, pageSize, pageFrom, pageTo,
                        dateSortOrder, sortOrder, sortCriteria,
                        filterCriteria, filterValue);

                default:
                    // Any other ExportType value throws NotSupportedException.
                    throw new NotSupportedException("unknown ExportType");
            }
        }

        /// <summary>
        /// Collects pages pageFrom through pageTo inclusive, so 1 to 3 fetches three pages. Pages
        /// that are not complete are skipped. The loop stops early once caching has finished and a
        /// page comes back empty, which ends the default 0 to 10000 range as soon as the results
        /// run out.
        /// </summary>
        private Face[] getExportPagesProtocolSearchResult(Guid searchId, int pageSize, int pageFrom, int pageTo,
            SortOrder dateSortOrder, SortOrder sortOrder, string sortCriteria,
            string filterCriteria, string filterValue)
        {
            var resultFaces = new List<Face>();

            for (int i = pageFrom; i <= pageTo; i++)
            {
                // perform search
                FacePage result = syncSearchResult(searchId, i, pageSize,
                    dateSortOrder, sortOrder, sortCriteria,
                    filterCriteria, filterValue);

                // add faces to searchResult
                if (result.IsPageComplete)
                    resultFaces.AddRange(result.Faces);

                if (result.IsCachingComplete && result.Faces.Length == 0)
                    break;
            }

            return resultFaces.ToArray();
        }

        /// <summary>
        /// Finds the public static enum field whose value equals sortOrder and returns its
        /// getDisplayName text. Single throws if no field, or more than one field, carries that
        /// value.
        /// </summary>
        public string getLocalizedSortOrder(SortOrder sortOrder)
        {
            return typeof(SortOrder).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)
                .Where(f => (SortOrder) f.GetValue(null) == sortOrder)
                .Select(f => f.getDisplayName())
                .Single();
        }
    }
}
