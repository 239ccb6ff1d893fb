// Stand-in for the ASP.NET host: one HTTP request as the ASP.NET runtime reads it, and the answer it writes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Web;

namespace WebHost
{
    internal class WorkerRequest : HttpWorkerRequest
    {
        private readonly string _verb, _path, _query, _protocol, _remoteAddress;
        private readonly string[] _headers;
        private readonly byte[] _body;
        private readonly int _localPort;
        private readonly List<string> _responseHeaders = new List<string>();
        private readonly MemoryStream _responseBody = new MemoryStream();

        public readonly ManualResetEvent Done = new ManualResetEvent(false);
        public readonly Answer Answer = new Answer { Status = 200 };

        public WorkerRequest(string verb, string path, string query, string protocol, string[] headers, byte[] body, string remoteAddress, int localPort)
        {
            _verb = verb;
            _path = path;
            _query = query;
            _protocol = protocol;
            _headers = headers;
            _body = body;
            _remoteAddress = remoteAddress;
            _localPort = localPort;
        }

        public override string GetUriPath() { return _path; }
        public override string GetQueryString() { return _query; }
        public override string GetRawUrl() { return string.IsNullOrEmpty(_query) ? _path : _path + "?" + _query; }
        public override string GetHttpVerbName() { return _verb; }
        public override string GetHttpVersion() { return "HTTP/" + _protocol; }
        public override string GetRemoteAddress() { return _remoteAddress; }
        public override int GetRemotePort() { return 0; }
        public override string GetLocalAddress() { return "127.0.0.1"; }
        public override int GetLocalPort() { return _localPort; }
        public override string GetServerName() { return "localhost"; }
        public override string GetAppPath() { return HttpRuntime.AppDomainAppVirtualPath; }
        public override string GetAppPathTranslated() { return HttpRuntime.AppDomainAppPath; }
        public override string GetFilePath() { return _path; }
        public override string GetFilePathTranslated() { return MapPath(_path); }
        public override string GetPathInfo() { return string.Empty; }

        public override string MapPath(string virtualPath)
        {
            var appPath = HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/');
            var relative = virtualPath.StartsWith("~") ? virtualPath.Substring(1)
                : virtualPath.StartsWith(appPath, StringComparison.OrdinalIgnoreCase) ? virtualPath.Substring(appPath.Length) : virtualPath;
            return Path.Combine(HttpRuntime.AppDomainAppPath, relative.TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
        }

        public override string GetKnownRequestHeader(int index)
        {
            return findHeader(GetKnownRequestHeaderName(index));
        }

        public override string GetUnknownRequestHeader(string name)
        {
            return findHeader(name);
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            var result = new List<string[]>();
            for (int i = 0; i + 1 < _headers.Length; i += 2)
            {
                if (GetKnownRequestHeaderIndex(_headers[i]) < 0)
                    result.Add(new[] { _headers[i], _headers[i + 1] });
            }
            return result.ToArray();
        }

        private string findHeader(string name)
        {
            for (int i = 0; i + 1 < _headers.Length; i += 2)
            {
                if (string.Equals(_headers[i], name, StringComparison.OrdinalIgnoreCase))
                    return _headers[i + 1];
            }
            return null;
        }

        public override byte[] GetPreloadedEntityBody() { return _body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            Answer.Status = statusCode;
            Answer.StatusDescription = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            // A text answer names the encoding the page set (the runtime leaves it out unless the page set Charset).
            if (string.Equals(name, "Content-Type", StringComparison.OrdinalIgnoreCase) && value.IndexOf("charset=", StringComparison.OrdinalIgnoreCase) < 0
                && (value.StartsWith("text/") || value.StartsWith("application/json")) && HttpContext.Current != null)
                value += "; charset=" + HttpContext.Current.Response.ContentEncoding.WebName;
            _responseHeaders.Add(name);
            _responseHeaders.Add(value);
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            _responseBody.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var file = File.OpenRead(filename))
            {
                SendResponseFromFile(file.SafeFileHandle.DangerousGetHandle(), offset, length);
            }
        }

        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            using (var file = new FileStream(new Microsoft.Win32.SafeHandles.SafeFileHandle(handle, false), FileAccess.Read))
            {
                file.Seek(offset, SeekOrigin.Begin);
                var buffer = new byte[length < 0 ? file.Length - offset : length];
                int read = file.Read(buffer, 0, buffer.Length);
                _responseBody.Write(buffer, 0, read);
            }
        }

        /// <summary>
        /// The runtime ends a request with the final flush, EndOfRequest or CloseConnection (after an error); the
        /// first of them completes the answer.
        /// </summary>
        public override void FlushResponse(bool finalFlush)
        {
            if (finalFlush)
                complete();
        }

        public override void EndOfRequest()
        {
            complete();
        }

        public override void CloseConnection()
        {
            complete();
        }

        private void complete()
        {
            lock (Answer)
            {
                if (Answer.Body != null)
                    return;
                Answer.Headers = _responseHeaders.ToArray();
                Answer.Body = _responseBody.ToArray();
            }
            Done.Set();
        }
    }
}
