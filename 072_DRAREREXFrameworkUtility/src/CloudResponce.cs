/*
 * Pairs an HTTP status code with typed response data.
 */
using System.Net;

namespace DRAREREX.Framework.Utility
{
    public class CloudResponce<T>
    {
        public HttpStatusCode StatusCode { get; set; }
        public T Data { get; set; }
    }
}
