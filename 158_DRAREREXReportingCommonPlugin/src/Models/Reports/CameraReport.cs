/*
 * Builds a PDF report with one row per selected camera, showing its name, address, identifier and
 * a still frame fetched over HTTP from the video web server. Camera objects of type CAM are loaded
 * from the injected storage both on construction and on deserialization. They feed the selection
 * tree in the parameter form and the name lookup when rows are built. Generate calls
 * GetReportSource, which fetches the images, fills the template parameters and renders the
 * embedded template, and then exports the document to the stream. The chosen cameras and period
 * survive serialization through GetObjectData and the matching constructor.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Localization;
using DRAREREX.Logging;
using DRAREREX.Reporting.CommonPlugin.Code;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.SharedFunctionality;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;

namespace DRAREREX.Reporting.CommonPlugin.Models.Reports
{
    [Serializable, ReportMetadata(Name = REPORT_NAME, Guid = "19f8627e-953f-4ce3-8aaa-7f11c4d4585e")]
    class CameraReport : ReportBase
    {
        private const string REPORT_NAME = @"Common/CameraReport";

        protected const string TEMPLATE_FILE_PATH = @"Templates.cameraReport.rst";
        private const string CAMERA_VIEWDATA_KEY = "CameraTreeList";
        protected const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";

        protected IStorage _storage;
        private IEnumerable<IIntellectObject> _cameras;

        public CameraReport(IStorage storage)
        {
            _storage = storage;
            _cameras = _storage.GetObjectsByType("CAM");
            Period = new DateTimePeriod();
        }

        /// <summary>
        /// Deserialization requires the streaming context to carry the IStorage; cameras are
        /// reloaded from it rather than stored, and CameraList and Period are read back under the
        /// same member names GetObjectData writes.
        /// </summary>
        protected CameraReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _storage = (IStorage)context.Context;
            _cameras = _storage.GetObjectsByType("CAM");

            CameraList = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => CameraList), typeof(IEnumerable<string>));
            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));

            _functionality = new SharedFunctions();
        }

        /// <summary>
        /// Entry names come from the property names, so previously serialized reports can be read
        /// back only while those names stay the same.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);

            si.AddValue(ReflectionUtility.GetMemberName(() => CameraList), CameraList);
            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
        }

        [TreeView(CAMERA_VIEWDATA_KEY, IsRequired = true, HowReturnData = HowReturnDataEnum.OnlyId), LocalizedDisplayName("CameraList")]
        public IEnumerable<string> CameraList { get; set; }

        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY), LocalizedDisplayName("Period")]
        public DateTimePeriod Period { get; set; }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            // The tree and the allowed period types are stored under the keys named in the
            // attributes on CameraList and Period.
            data.Add(CAMERA_VIEWDATA_KEY, getCameraList());
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, DatePeriodType.SpecificDateAndTime);
        }

        protected IEnumerable<SelectTreeItem2> getCameraList()
        {
            // While CameraList is still null every camera starts selected; once it is set, only
            // the saved identifiers are ticked.
            return _cameras.Select(s => new SelectTreeItem2
            {
                id = s.Id,
                text = s.Name,
                state = new Dictionary<string, bool>
                                            {
                                                { "selected", CameraList == null || CameraList.Contains(s.Id)}
                                            }
            });
        }

        /// <summary>
        /// CameraList must be non-null here because it is enumerated directly; one row is added per
        /// identifier, in selection order, even when its image cannot be fetched.
        /// </summary>
        internal IReportSource GetReportSource(DateTime generateDate, string dnsSafeHost)
        {
            var datasource = new List<ReportData>();
            ReportData item;
            foreach (var cam in CameraList)
            {
                item = new ReportData();
                item.CameraID = cam;
                var intCamera = new IntellectCamera(cam, dnsSafeHost);
                item.CameraIP = intCamera.IpAddress;
                var camObject = _cameras.FirstOrDefault(s => s.Id == cam);
                // An identifier not found among the storage cameras uses the identifier itself as
                // its name.
                item.CameraName = camObject != null ? camObject.Name : cam;

                // By default the URL asks for a 400 by 300 live snapshot; for a specific date and
                // time it is replaced by an archive frame request whose time is the period start
                // in the sortable "s" format.
                var webURL = string.Format("{0}/web2/secure/video/image.jpg?cam.id={1}&height=300&width=400", VideoPlayerSettings.Host + ":" + VideoPlayerSettings.Port, cam);
                if (Period.CurrentPeriodType == DatePeriodType.SpecificDateAndTime)
                {
                    webURL = string.Format("{0}/web2/secure/video/action.do?video_in=CAM:{1}&command=arc.frame&time={2}&version=4.10.0.0&sessionid=111111111",
                                                 VideoPlayerSettings.Host + ":" + VideoPlayerSettings.Port, cam, Period.GetFrom(generateDate).ToString("s"));
                }
                // The URL is kept before login and password are appended, so the error log records
                // it without the credentials.
                var logURL = webURL;
                if (!string.IsNullOrEmpty(VideoPlayerSettings.Login))
                {
                    webURL += string.Format("&login={0}&password={1}", VideoPlayerSettings.Login, VideoPlayerSettings.Password);
                }
                // A null buffer leaves Photo null; bytes that are not a readable image are logged
                // and also leave Photo null, so the row still appears.
                var buffer = _functionality.RequestWebImage(webURL);
                if (buffer != null)
                {
                    try
                    {
                        var stream = new MemoryStream(buffer);
                        item.Photo = Image.FromStream(stream);
                    }
                    catch (Exception exception)
                    {
                        Log.Error("Exception: {0}, webURL: {1}", exception, logURL);
                    }
                }

                datasource.Add(item);
            }

            // The template reads three sources: the rows, a flag set when no camera produced a
            // row, and the period start as the current date.
            var parameters = new Dictionary<string, object>
                {
                    {"MainData", new { Data = datasource }},
                    {"NoData", new { HasNoData = datasource.Count == 0, NoDataMessage = SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Time") } },
                    {"Parameters", new TemplateParameters{ CurrentDate = Period.GetFrom(generateDate) } }
                };

            using (var documentRenderer = new ReportDocumentRenderer())
            {
                var templateContent = getTemplateContent(TEMPLATE_FILE_PATH);
                var reportSource = documentRenderer.RenderDocument(templateContent, parameters);
                ((ReportComponent)reportSource.Document).Name = DisplayName.Replace('/', '-');
                return reportSource;
            }
        }

        /// <summary>
        /// The key is appended to the plugin namespace, so TEMPLATE_FILE_PATH resolves to the
        /// embedded resource DRAREREX.Reporting.CommonPlugin.Templates.cameraReport.rst; that
        /// resource must exist, since a missing name yields a null stream.
        /// </summary>
        protected string getTemplateContent(string templateKey)
        {
            var resName = "DRAREREX.Reporting.CommonPlugin." + templateKey;
            var assembly = Assembly.GetExecutingAssembly();
            var stream = assembly.GetManifestResourceStream(resName);
            return new StreamReader(stream).ReadToEnd();
        }

        /// <summary>
        /// PDF is the only format offered for this report.
        /// </summary>
        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            return new IReportFormat[]
                {
                    ReportFormat.Pdf
                };
        }

        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            using (var rep = new ReportDocumentRenderer())
            {
                // Every format except Xlsx is rendered and exported; for Xlsx nothing is written
                // to the stream.
                if (reportFormat != ReportFormat.Xlsx)
                {                  
                    // The ReportSystemHost application setting is passed on to IntellectCamera as
                    // the host for each camera's address lookup.
                    IReportSource reportSource = GetReportSource(generateDate, ConfigurationManager.AppSettings["ReportSystemHost"]);
                    var exporter = new ReportExporter();

                    ((ReportComponent)reportSource.Document).Name = this.getDocumentTitle();

                    // The title from getDocumentTitle, set just above, replaces the name that
                    // GetReportSource gave the document.
                    exporter.Export(reportSource.Document, stream, reportFormat.Name);
                }
            }
        }

        /// <summary>
        /// One template row per camera; Photo stays null when no frame was loaded.
        /// </summary>
        protected class ReportData
        {
            public Image Photo {get; set;}
            public string CameraName { get; set; }
            public string CameraIP { get; set; }
            public string CameraID { get; set; }
        }
    }
}
