/*
 * Serves the face plugin's JSON and image HTTP endpoints over ASP.NET MVC. Every action except
 * Ping delegates to the injected IFacePluginApi, and most wrap the answer in an ApiResult envelope
 * that holds a success flag and, on failure, the exception message. Photos enter through a file
 * upload, a fetched URL, a crop of a stored photo, a posted frame or a grabbed video frame. Each
 * of these paths ends in the backend's UploadPhoto, UploadFrame or GrabAndUploadFrame and returns
 * UploadInfo. The search actions after StartProtocolSearch take a searchId Guid. Camera lists and
 * the frame-grab host check share one IP substitution, which the constructor reads from
 * configuration.
 */
using System;
using System.Data.Linq.SqlClient;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DRAREREX.Reporting.FacePlugin.Contract;
using DRAREREX.Reporting.FacePlugin.Models.Api;
using DRAREREX.Reporting.FacePlugin.Models.Helpers;
using DRAREREX.Reporting.FacePlugin.Models.Reports;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Utility;
using DRAREREX.Logging;
using SortOrder = DRAREREX.Reporting.FacePlugin.Models.Api.SortOrder;
using System.Configuration;

namespace DRAREREX.Reporting.FacePlugin.Controllers
{
    /// <summary>
    /// Exceptions that leave an action are handled by MVC's HandleError filter. This applies to
    /// GetPhoto, GetFacePhoto and the criteria getters, which have no catch of their own.
    /// </summary>
    [HandleError]
    public class ApiController : Controller, IFacePluginMvcApi
    {
        /// <summary>
        /// Backend that every action except Ping delegates to, directly or through
        /// ExportFacesHelper; it is set once in the constructor.
        /// </summary>
        private readonly IFacePluginApi _impl;
        /// <summary>
        /// Substitution pair that GetCameras and GrabAndUploadFrame pass to
        /// CamerasList.withReplace. Both stay empty strings when their AppSettings keys are absent.
        /// </summary>
        private string _faceReplaceCameraIpFrom = "";
        private string _faceReplaceCameraIpTo = "";

        public ApiController(IFacePluginApi impl)
        {
            _impl = impl;
            // Each setting is read once per controller instance. A missing key keeps the
            // empty-string default, so withReplace never receives null from these fields.
            if (ConfigurationManager.AppSettings["FaceReplaceCameraIpFrom"] != null)
                _faceReplaceCameraIpFrom = ConfigurationManager.AppSettings["FaceReplaceCameraIpFrom"];

            if (ConfigurationManager.AppSettings["FaceReplaceCameraIpTo"] != null)
                _faceReplaceCameraIpTo = ConfigurationManager.AppSettings["FaceReplaceCameraIpTo"];
        }

