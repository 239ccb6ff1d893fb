/*
 * Provides helpers for report code: fetching a remote image as raw bytes or as a decoded image,
 * sending an in-memory report file to an ASP.NET response as a download, and saving a list of
 * region strings as XML under the application-data folder. Both download helpers catch any
 * exception, log it and return null, so callers must check for null. The region methods build one
 * path and delegate to the generic XML helpers, and reading a missing file yields an empty list
 * instead of failing. Export ends the current request, so nothing should be written to the
 * response after it.
 */
namespace DRAREREX.Reporting.SharedFunctionality
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Net;
    using System.Web;
    using System.Xml;
    using System.Xml.Serialization;
    using DRAREREX.Logging;

    public class SharedFunctions
    {
        /// <summary>
        /// Joined to the application-data folder by plain string concatenation, so the leading
        /// slash acts as the path separator.
        /// </summary>
        private const string APP_DATA_RSWT_PATH = "/ReportSystem/external_regions.xml";

        public byte[] RequestWebImage(string path)
        {
            Log.Info("RequestWebImage: {0}", path);
            try
            {
                var reqWeb = new WebClient();
                // DownloadData returns the whole response body as one byte array.
                return reqWeb.DownloadData(path);
            }
            catch (Exception e)
            {
                Log.Error(e, "requestWebImage exception: {0}", e.Message);
                return null;
            }
        }

        public Image DownloadImage(string imageUrl)
        {
            Image image = null;

            try
            {
                HttpWebRequest webRequest = (HttpWebRequest)System.Net.WebRequest.Create(imageUrl);
                webRequest.AllowWriteStreamBuffering = true;
                // Timeout bounds GetResponse at 5000 ms, while ConnectionLeaseTimeout and
                // MaxIdleTime limit how long the pooled connection is kept for reuse.
                webRequest.Timeout = 5000;
                webRequest.ServicePoint.ConnectionLeaseTimeout = 5000;
                webRequest.ServicePoint.MaxIdleTime = 8000;
                using (System.Net.WebResponse webResponse = webRequest.GetResponse())
                {
                    using (Stream stream = webResponse.GetResponseStream())
                    {
                        // The data is copied into a memory stream that stays open for the image's
                        // lifetime, since the image keeps reading from its source stream.
                        var memoryStream = new MemoryStream();
                        stream.CopyTo(memoryStream);
                        memoryStream.Position = 0;
                        image = Image.FromStream(memoryStream);
                    }
                }

                // Closes the pooled connections in this request's connection group once the image
                // is decoded, so the connection is not held for later requests.
                webRequest.ServicePoint.CloseConnectionGroup(webRequest.ConnectionGroupName);
                webRequest = null;
            }
            catch (Exception ex)
            {
                Log.Error("SharedFunctionality method DownloadImage return Exception: {0}", ex.Message);
                return null;
            }

            return image;
        }

        public void Export(HttpResponseBase response, string format, string fileName, MemoryStream fileMemoryStream, string browser)
        {
            string fileExt = string.Empty;
            string mime = string.Empty;
            // Matching is case-sensitive: "PDF" and "Pdf" match, but "pdf" or an unknown format
            // leaves both strings empty, giving a file name ending in "." and the content type
            // "application/".
            switch (format)
            {
                case "PDF":
                case "Pdf":
                    fileExt = "pdf";
                    mime = "pdf";
                    break;
                case "Excel":
                    fileExt = "xlsx";
                    mime = "vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                    break;
                case "Csv":
                    fileExt = "csv";
                    mime = "vnd.ms-excel";
                    break;
            }

            // At 14:05 with fileName "Sales" and format "Excel", this gives
            // "Sales_<day>-<month>-<year> 14-05.xlsx". The month abbreviation follows the current
            // culture.
            var headerFileName = string.Format("{0}_{1}.{2}", fileName, DateTime.Now.ToString("dd-MMM-yyyy HH-mm"), fileExt);

            if (browser == "IE" || browser == "InternetExplorer")
            {
                // UrlEncode turns spaces into "+", which would appear literally in the saved name.
                // Replacing them with "%20" turns "... 14-05.xlsx" into "...%2014-05.xlsx".
                headerFileName = HttpUtility.UrlEncode(headerFileName);
                if (headerFileName != null)
                {
                    headerFileName = headerFileName.Replace("+", "%20");
                }
            }

            // Discards any buffered output so the response carries only the file bytes and the
            // headers below.
            response.ClearContent();
            response.Clear();
            response.Cache.SetCacheability(HttpCacheability.NoCache);
            response.AddHeader("Content-Disposition", "attachment; filename=\"" + headerFileName + "\";");
            response.ContentType = "application/" + mime;
            // WriteTo copies the stream's entire buffer whatever its current Position, so the
            // caller need not rewind it.
            fileMemoryStream.WriteTo(response.OutputStream);
            response.Flush();
            HttpContext.Current.Response.Flush(); // Sends all currently buffered output to the client.
            HttpContext.Current.Response.SuppressContent = true;  // Gets or sets a value indicating whether to send HTTP content to the client.
            HttpContext.Current.ApplicationInstance.CompleteRequest(); // Causes ASP.NET to bypass all events and filtering in the HTTP pipeline chain of execution and directly execute the EndRequest event.
        }

        public static void WriteExternalRegions(List<string> regions)
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + APP_DATA_RSWT_PATH;
            // append defaults to false, so each call replaces the whole stored list.
            WriteToXmlFile<List<string>>(path, regions);
        }

        public static List<string> ReadExternalRegions()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + APP_DATA_RSWT_PATH;
            return ReadFromXmlFile<List<string>>(path);
        }

        /// <summary>
        /// Creates the target directory if it is missing, and closes the writer in the finally
        /// block even when serialization throws. Exceptions still reach the caller.
        /// </summary>
        public static void WriteToXmlFile<T>(string filePath, T objectToWrite, bool append = false) where T : new()
        {
            TextWriter writer = null;
            try
            {
                var serializer = new XmlSerializer(typeof(T));
                if (!Directory.Exists(Path.GetDirectoryName(filePath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                }

                writer = new StreamWriter(filePath, append);
                serializer.Serialize(writer, objectToWrite);
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }

        public static T ReadFromXmlFile<T>(string filePath) where T : new()
        {
            // A missing file gives new T(), which is an empty list when called by
            // ReadExternalRegions.
            if (!File.Exists(filePath))
            {
                return new T();
            }

            TextReader reader = null;
            try
            {
                var serializer = new XmlSerializer(typeof(T));
                reader = new StreamReader(filePath);
                // DTD processing is prohibited and no resolver is set, so a document containing a
                // DTD fails with an exception instead of being expanded.
                return (T)serializer.Deserialize(XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }));
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }
        }
    }
}
