using System.Web.Mvc;
using DRAREREX.Reporting.FacePlugin.Models;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Utility;

namespace DRAREREX.Reporting.FacePlugin.Controllers
{
    /// <summary>
    /// The plug-in's pages (its menu: ~/Face/Home/Index and ~/Face/Home/SearchByPhoto); the page talks to
    /// ApiController afterwards.
    /// </summary>
    [HandleError, AjaxAuthorize(AllowRoles = new[] { FaceRoles.FaceOperator })]
    public class HomeController : Controller
    {
        private readonly IFacePluginApi _impl;

        public HomeController(IFacePluginApi impl)
        {
            _impl = impl;
        }

        /// <summary>
        /// Pages shown at once in the result navigator (set at registration from Face_PageCountInNavigator).
        /// </summary>
        public int PageCountInNavigator { get; set; }

        [HttpGet]
        public ActionResult Index()
        {
            ViewData["NavigationLinks"] = new[] { new NavigationLink { DisplayName = Resources.FacePlugin } };
            return View();
        }

        [HttpGet]
        public ActionResult SearchByPhoto()
        {
            ViewData["NavigationLinks"] = new[]
            {
                new NavigationLink { DisplayName = Resources.FacePlugin, Url = "Index" },
                new NavigationLink { DisplayName = Resources.SearchByPhoto }
            };
            var model = new SearchByPhotoModel(
                _impl.GetCamerasCache().Cameras,
                _impl.GetFaceServers().Servers,
                _impl.GetFaceSortCriteria().SortCriteria,
                _impl.GetRequestSortCriteria().SortCriteria,
                _impl.GetSortOrders(),
                _impl.GetFilterCriteria().Criteria)
            {
                PageCountInNavigator = PageCountInNavigator,
                VideoOptions = new VideoOptions
                {
                    Compress = IntellectCamera.Compression,
                    Login = IntellectCamera.Login,
                    Password = IntellectCamera.Password,
                    ArchPassword = IntellectCamera.ArchPassword
                }
            };
            return View(model);
        }
    }
}