        /// <summary>
        /// Liveness probe that needs no backend. The now value is local server time in the sortable
        /// "s" pattern, yyyy-MM-ddTHH:mm:ss, with no offset.
        /// </summary>
        [HttpGet]
        public JsonResult Ping()
        {
            return Json(new {success = true, message = "ok", now = DateTime.Now.ToString("s")}, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Passes the posted file stream to the backend unchanged. A request with no file part
        /// binds file to null, so file.InputStream throws and the catch returns Success = false
        /// with that exception's message.
        /// </summary>
        [HttpPost]
        public ActionResult UploadPhoto(HttpPostedFileBase file)
        {
            try
            {
                var result = new ApiResult<UploadInfo>
                    {
                        Success = true,
                        Data =_impl.UploadPhoto(file.InputStream)
                    };
                // The upload actions answer through FileUploadJsonResult rather than Json().
                // DenyGet matches the HttpPost attribute.
                return new FileUploadJsonResult { Data = result, JsonRequestBehavior = JsonRequestBehavior.DenyGet };
            }
            catch (Exception ex)
            {
                Log.Error(ex, "upload error");
                var result = new ApiResult<UploadInfo>
                {
                    Success = false,
                    Message = ex.Message
                };
                return new FileUploadJsonResult { Data = result, JsonRequestBehavior = JsonRequestBehavior.DenyGet };
            }
        }

        /// <summary>
        /// Fetches an image from a client-supplied URL and re-encodes it as JPEG before storing it,
        /// so the backend gets JPEG whatever format the remote server sends.
        /// </summary>
        [HttpPost]
        public ActionResult UploadPhotoUrl(string url)
        {
            try
            {
                Uri uri;
                // Only absolute http or https URLs pass, and only when isPublicHost accepts every
                // address the host resolves to. Any other input throws ArgumentException, which
                // the catch turns into the fixed failure text.
                if (!Uri.TryCreate(url, UriKind.Absolute, out uri)
                    || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
                    || !isPublicHost(uri.DnsSafeHost))
                    throw new ArgumentException("url");

                var request = System.Net.WebRequest.Create(uri) as System.Net.HttpWebRequest;
                // Redirects are not followed, so the request never moves on to a host that
                // isPublicHost has not checked. The request times out after 10000 ms.
                request.AllowAutoRedirect = false;
                request.AllowWriteStreamBuffering = true;
                request.Timeout = 10000;

                using (var response = request.GetResponse())
                {
                    var stream = response.GetResponseStream();
                    // The whole body is decoded as an image; a body that is not an image throws
                    // here and ends in the catch.
                    var bitmap = Image.FromStream(stream);
                    
                    var result = new ApiResult<UploadInfo>
                    {
                        Success = true,
                        Data = _impl.UploadPhoto(bitmap.ToStream(System.Drawing.Imaging.ImageFormat.Jpeg))
                    };

                    response.Close();

	                return new FileUploadJsonResult { Data = result, JsonRequestBehavior = JsonRequestBehavior.DenyGet };
                }

            }
            catch (Exception ex)
            {
                // The URL is logged, but the client sees only the fixed resource text, never the
                // exception message, unlike the other upload actions.
                Log.Error(ex, "upload error: {0}", url);
                var result = new ApiResult<UploadInfo>
                {
                    Success = false,
                    Message = Resources.UploadPhotoUrlFailureDescription
                };
                return new FileUploadJsonResult { Data = result, JsonRequestBehavior = JsonRequestBehavior.DenyGet };
            }
        }

        /// <summary>
        /// Accepts a host only when it resolves to at least one address and none of its addresses
        /// falls in a rejected range. A single rejected address among several rejects the whole
        /// host. A failed lookup throws out of Dns.GetHostAddresses into the caller's catch.
        /// </summary>
        private static bool isPublicHost(string host)
        {
            var addresses = System.Net.Dns.GetHostAddresses(host);
            if (addresses.Length == 0)
                return false;
            foreach (var address in addresses)
            {
                var b = address.GetAddressBytes();
                if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
                {
                    // An IPv4-mapped IPv6 address (::ffff:a.b.c.d) has ten zero bytes, then 0xFF
                    // 0xFF, then the IPv4 bytes. Such an address is cut down to its last four
                    // bytes so the IPv4 range test below applies to it.
                    bool mapped = b[10] == 0xFF && b[11] == 0xFF;
                    for (int i = 0; i < 10 && mapped; i++)
                        mapped = b[i] == 0;
                    // Other IPv6 addresses are rejected when they are loopback (::1), link-local,
                    // site-local, unspecified (::) or in fc00::/7. The mask test (b[0] & 0xFE) ==
                    // 0xFC accepts 0xFC and 0xFD as first bytes but not 0xFE. Any other IPv6
                    // address keeps 16 bytes and so skips the IPv4 test.
                    if (mapped)
                        b = new[] { b[12], b[13], b[14], b[15] };
                    else if (System.Net.IPAddress.IsLoopback(address) || address.IsIPv6LinkLocal || address.IsIPv6SiteLocal
                             || address.Equals(System.Net.IPAddress.IPv6Any) || (b[0] & 0xFE) == 0xFC)
                        return false;
                }
                if (b.Length == 4 && (b[0] == 0 || b[0] == 10 || b[0] == 127 || (b[0] == 169 && b[1] == 254)
                                      || (b[0] == 172 && b[1] >= 16 && b[1] <= 31) || (b[0] == 192 && b[1] == 168)))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Maps a selection made on a scaled on-screen preview back to source pixels and returns it
        /// as a JPEG stream. Horizontal values use the width ratio and vertical values the height
        /// ratio. For a 1600x1200 image shown at 800x600 both ratios are 2, so x=100 becomes 200
        /// and w=300 becomes 600. The int casts truncate toward zero.
        /// </summary>
        private System.IO.Stream cropPhoto(System.IO.Stream imgstream, int x, int y, int w, int h, int screenWidth, int screenHeight)
        {
            var img = Image.FromStream(imgstream);
            double pictureScaledSizePercent = img.Width / (double)screenWidth;
            double pictureScaledSizePercentHeight = img.Height / (double)screenHeight;

            int xresult = (int)(x * pictureScaledSizePercent);
            int yresult = (int)(y * pictureScaledSizePercentHeight);
            int wresult = (int)(w * pictureScaledSizePercent);
            int hresult = (int)(h * pictureScaledSizePercentHeight);

            // The bitmap is exactly the size of the scaled selection, and the source and
            // destination rectangles match, so pixels are copied one to one with no resizing.
            var bitmap = new System.Drawing.Bitmap(wresult, hresult);
            using (var gph = Graphics.FromImage(bitmap))
            {
                gph.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                gph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                gph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                gph.DrawImage(img, new Rectangle(0, 0, wresult, hresult), new Rectangle(xresult, yresult, wresult, hresult), GraphicsUnit.Pixel);
            }

            var ms = new System.IO.MemoryStream();
            bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
            // Rewinding lets the reader start at the first byte; without it, reading would begin
            // at the end of the written data and find nothing.
            ms.Position = 0;
            return ms;
        }

        /// <summary>
        /// Scales the image by the larger of its two ratios to the w x h box, so it fits inside
        /// without changing aspect. With cut it returns the image at that size; without cut it
        /// centres the image on a full w x h canvas. Example: 800x600 into 200x200 gives ratios 4
        /// and 3, scale 4 and a result of 200x150. With cut the bitmap is 200x150; without cut it
        /// is 200x200 with padding_y = 25. An image smaller than the box gets a scale below 1 and
        /// is enlarged.
        /// </summary>
        private System.IO.Stream fitPhotoToRect(System.IO.Stream imgstream, int w, int h, bool cut, out String format)
        {
            var img = Image.FromStream(imgstream);
            double heightScale = img.Height / (double)h;
            double widthScale = img.Width / (double)w;
            double resultScale = Math.Max(widthScale, heightScale);

            var resultSize = new Size((int) (img.Width / resultScale), (int) (img.Height / resultScale));
            int padding_x = 0;
            int padding_y = 0;
            var bitmapSize = resultSize;
            if (!cut)
            {
                // Integer division drops an odd pixel, so the image sits one pixel nearer the
                // top-left. The margins keep the new bitmap's initial transparent pixels, which
                // the PNG encoding below preserves.
                padding_x = (w - resultSize.Width)/2;
                padding_y = (h - resultSize.Height)/2;
                bitmapSize = new Size(w, h);
            }
            var bitmap = new System.Drawing.Bitmap(bitmapSize.Width, bitmapSize.Height);

            using (var gph = Graphics.FromImage(bitmap))
            {
                gph.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                gph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                gph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                gph.DrawImage(img, new Rectangle(new Point(padding_x, padding_y), resultSize),
                                    new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
            }

            var ms = new System.IO.MemoryStream();
            bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            ms.Position = 0;
            // The out value tells GetPhoto to serve image/png instead of its image/jpeg default.
            format = "image/png";
            return ms;
        }

        /// <summary>
        /// Reads a stored photo, crops it through cropPhoto with screen-relative coordinates, and
        /// stores the crop as a new upload through UploadPhoto. Unlike the other upload actions, a
        /// failure here is returned without being logged.
        /// </summary>
        [HttpPost]
        public ActionResult UploadPhotoCrop(Guid photoId, int x, int y, int w, int h, int screenWidth, int screenHeight)
        {
            try
            {
                var result = new ApiResult<UploadInfo>
                {
                    Success = true,
                    Data = _impl.UploadPhoto(cropPhoto(_impl.GetPhoto(photoId), x, y, w, h, screenWidth, screenHeight))
                };
                return new FileUploadJsonResult { Data = result, JsonRequestBehavior = JsonRequestBehavior.DenyGet };
            }
            catch (Exception ex)
            {
                var result = new ApiResult<UploadInfo>
                {
                    Success = false,
                    Message = ex.Message
                };

                return new FileUploadJsonResult { Data = result, JsonRequestBehavior = JsonRequestBehavior.DenyGet };
            }
        }

        /// <summary>
        /// Passes the posted string to the backend as is. The reply goes through plain Json(),
        /// whose default refuses GET, matching HttpPost.
        /// </summary>
        [HttpPost]
        public ActionResult UploadFrame(string data)
        {
            try
            {
                var result = new ApiResult<UploadInfo>
                                 {
                                     Success = true,
                                     Data = _impl.UploadFrame(data)
                                 };
                return Json(result);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "UploadFrame()");
                return Json(new ApiResult<UploadInfo>
                                {
                                    Success = false,
                                    Message = ex.Message
                                });
            }
        }

        /// <summary>
        /// This action allows GET, so both replies use AllowGet. The host/camera pair is checked
        /// against GetCamerasCache after the same IP substitution that GetCameras applies. Example:
        /// the connection string "h:3:x" splits into ["h","3","x"] and matches host "h", camera
        /// "3". A connection string with no colon yields one part and never matches.
        /// </summary>
        [HttpGet]
        public ActionResult GrabAndUploadFrame(string host, string camera, DateTime timestamp)
        {
            try
            {
                // The stored login goes only to the video server of a listed camera, named "host:camera" in its connection string.
                if (!CamerasList.withReplace(_impl.GetCamerasCache(), _faceReplaceCameraIpFrom, _faceReplaceCameraIpTo).Cameras
                        .Select(c => c.ConnectionString.Split(':')).Any(s => s.Length >= 2 && s[0] == host && s[1] == camera))
                    throw new ArgumentException("host");

                // The credentials are read from AppSettings on every call; a missing key is sent
                // as an empty string rather than null.
                var result = new ApiResult<UploadInfo>
                {
                    Success = true,
                    Data = _impl.GrabAndUploadFrame(host, ConfigurationManager.AppSettings["IntellectLogin"] ?? string.Empty, ConfigurationManager.AppSettings["IntellectPassword"] ?? string.Empty, camera, timestamp)
                };
                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GrabAndUploadFrame()");
                return Json(new ApiResult<UploadInfo>
                {
                    Success = false,
                    Message = ex.Message
                }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Without both w and h, the stored photo is streamed unchanged as image/jpeg. With both,
        /// it is fitted through fitPhotoToRect and served as PNG. cut defaults to true, which gives
        /// a bitmap of the scaled size with no padding. There is no catch, so a failed lookup
        /// escapes the action.
        /// </summary>
        [HttpGet]
        public ActionResult GetPhoto(Guid photoId, int? w, int? h, bool? cut)
        {
            var stream = _impl.GetPhoto(photoId);
            string format = "image/jpeg";
            if(w.HasValue && h.HasValue)
                stream = fitPhotoToRect(stream, w.Value, h.Value, cut ?? true, out format);
            return new FileStreamResult(stream, format);
        }

        /// <summary>
        /// Applies the configured IP substitution before sending, so clients see the replaced
        /// addresses, the same form GrabAndUploadFrame checks against.
        /// </summary>
        [HttpGet]
        public JsonResult GetCameras()
        {
            try
            {

                CamerasList list = _impl.GetCameras();

                list = CamerasList.withReplace(list, _faceReplaceCameraIpFrom, _faceReplaceCameraIpTo);

                var result = new ApiResult<CamerasList>
                                 {
                                     Success = true,
                                     Data = list
                                 };
                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetCameras()");
                return Json(new ApiResult<CamerasList>
                                {
                                    Success = false,
                                    Message = ex.Message
                                }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Same envelope pattern as GetCameras. A failure keeps the exception message and still
        /// uses AllowGet, so a GET caller can read it.
        /// </summary>
        [HttpGet]
        public JsonResult GetFaceServers()
        {
            try
            {
                var result = new ApiResult<FaceServersList>
                                 {
                                     Success = true,
                                     Data = _impl.GetFaceServers()
                                 };
                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetFaceServers()");
                return Json(new ApiResult<FaceServersList>
                                {
                                    Success = false,
                                    Message = ex.Message
                                }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// GetSortCriteria and GetFilterCriteria have no catch, so a backend failure escapes the
        /// action instead of becoming Success = false.
        /// </summary>
        [HttpGet]
        public JsonResult GetSortCriteria()
        {
            var result = new ApiResult<SortCriteriaList>
                             {
                                 Success = true,
                                 Data = _impl.GetFaceSortCriteria()
                             };
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public JsonResult GetFilterCriteria()
        {
            var result = new ApiResult<FilterCriteriaList>
                             {
                                 Success = true,
                                 Data = _impl.GetFilterCriteria()
                             };
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Starts a search and returns its RequestInfo, passing on the current user name, or an
        /// empty string when User is null. On failure, Data carries a marker the client can test:
        /// the unavailable endpoint name, the literal "FaceNotFoundException", or an empty string.
        /// </summary>
        [HttpPost]
        public JsonResult StartProtocolSearch(ProtocolRequest config)
        {
            try
            {
                // note: coverting to UTC:
                config.From = config.From.ToUniversalTime();
                // ToUniversalTime treats a DateTime of Unspecified kind as server-local time, so a
                // bound value without an offset is shifted by the server's own offset.
                config.To = config.To.ToUniversalTime();
                var result = new ApiResult<RequestInfo>
                                 {
                                     Success = true,
                                     Data = _impl.StartProtocolSearch(config, User != null ? User.Identity.Name : String.Empty)
                                 };
                
                return Json(result);
            }
            catch (Contract.Exceptions.WCFServiceNotAvailableException wcfEx)
            {
                Log.Error(wcfEx, string.Format("WCF Service '{0}' not available.", wcfEx.EndPointName));
                return Json(new ApiResult<string>
                {
                    Success = false,
                    Message = wcfEx.Message,
                    Data = wcfEx.EndPointName
                });
            }
            catch (Contract.Exceptions.FaceNotFoundException faceNotFoundException)
            {
                Log.Error(faceNotFoundException, "A face not found on photo.");

                return Json(new ApiResult<string>
                {
                    Success = false,
                    Message = faceNotFoundException.Message,
                    Data = "FaceNotFoundException"
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "StartProtocolSearch()");
                return Json(new ApiResult<string>
                            {
                                Success = false,
                                Message = ex.Message,
                                Data = ""
                            });
            }
        }

        /// <summary>
        /// Cancelling returns nothing, so the non-generic ApiResult carries only the flag and, on
        /// failure, the message.
        /// </summary>
        [HttpPost]
        public JsonResult CancelProtocolSearch(Guid searchId)
        {
            try
            {
                _impl.CancelProtocolSearch(searchId);
                return Json(new ApiResult
                                {
                                    Success = true
                                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "CancelProtocolSearch()");
                return Json(new ApiResult
                                {
                                    Success = false,
                                    Message = ex.Message
                                });
            }
        }

        /// <summary>
        /// Reads the state of a search by its id. Both replies use AllowGet because the action is
        /// bound to GET.
        /// </summary>
        [HttpGet]
        public JsonResult GetProtocolSearchRequest(Guid searchId)
        {
            try
            {
                var result = new ApiResult<RequestInfo>
                                 {
                                     Success = true,
                                     Data = _impl.GetProtocolSearchRequest(searchId)
                                 };
                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetProtocolSearchRequest()");
                return Json(new ApiResult<RequestInfo>
                                {
                                    Success = false,
                                    Message = ex.Message
                                }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Forwards paging, the separate date sort, the criteria sort and the filter unchanged.
        /// Only clearCache gets a default: null becomes false.
        /// </summary>
        [HttpGet]
        public JsonResult GetProtocolSearchResult(Guid searchId, int pageIndex, int pageSize, SortOrder dateSortOrder, SortOrder sortOrder,
                                                  string sortCriteria, string filterCriteria, string filterValue,
                                                  bool? clearCache)
        {
            try
            {
                var result = new ApiResult<FacePage>
                                 {
                                     Success = true,
                                     Data = _impl.GetProtocolSearchResult(searchId, pageIndex, pageSize, dateSortOrder,
                                                                          sortOrder, sortCriteria, filterCriteria,
                                                                          filterValue, clearCache ?? false)
                                 };
                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetProtocolSearchResult()");
                return Json(new ApiResult<FacePage>
                             {
                                 Success = false,
                                 Message = ex.Message
                             }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// The stream is always labelled image/jpeg, whatever it holds. There is no catch, so a
        /// failure escapes the action.
        /// </summary>
        [HttpGet]
        public ActionResult GetFacePhoto(Guid faceId)
        {
            var stream = _impl.GetFacePhoto(faceId);
            return new FileStreamResult(stream, "image/jpeg");
        }

        /// <summary>
        /// The request-list criteria getters, like GetSortCriteria, have no catch and always report
        /// Success = true when they return.
        /// </summary>
        [HttpGet]
        public JsonResult GetRequestSortCriterias()
        {
            var result = new ApiResult<RequestSortCriteriaList>
            {
                Success = true,
                Data = _impl.GetRequestSortCriterias()
            };
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public JsonResult GetRequestFilterCriterias()
        {
            var result = new ApiResult<RequestFilterCriteriaList>
            {
                Success = true,
                Data = _impl.GetRequestFilterCriterias()
            };
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// The action is POST-bound, so the default DenyGet of Json() fits. A missing options value
        /// becomes GetRequestOptions.Nothing. The failure log records every argument, and the
        /// failure reply is the non-generic ApiResult rather than ApiResult&lt;RequestPage&gt;.
        /// </summary>
        [HttpPost]
        public JsonResult GetRequests(int pageIndex, int pageSize, SortOrder sortOrder, string sortCriteria, string searchText, DateTime? from, DateTime? to, GetRequestOptions? options)
        {
            try
            {
                var result = new ApiResult<RequestPage>
                                 {
                                     Success = true,
                                     Data = _impl.GetRequests(pageIndex, pageSize, sortOrder, sortCriteria,
                                     searchText, from, to, options ?? GetRequestOptions.Nothing)
                                 };
                return Json(result);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetRequests({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7})", pageIndex, pageSize, sortOrder, sortCriteria, searchText, from, to, options);
                return Json(new ApiResult
                {
                    Success = false,
                    Message = ex.Message
                });
            }
        }

        /// <summary>
        /// Allowed over GET. Success returns an anonymous object holding only success = true;
        /// failure returns an ApiResult with the message. RemoveCategory below follows the same
        /// pattern.
        /// </summary>
        [HttpGet]
        public JsonResult SetCategory(string server, Guid faceId, Guid categoryId)
        {
            try
            {
                _impl.SetCategory(server, faceId, categoryId);
                return Json(new { success = true}, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                Log.Error(e, "SetCategory({0}, {1}, {2})", server, faceId, categoryId);
                return Json(new ApiResult
                {
                    Success = false,
                    Message = e.Message
                }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        public JsonResult RemoveCategory(string server, Guid faceId, Guid categoryId)
        {
            try
            {
                _impl.RemoveCategory(server, faceId, categoryId);
                return Json(new { success = true}, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                Log.Error(e, "RemoveCategory({0}, {1}, {2})", server, faceId, categoryId);
                return Json(new ApiResult
                {
                    Success = false,
                    Message = e.Message
                }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Tags are trimmed, blank ones are dropped, and the rest are encoded: [" a&lt;b ", "  "]
        /// becomes ["a&amp;lt;b"]. A null tags array throws in Where and ends as Success = false.
        /// The encoded values, not the raw input, are both stored and echoed back in data.
        /// </summary>
        [HttpPost]
        public JsonResult SetBookmark(Guid requestId, string[] tags, string comment)
        {
            try
            {
                // Сделаем HTML-encoding по тегам и коментарию
                tags = tags.Where(tag => tag.Trim().Length > 0).Select(tag => Server.HtmlEncode(tag.Trim())).ToArray();
                comment = Server.HtmlEncode(comment);

                _impl.SetBookmark(requestId, tags, comment);

                return Json(new {success = true, data = new {requestId, tags, comment}}, JsonRequestBehavior.DenyGet);
            }
            catch (Exception e)
            {
                Log.Error(e, "SetBookmark()");
                return Json(new ApiResult
                {
                    Success = false,
                    Message = e.Message
                }, JsonRequestBehavior.DenyGet);
            }
        }

        /// <summary>
        /// On success, the requestId is echoed inside data alongside the success flag.
        /// </summary>
        [HttpPost]
        public JsonResult DeleteBookmark(Guid requestId)
        {
            try
            {
                _impl.DeleteBookmark(requestId);
                return Json(new { success = true, data = new { requestId } }, JsonRequestBehavior.DenyGet);
            }
            catch (Exception e)
            {
                Log.Error(e, "DeleteBookmark()");
                return Json(new ApiResult
                {
                    Success = false,
                    Message = e.Message
                }, JsonRequestBehavior.DenyGet);
            }
        }

        /// <summary>
        /// A DeleteInProgressRequestException is answered with its LocalizedMessage. Any other
        /// exception is answered with its plain Message.
        /// </summary>
        [HttpPost]
        public JsonResult DeleteRequests(Guid[] requestIds)
        {
            try
            {
                _impl.DeleteRequests(requestIds);
                return Json(new { success = true, }, JsonRequestBehavior.DenyGet);
            }
            catch (Contract.DeleteInProgressRequestException deleteEx)
            {
                Log.Error(deleteEx, "DeleteRequests()");
                return Json(new ApiResult
                {
                    Success = false,
                    Message = deleteEx.LocalizedMessage
                }, JsonRequestBehavior.DenyGet);
            }
            catch(Exception e)
            {
                Log.Error(e, "DeleteRequests()");
                return Json(new ApiResult
                { 
                    Success = false,
                    Message = e.Message
                }, JsonRequestBehavior.DenyGet);
            }
        }

        /// <summary>
        /// Builds the report through ExportFacesHelper and writes the PDF straight into the
        /// response instead of returning it as a result. The content is cleared, the attachment
        /// header and content type are set, the report is generated into OutputStream, and the
        /// response is ended, so the EmptyResult adds nothing. One Clock.Now value names the file,
        /// as FaceIntellectReport_yyyy-MM-dd_HH-mm-ss.pdf, and is also passed to Generate.
        /// </summary>
        [HttpPost]
        public ActionResult ExportFaces(Guid searchId, int pageIndex, int pageSize, ExportType exportType, int? pageFrom, int? pageTo, SortOrder dateSortOrder, SortOrder sortOrder, string sortCriteria, string filterCriteria, string filterValue, string host, string camera, DateTime? timestamp, string snapshot)
        {
            try
            {
                var exportHelper = new ExportFacesHelper(_impl);
                var report =
                    exportHelper.GetFaceExportReport(searchId, pageIndex, pageSize, exportType, pageFrom, pageTo,
                                                     dateSortOrder, sortOrder, sortCriteria, filterCriteria,
                                                     filterValue, host, camera, timestamp, snapshot);
                var now = Clock.Now;
                string filename = String.Format("FaceIntellectReport_{0}.pdf", now.ToString("yyyy-MM-dd_HH-mm-ss"));

                Response.ClearContent();
                Response.AddHeader("Content-Disposition", "attachment; filename=\"" + filename + "\";");
                Response.ContentType = "application/x-pdf";
                report.Generate(Response.OutputStream, ReportFormat.Pdf, now);
                Response.End();
                return new EmptyResult();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "ExportFaces error");
                // A failure returns the exception message as plain text, not as a JSON envelope.
                return new ContentResult {Content = ex.Message, ContentType = "text/plain"};
            }
        }
    }
}
