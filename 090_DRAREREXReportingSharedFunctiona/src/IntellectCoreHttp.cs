/*
 * Calls a remote Intellect Core HTTP service to fetch readers with their pass points and access
 * levels. A shared instance is created lazily through Instance. Its constructor builds one
 * RestClient from the IntellectCoreUrl app setting with a 5-second timeout. GetReaders posts to
 * the readers endpoint, checks the status, and deserializes the JSON into IntellectCoreResponce,
 * whose objects array becomes the result.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using DRAREREX.Intellect.DataTypes.TableModels;
using DRAREREX.Logging;
using Newtonsoft.Json;
using RestSharp;

namespace DRAREREX.Reporting.SharedFunctionality
{
    public class IntellectCoreResponce
    {
        public PointPassAndAccessLevels[] objects;
    }
        
    public class IntellectCoreHttp
    {
        private const string GET_READERS_URL = "/GetReaders";

        private static string baseUrl
        {
            get
            {
                return ConfigurationManager.AppSettings["IntellectCoreUrl"];
            }
        }

        private static IntellectCoreHttp _instance;
        private readonly RestClient client;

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

        public IEnumerable<PointPassAndAccessLevels> GetReaders()
        {
            if (client == null) {
                Log.Error("IntellectCoreHttp.client == null");

                return new List<PointPassAndAccessLevels>();
            }
            
            var req = new RestRequest(GET_READERS_URL, Method.POST);          
            req.RequestFormat = RestSharp.DataFormat.Json;
            // The detail flag is sent both as a query string parameter and in the JSON body.
            req.AddParameter(new RestSharp.Parameter("detail", "true", ParameterType.QueryString));
            req.AddJsonBody(new { detail = true });
            
            IntellectCoreResponce responce = null;
            IRestResponse resp;
            try 
            {
                resp = client.Execute(req);

                Log.Info("IntellectCoreHttp get all readers!\n Response status {0}!\n response status description {1}!\n Response status code {2}", resp.StatusCode, resp.StatusDescription, (int)resp.StatusCode);

                // A non-2xx response ends the call with an empty list without trying to parse the
                // body.
                if (!isSuccsessStatusCode(resp.StatusCode)) return new List<PointPassAndAccessLevels>();

                responce = JsonConvert.DeserializeObject<IntellectCoreResponce>(resp.Content);
                
                Log.Info("Deserialize success");
            }
            catch (System.Exception ex) 
            { 
                Log.Error(ex, "Intellect core http report by action error!");
            }

            // Every failure path, including an exception, a missing body or a null objects array,
            // ends in an empty list, so callers never get null.
            if(responce != null && responce.objects != null) return responce.objects.ToList();

            return new List<PointPassAndAccessLevels>();
        }

        private bool isSuccsessStatusCode(HttpStatusCode statusCode)
        {
            // The range 200–299 is inclusive, so 204 counts as success and 304 does not.
            return (int)statusCode >= 200 && (int)statusCode <= 299;
        }

        public IntellectCoreHttp()
        {
            client = new RestClient(baseUrl);
            client.Timeout = 5000;
        }
    }
}
