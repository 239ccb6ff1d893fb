using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;

namespace DRAREREX.Reporting.Utility
{
    /// <summary>
    /// Lets in a signed-in user who holds one of AllowRoles (any signed-in user when none are named), besides the
    /// checks of Users and Roles. A refused Ajax request, or one whose query string names any of QueryStringKeys
    /// (a request for a ready report document), gets status 401 instead of the redirect to the log-in page.
    /// </summary>
    public class AjaxAuthorizeAttribute : AuthorizeAttribute
    {
        public string[] AllowRoles { get; set; }

        public string[] QueryStringKeys { get; set; }

        protected override bool AuthorizeCore(HttpContextBase httpContext)
        {
            if (!base.AuthorizeCore(httpContext))
            {
                return false;
            }
            return AllowRoles == null || AllowRoles.Length == 0 || AllowRoles.Any(httpContext.User.IsInRole);
        }

        protected override void HandleUnauthorizedRequest(AuthorizationContext filterContext)
        {
            var request = filterContext.HttpContext.Request;
            if (request.IsAjaxRequest() || (QueryStringKeys != null && QueryStringKeys.Any(k => request.QueryString.AllKeys.Contains(k))))
            {
                filterContext.Result = new HttpStatusCodeResult((int)HttpStatusCode.Unauthorized);
                return;
            }
            base.HandleUnauthorizedRequest(filterContext);
        }
    }
}
