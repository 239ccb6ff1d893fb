/*
 * Replaces the server authority in HTML responses with the value of the request's Host header.
 * OnActionExecuting wraps the current response filter in a PerpetuumFilter, which buffers every
 * written byte in memory. On Close it decodes the buffer with the response encoding and replaces
 * each occurrence of the request URL's authority with the HTML-encoded Host header. It then writes
 * the result to the wrapped stream and closes that stream.
 */
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace DRAREREX.Reporting.Plugin
{
    /// <summary>
    ///  Фильтр, подменяющий в HTML-ответе адрес сервера на адрес из заголовка Host запроса.
    /// </summary>
    public class PerpetuumActionFilterAttribute : ActionFilterAttribute
    {
        private static readonly string TEXTHTML = "text/html";
        private static readonly string HTMLFORMAT = "html";

        /// <summary>
        ///  Поток-фильтр ответа, заменяющий в записываемых данных адрес запроса на адрес из заголовка Host.
        /// </summary>
        private class PerpetuumFilter : MemoryStream
        {
            private HttpContextBase _context;
            private Stream _filter;

            public PerpetuumFilter(Stream filter, HttpContextBase context)
            {
                _context = context;
                _filter = filter;
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                // Writes go only to the in-memory buffer, and nothing reaches the wrapped stream
                // before Close.
                base.Write(buffer, offset, count);
            }

            public override void Close()
            {
                string toAppend = HttpUtility.HtmlEncode(_context.Request.Headers["Host"]);
                string toFind = _context.Request.Url.Authority;

                // The whole body is decoded as one string, so an authority split across separate
                // Write calls is still found.
                string data = _context.Response.ContentEncoding.GetString(ToArray());
                data = data.Replace(toFind, toAppend);

                byte[] bytes = _context.Response.ContentEncoding.GetBytes(data);
                // The rewritten body is sent in a single write, and the wrapped stream is closed
                // before the buffer itself.
                _filter.Write(bytes, 0, bytes.Length);
                _filter.Close();
                base.Close();
            }
        }

        //  Подключает фильтр для HTML-страниц, кроме готовых отчётов в других форматах.
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            HttpResponseBase httpResponseBase = filterContext.HttpContext.Response;

            // The filter is attached only when the client accepts text/html and either no guid
            // query key is present or the format query value is html. Other responses, such as
            // reports in non-HTML formats, pass through unchanged.
            if (filterContext.HttpContext.Request.AcceptTypes != null &&
                filterContext.HttpContext.Request.AcceptTypes.Contains(TEXTHTML) &&
                (!filterContext.HttpContext.Request.QueryString.AllKeys.Contains("guid") ||
                 filterContext.HttpContext.Request.QueryString["format"] == HTMLFORMAT))
            {
                Stream stream = httpResponseBase.Filter;
                httpResponseBase.Filter = new PerpetuumFilter(stream, filterContext.HttpContext);
            }
        }
    }
}
