/*
 * Sends commands to an HTTP service as GET requests, with the content carried in a "command" query
 * parameter and sent to either the /Event or the /React path under a configured base URL. One
 * lazily created shared instance holds a single RestClient with a five-second timeout. Event and
 * React both go through send, which only logs the response status and body at debug level and
 * returns nothing to callers.
 */
using System;
using System.Web;
using RestSharp;
using System.Configuration;
using DRAREREX.Logging;

namespace DRAREREX.Reporting.Plugin.Helpers
{
    public class IntellectCoreHttp
    {
        private const string reactUrl = "/React";
        private const string eventUrl = "/Event";
        private static IntellectCoreHttp _instance;

        public static IntellectCoreHttp Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new IntellectCoreHttp();
                }
                return _instance;
            }
        }

        private readonly RestClient client;

        public IntellectCoreHttp()
        {
            client = new RestClient(baseUrl);
            client.Timeout = 5*1000; //5 seconds
        }

        private static string baseUrl
        {
            get
            {
                // The local default is used only when the IntellectCoreUrl key is missing from
                // appSettings.
                return ConfigurationManager.AppSettings["IntellectCoreUrl"] ??
                    @"http://localhost:10112/intellect_core";
            }
        }

        private void send(string url, string content)
        {
            if (client == null)
            {
                Log.Error("IntellectCoreHttp.client == null");
                return;
            }
            var request = new RestRequest(url, Method.GET);
            request.RequestFormat = DataFormat.Json;
            // The value is placed in the query string, so it reaches the service as URL text
            // rather than as a request body.
            request.AddParameter(new Parameter("command", content, ParameterType.QueryString));
            var response = client.Execute(request);
            Log.Debug(response.StatusCode + response.Content);
        }

        public void Event(string content)
        {
            send(eventUrl, content);
        }

        public void React(string content)
        {
            send(reactUrl, content);
        }
    }
}
