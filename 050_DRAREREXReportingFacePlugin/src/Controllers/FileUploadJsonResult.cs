using System.Web.Mvc;

namespace DRAREREX.Reporting.FacePlugin.Controllers
{
    /// <summary>
    /// The answer to a photo upload. The upload form posts into a hidden frame, which cannot take a JSON answer,
    /// so the JSON goes back as text/html inside a textarea that the page reads out of the frame.
    /// </summary>
    public class FileUploadJsonResult : JsonResult
    {
        public override void ExecuteResult(ControllerContext context)
        {
            ContentType = "text/html";
            context.HttpContext.Response.Write("<textarea>");
            base.ExecuteResult(context);
            context.HttpContext.Response.Write("</textarea>");
        }
    }
}
