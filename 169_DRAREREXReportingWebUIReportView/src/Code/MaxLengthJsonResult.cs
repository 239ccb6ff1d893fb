using System;
using System.Web.Mvc;
using System.Web.Script.Serialization;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Code
{
    /// <summary>
    /// A JSON result whose serializer takes the length limit given in MaxJsonLength (MVC 3's JsonResult keeps the
    /// serializer's 2 MB default), for the large object trees of report parameters.
    /// </summary>
    public class MaxLengthJsonResult : JsonResult
    {
        public int? MaxJsonLength { get; set; }

        public override void ExecuteResult(ControllerContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            if (JsonRequestBehavior == JsonRequestBehavior.DenyGet &&
                string.Equals(context.HttpContext.Request.HttpMethod, "GET", StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("A JSON answer to a GET request must be allowed explicitly.");
            }

            var response = context.HttpContext.Response;
            response.ContentType = string.IsNullOrEmpty(ContentType) ? "application/json" : ContentType;
            if (ContentEncoding != null)
            {
                response.ContentEncoding = ContentEncoding;
            }
            if (Data != null)
            {
                var serializer = new JavaScriptSerializer();
                if (MaxJsonLength.HasValue)
                {
                    serializer.MaxJsonLength = MaxJsonLength.Value;
                }
                response.Write(serializer.Serialize(Data));
            }
        }
    }
}
