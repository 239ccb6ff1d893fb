// Stand-in for the ASP.NET host (IIS, or Mono's xsp4, whose Debian build does not start with this Mono): serves one
// ASP.NET application folder over HTTP on this machine.
//   mono WebHost.exe --root <site folder> [--port 8080] [--address 127.0.0.1]
// The site is served at the root path (/).
// The site's bin/ must hold WebHost.exe (the site's build puts it there), since the application's domain loads the
// request handler from it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Web.Hosting;

namespace WebHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var options = new Dictionary<string, string> { { "--port", "8080" }, { "--address", "127.0.0.1" } };
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                options[args[i]] = args[i + 1];
            }
            if (!options.ContainsKey("--root"))
            {
                Console.Error.WriteLine("usage: WebHost.exe --root <site folder> [--port 8080] [--address 127.0.0.1]");
                return 2;
            }

            var root = Path.GetFullPath(options["--root"]);
            const string vpath = "/";
            var prefix = string.Format("http://{0}:{1}/", options["--address"], options["--port"]);
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("Serving {0} at {1}", root, prefix);

            RequestHandler handler = null;
            while (true)
            {
                var context = listener.GetContext();
                if (handler == null)
                {
                    handler = (RequestHandler)ApplicationHost.CreateApplicationHost(typeof(RequestHandler), vpath, root);
                }
                try
                {
                    try
                    {
                        serve(handler, context);
                    }
                    catch (AppDomainUnloadedException)
                    {
                        // The application restarted (its web.config or bin changed): a new domain takes the request.
                        handler = (RequestHandler)ApplicationHost.CreateApplicationHost(typeof(RequestHandler), vpath, root);
                        serve(handler, context);
                    }
                }
                catch (Exception e)
                {
                    // A request the host can't map (e.g. a POST with no body, which the listener has already refused)
                    // gets an error answer; the site goes on.
                    Console.Error.WriteLine("Request {0} {1} failed: {2}", context.Request.HttpMethod, context.Request.RawUrl, e.Message);
                    try
                    {
                        context.Response.StatusCode = 400;
                        context.Response.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private static void serve(RequestHandler handler, HttpListenerContext context)
        {
            var request = context.Request;
            var headers = new List<string>();
            foreach (string name in request.Headers)
            {
                headers.Add(name);
                headers.Add(request.Headers[name]);
            }
            byte[] body;
            using (var buffer = new MemoryStream())
            {
                request.InputStream.CopyTo(buffer);
                body = buffer.ToArray();
            }

            var answer = handler.Process(request.HttpMethod, request.Url.AbsolutePath, request.Url.Query.TrimStart('?'),
                request.ProtocolVersion.ToString(), headers.ToArray(), body, request.RemoteEndPoint.Address.ToString(),
                request.LocalEndPoint.Port);

            var response = context.Response;
            response.StatusCode = answer.Status;
            response.StatusDescription = answer.StatusDescription ?? string.Empty;
            for (int i = 0; i + 1 < answer.Headers.Length; i += 2)
            {
                // The answer goes out whole, with its own length.
                if (string.Equals(answer.Headers[i], "Content-Length", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(answer.Headers[i], "Transfer-Encoding", StringComparison.OrdinalIgnoreCase))
                    continue;
                if (string.Equals(answer.Headers[i], "Content-Type", StringComparison.OrdinalIgnoreCase))
                    response.ContentType = answer.Headers[i + 1];
                else
                    response.AppendHeader(answer.Headers[i], answer.Headers[i + 1]);
            }
            response.ContentLength64 = answer.Body.Length;
            response.OutputStream.Write(answer.Body, 0, answer.Body.Length);
            response.Close();
        }
    }

    /// <summary>
    /// What the application answered to one request.
    /// </summary>
    [Serializable]
    public class Answer
    {
        public int Status;
        public string StatusDescription;
        public string[] Headers;
        public byte[] Body;
    }

    /// <summary>
    /// Lives in the application's domain and runs each request through the ASP.NET runtime there.
    /// </summary>
    public class RequestHandler : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public Answer Process(string verb, string path, string query, string protocol, string[] headers, byte[] body, string remoteAddress, int localPort)
        {
            var request = new WorkerRequest(verb, path, query, protocol, headers, body, remoteAddress, localPort);
            System.Web.HttpRuntime.ProcessRequest(request);
            request.Done.WaitOne();
            return request.Answer;
        }
    }
}
