/*
 * Builds a traffic-violation report from data in TrafficStorage. The form properties (detector,
 * vehicle types, violation codes and period) get their choices from lists that
 * InitializeAdditionalViewData builds from storage. GetObjectData and the matching constructor
 * carry those properties across serialization. For PDF output, GetReportSource calls
 * getReportData, which loads violations for the period. It attaches plate and frame images, taken
 * either from files under a registry-configured folder or from the record's bytes. It also fills
 * in missing map images and addresses for each camera through web requests, saving them to
 * storage. The data is then merged into an embedded template and rendered, while every other
 * format is sent to generateXLS.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Web;
using DRAREREX.Reporting.Plugin;
using System.Runtime.Serialization;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Utility;
using System.ComponentModel.DataAnnotations;
using DRAREREX.Reporting.SharedFunctionality;
using DRAREREX.Intellect.Auto;
using DRAREREX.Intellect.Auto.Models;
using DRAREREX.Reporting.AutoPlugin.Classes;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Reporting.Utility;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web.Mvc;
using DRAREREX.Localization;
using DRAREREX.Logging;
using PointF = System.Drawing.PointF;
using FontStyle = System.Drawing.FontStyle;
using DRAREREX.Reporting.AutoPlugin.ViewModels;
using RestSharp;
using Microsoft.Win32;

namespace DRAREREX.Reporting.AutoPlugin.Models
{
	/// <summary>
	/// REPORT_NAME is both the report's metadata name and the localization section the constructor
	/// uses to read WarningText.
	/// </summary>
	[Serializable]
	[AllowRole(Name = "AutoOperator")]
	[DRAREREX.Reporting.Plugin.Attributes.ReportMetadata(Name = REPORT_NAME, Guid = "415C4E8B-C90A-4B32-BA5D-BE49442CD241")]
    public class TrafficLawsReport : ReportBase
	{
		public const string REPORT_NAME = "Auto/TrafficLawsReport";
		/// <summary>
		/// These keys link the ViewDataKey values on the properties below to the lists added in
		/// InitializeAdditionalViewData; if a key is changed in only one place, its control is left
		/// without values.
		/// </summary>
		private const string VEHICLETYPES_VIEWDATA_KEY = "VehicleTypesValues";
		private const string VIOLATIONS_VIEWDATA_KEY = "Violation";
		/// <summary>
		/// getTemplateContent puts the assembly namespace prefix in front of this path, so the
		/// template must be embedded under exactly that resource name.
		/// </summary>
		private const string TEMPLATE_FILE_PATH = "Templates.TrafficLawsReport.rst";
		private const string SOURCEDESCRIPTOR_POSSIBLEVALUES_VIEWDATA_KEY = "SourceDescriptorPossibleValues";
		protected const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";
		/// <summary>
		/// Shared instance from TrafficStorage.GetInstance; both constructors take it instead of
		/// creating their own storage.
		/// </summary>
		private readonly TrafficStorage _storage;
		private AutoConfigurationManager config;
		/// <summary>
		/// Filled from GetRecognizers in both constructors and not serialized;
		/// getSourceDescriptorValues turns it into drop-down entries.
		/// </summary>
		protected IEnumerable<Detector> _sourceDescriptorsDictionary;

		/// <summary>
		/// Display-only text from the localized WarningText string; GetObjectData does not write
		/// it, so a deserialized instance has no Warning.
		/// </summary>
		[LocalizedDisplayName(REPORT_NAME, "Warning")]
		[TextView(ViewDataKey = "Warnings", IsRequired = true, IsEditable = false)]
		public string Warning { get; set; }

		/// <summary>
		/// Holds the Id of the chosen detector, because the SelectList uses "Id" as its value
		/// field; it is passed unchanged to GetTrafficViolations.
		/// </summary>
		[DropDownListView(ViewDataKey = SOURCEDESCRIPTOR_POSSIBLEVALUES_VIEWDATA_KEY, IsRequired = true)]
		[LocalizedDisplayName("Auto", "VehicleDetector")]
		public string SourceDescriptor { get; set; }

		/// <summary>
		/// Selected vehicle type names; stays null on a fresh instance until the form sets it.
		/// </summary>
		[TreeView(VEHICLETYPES_VIEWDATA_KEY)]
		[LocalizedDisplayName("Auto", "VehicleTypes")]
		public IEnumerable<string> VehicleTypes { get; set; }

		/// <summary>
		/// Selected violation codes stored as decimal strings, as produced by getViolations, so
		/// they are compared as text, not as numbers.
		/// </summary>
		[LocalizedDisplayName("Violations")]
		[TreeView(VIOLATIONS_VIEWDATA_KEY)]
		public IEnumerable<string> Violations { get; set; }

	    /// <summary>
	    /// The period types the user can pick come from the flags added under
	    /// AVAILABLEPERIODTYPES_VIEWDATA_KEY.
	    /// </summary>
	    [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
		[LocalizedDisplayName("Period")]
        public DateTimePeriod Period { get; set; }


		/// <summary>
		/// A new report defaults to a one-day period, and the period is capped at 31 days.
		/// </summary>
		public TrafficLawsReport()
		{
			_storage = TrafficStorage.GetInstance();
			_sourceDescriptorsDictionary = _storage.GetRecognizers();
		    Period = new DateTimePeriod { CurrentPeriodType = DatePeriodType.Day };
            Period.MaxCountDays = 31;
            config = new AutoConfigurationManager();
			Warning = SharpShooterMultiLanguage.GetInstance().GetString(REPORT_NAME, "WarningText");
		}

		/// <summary>
		/// Deserialization constructor: it reads back the same four members written in
		/// GetObjectData, and the names must stay in step with that method. The recognizer list and
		/// storage are reloaded rather than serialized. Config is created afresh and Warning is not
		/// restored.
		/// </summary>
		public TrafficLawsReport(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			_storage = TrafficStorage.GetInstance();
			config = new AutoConfigurationManager();
			VehicleTypes = ((IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => VehicleTypes), typeof(IEnumerable<string>)));
			Violations = ((IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Violations), typeof(IEnumerable<string>)));
            Period = ((DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod)));
            SourceDescriptor = ((string)info.GetValue(ReflectionUtility.GetMemberName(() => SourceDescriptor), typeof(string)));
            _sourceDescriptorsDictionary = _storage.GetRecognizers();
		}

		/// <summary>
		/// Writes four members under keys taken from the property names; renaming a property
		/// changes its key, and data written under the old name will then fail in the
		/// deserialization constructor.
		/// </summary>
		public override void GetObjectData(SerializationInfo si, StreamingContext context)
		{
			base.GetObjectData(si, context);
			si.AddValue(ReflectionUtility.GetMemberName(() => VehicleTypes), VehicleTypes);
			si.AddValue(ReflectionUtility.GetMemberName(() => Violations), Violations);
            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
			si.AddValue(ReflectionUtility.GetMemberName(() => SourceDescriptor), SourceDescriptor);
		}

		/// <summary>
		/// Sorts by name and drops detectors with blank names; the anonymous Id and Name members
		/// must match the field names given to SelectList in InitializeAdditionalViewData.
		/// </summary>
		private IEnumerable getSourceDescriptorValues()
		{
			var values = _sourceDescriptorsDictionary
				 .OrderBy(d => d.Name)
				 .Where(d => !string.IsNullOrWhiteSpace(d.Name))
				 .Select(d => new { Id = d.Id, Name = d.Name });
			return values.ToList();
		}

		/// <summary>
		/// Each vehicle type name is both the text and the id of its tree item; for example, with
		/// VehicleTypes = {"Truck"}, only the "Truck" item starts selected, and a null VehicleTypes
		/// selects nothing.
		/// </summary>
		private IEnumerable<SelectTreeItem2> getVehicleTypesValues()
		{
            List<SelectTreeItem2> items =
                _storage.GetVehicleTypes()
                    .Select(i => new SelectTreeItem2
                                     {
                                         text = i,
                                         id = i,
                                         state = new Dictionary<string, bool>
                                                     {
                                                         { "selected", VehicleTypes != null && VehicleTypes.Any(x => x == i) }                                          }
                                     }).ToList();
            return items;
		}

		/// <summary>
		/// Each violation code is cast to EventType to look up its localized label and written as a
		/// string id; for example, code 5 becomes id "5" and is shown as selected if Violations
		/// contains "5".
		/// </summary>
		private IEnumerable<SelectTreeItem2> getViolations()
		{
			var typs = _storage.GetViolationTypes();
		    return typs.Select(
		            i => new SelectTreeItem2
		                     {
		                         text = SharpShooterMultiLanguage.GetInstance().GetString("Auto", ((EventType) i).ToString()),
		                         id = i.ToString(),
		                         state =
		                             new Dictionary<string, bool>
		                                 {
		                                     {
		                                         "selected",
		                                         Violations != null &&
		                                         Violations.Any(x => x == i.ToString())
		                                         }
		                                 }
		                     }).ToList();
		}

		protected override void InitializeAdditionalViewData(AdditionalViewData data)
		{
			base.InitializeAdditionalViewData(data);
			data.Add(VIOLATIONS_VIEWDATA_KEY, getViolations());
			data.Add(VEHICLETYPES_VIEWDATA_KEY, getVehicleTypesValues());
			data.Add(SOURCEDESCRIPTOR_POSSIBLEVALUES_VIEWDATA_KEY, new SelectList(getSourceDescriptorValues(), "Id", "Name", SourceDescriptor));
		    // The period types are combined with bitwise OR into one flags value.
		    data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY , (DatePeriodType)DatePeriodType.UserDefinedPeriod | DatePeriodType.LastDay | DatePeriodType.Month | DatePeriodType.Day | DatePeriodType.Week);  
		}

		/// <summary>
		/// Loads violations for the period resolved against generateDate, then adds images, maps
		/// and addresses to each row in place, and returns the same list.
		/// </summary>
		protected List<TrafficViolations> getReportData(DateTime generateDate)
		{
            // A fresh instance leaves VehicleTypes and Violations null until the form sets them;
            // null is passed on as an empty selection.
            var items = _storage.GetTrafficViolations(Period.GetFrom(generateDate),Period.GetTo(generateDate), (VehicleTypes ?? Enumerable.Empty<string>()).ToArray(), (Violations ?? Enumerable.Empty<string>()).ToArray(), SourceDescriptor);
            var camerasMapPath = new List<CameraInfo>();
            // A missing registry value comes back as null and turns the file-based mode off; only
            // a stored value whose text is "1" turns it on.
            var valLprDB = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\DRAREREX\INTELLECT\URMLPR", @"LprDB.Use", 0);
		    var valLprDbPath = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\DRAREREX\INTELLECT\URMLPR", @"LprDB.Path", "");
			bool isLPRDB = valLprDB != null && valLprDB.ToString() == "1";
			var lprDbPath = valLprDbPath != null ? valLprDbPath.ToString() : "";

            foreach (var item in items)
            {
                if (isLPRDB)
                {
                    // Image files are found by PlateNumberId and a fixed suffix inside a folder
                    // per minute.
                    string plateNumberName = item.PlateNumberId + "_Plate_Numbers.jpg";
                    string frameName = item.PlateNumberId + "_Frames.jpg";
                    var dtClock = item.DateTime.ToUniversalTime();
                    // Year, month and day come from the stored time, while hour and minute come
                    // from its UTC conversion; for example, with a zone three hours ahead of UTC,
                    // a 14:05 local record is looked up under hour folder 11, minute folder 05.
                    var folderPath = System.IO.Path.Combine(lprDbPath, item.DateTime.Year.ToString(), item.DateTime.ToString("MM"), item.DateTime.ToString("dd"), dtClock.ToString("HH"), dtClock.ToString("mm"));

                    plateNumberName = System.IO.Path.Combine(folderPath, plateNumberName);
                    frameName = System.IO.Path.Combine(folderPath, frameName);

                    if (System.IO.File.Exists(plateNumberName))
                    {
                        // The file is copied into a memory stream that stays alive for the image's
                        // lifetime, since GDI+ may need the stream to stay open.
                        using (var fs = new FileStream(plateNumberName, FileMode.Open, FileAccess.Read))
                        {
                            var ms = new MemoryStream();
                            fs.CopyTo(ms);
                            ms.Position = 0;
                            item.PlateNumberPhoto = System.Drawing.Image.FromStream(ms);
                        }
                    }
                    // The frame image is loaded the same way as the plate image, and a missing
                    // file simply leaves FramePhoto unset.
                    if (System.IO.File.Exists(frameName))
                    {

                        using (var fs2 = new FileStream(frameName, FileMode.Open, FileAccess.Read))
                        {
                            var ms2 = new MemoryStream();
                            fs2.CopyTo(ms2);
                            ms2.Position = 0;
                            item.FramePhoto = System.Drawing.Image.FromStream(ms2);
                        }
                    }
                }
                else
                {
                    // Without the file-based mode, images come from the byte arrays on the record,
                    // and a null array leaves the photo unset.
                    if (item.PlateNumberByte != null)
                    {
                        MemoryStream pthPlate = new MemoryStream(item.PlateNumberByte);
                        item.PlateNumberPhoto = System.Drawing.Image.FromStream(pthPlate);
                    }

                    if (item.FrameByte != null)
                    {
                        MemoryStream pthFrame = new MemoryStream(item.FrameByte);
                        item.FramePhoto = System.Drawing.Image.FromStream(pthFrame);
                    }
                }
               
				
                // A map lookup happens only for rows that have coordinates and that are missing
                // either an address or stored map bytes.
                if (!string.IsNullOrEmpty(item.GeoCoordinates))
                {
                    
                    if (string.IsNullOrEmpty(item.Address) || item.Map == null || item.Map.Length == 0)
                    {
                        // camerasMapPath lives for one call, so each camera triggers at most one
                        // pair of web requests per report; later rows for the same camera reuse
                        // that result.
                        var cameraInfo = camerasMapPath.SingleOrDefault(s => s.CameraId == item.CameraId);
                        if (cameraInfo == null)
                        {
                            item.MapImage = getImageMap(item.CameraId, item.GeoCoordinates);
                            item.Address = getAddressByCamera(item.GeoCoordinates);
                            // The result is saved even when the map or the address came back null,
                            // so a failed lookup is stored too.
                            _storage.SaveCameraInfo(item.CameraId, item.MapImage, item.Address);
							// When no map image was returned, a local placeholder picture with the
							// MapIsNotConfigured text drawn in red takes its place; it is cached
							// for the camera, but storage receives the null from the step before.
							if (item.MapImage == null)
							{
								Bitmap bmpPicture = new Bitmap(HttpContext.Current.Server.MapPath("~/Content/images/auto/19-01.jpg"));
								RectangleF rectInfoRK = new RectangleF(20, 30, (float)341, (float)193);
								Graphics grGraphic = Graphics.FromImage(bmpPicture);
								grGraphic.DrawString(Resources.MapIsNotConfigured, new Font("Arial", 12, FontStyle.Bold), Brushes.Red, rectInfoRK);
								grGraphic.Flush();
								item.MapImage = bmpPicture;

							}
                            camerasMapPath.Add(new CameraInfo() { CameraId = item.CameraId, Map = item.MapImage, Address = item.Address });
                        }
                        else
                        {
                            item.MapImage = cameraInfo.Map;
                            item.Address = cameraInfo.Address;
                        }
                    }
                }
            }
			return items;
		}

		/// <summary>
		/// The regex takes two numbers separated by a space: for "55.75 37.61", lan is "55.75" and
		/// lon is "37.61". The Yandex URL gets lon,lan and the Google URL gets lan,lon, plus the
		/// current UI language.
		/// </summary>
		private string getAddressByCamera(string point)
		{
			var match = Regex.Match(point, @"(\d+.\d+) (\d+.\d+)");
			var lon = match.Groups[2].Value;
			var lan = match.Groups[1].Value;
			string yandexGeocodePath = string.Format("https://geocode-maps.yandex.ru/1.x/?geocode={1},{2}&format=json&apikey={0}", config.YandexAPIGeocodeKey, lon, lan);
			string googleGeocodePath = string.Format("https://maps.googleapis.com/maps/api/geocode/json?latlng={1},{2}&language={3}&key={0}", config.GoogleAPIKey, lan, lon, CultureInfo.CurrentCulture.TwoLetterISOLanguageName);

			try
			{
                // Any UseKey value other than "yandex" selects the Google request.
                var url = config.UseKey == "yandex" ? yandexGeocodePath : googleGeocodePath;
                var client = new RestClient(url);
				var request = new RestRequest(Method.GET);
                
					request.AddHeader("Accept", "application/json");
					request.AddHeader("Content-type", "application/json");
					request.RequestFormat = DataFormat.Json;
					var responseJson = client.Execute(request);
					Log.Info("response.Content = {0}", responseJson.Content);
                    // Only the first result is used, giving "description, name" for Yandex or
                    // formatted_address for Google; an empty result set or unparsable content
                    // throws and ends in the catch, which returns null.
                    if (config.UseKey == "yandex")
                    {
                        var addressInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<YandexGeocodeFindAddress>(responseJson.Content);
                        var features = addressInfo.response.GeoObjectCollection.featureMember[0].GeoObject;
                        return features.description + ", " + features.name;
                    }
                    else 
                    {
                        var addressInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<GoogleGeocodeFindAddress>(responseJson.Content);
                        return addressInfo.results[0].formatted_address;
                    }
				
			}
			catch (Exception e)
			{
				Log.Error("Cannot get map image. Error: ", e);
				return null;
			}
		}

		/// <summary>
		/// Parses the coordinates like getAddressByCamera and downloads a 500 by 350 static map
		/// with a marker on the point, at zoom 17 for Yandex or 18 for Google; any failure is
		/// logged and returns null.
		/// </summary>
		private System.Drawing.Image getImageMap(Guid cameraId, string point)
		{
			var match = Regex.Match(point, @"(\d+.\d+) (\d+.\d+)");
			var lon = match.Groups[2].Value;
			var lan = match.Groups[1].Value;
			
			string yandexMapPath = string.Format("https://static-maps.yandex.ru/1.x/?key={0}&ll={1},{2}&size=500,350&z=17&l=map&pt={1},{2},pm2rdm", config.YandexAPIKey, lon, lan);
			string googleMapPath = string.Format("https://maps.googleapis.com/maps/api/staticmap?center={1},{2}&zoom=18&size=500x350&markers=color:red|{1},{2}&language={3}&key={0}", config.GoogleAPIKey, lan, lon, CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
			try
			{
				WebClient wc = new WebClient();
                Stream imgStream = wc.OpenRead(config.UseKey == "yandex" ? yandexMapPath : googleMapPath);
				var image = System.Drawing.Image.FromStream(imgStream);
				if (image != null)
				{
					return image;
				}
			}
			catch (Exception e)
			{
				Log.Error("Cannot get map image. Error: ", e);
				return null;
			}
			return null;
		}

		/// <summary>
		/// Builds three template sections, MainData, VersionData and Parameters, and renders them
		/// with the embedded template; the period is resolved against generateDate again, so it
		/// matches the range used for the rows.
		/// </summary>
		public virtual PerpetuumSoft.Reporting.Components.IReportSource GetReportSource(DateTime generateDate)
		{
			var doc = new Dictionary<string, object>() ;
			doc.Add("MainData", new { Items = getReportData(generateDate).ToArray() });
			doc.Add("VersionData", new { Version = GetProductVersion() });
			doc.Add("Parameters", new TemplateParameters { StartDate = Period.GetFrom(generateDate), EndDate = Period.GetTo(generateDate) });
			using (var service = new ReportDocumentRenderer())
			{
				string template = TrafficLawsReport.getTemplateContent(TEMPLATE_FILE_PATH);

				var reportSource = service.RenderDocument(template, doc);
				// Slashes are replaced because the name is used as a document name; for example,
				// "Auto/TrafficLawsReport" becomes "Auto-TrafficLawsReport".
				reportSource.Document.Name = DisplayName.Replace('/', '-');

				return reportSource;
			}
		}

		/// <summary>
		/// For TEMPLATE_FILE_PATH, the resource key becomes
		/// "DRAREREX.Reporting.AutoPlugin.Templates.TrafficLawsReport.rst"; the whole template is
		/// read into one string.
		/// </summary>
		public static string getTemplateContent(string templateKey)
		{
			string key = "DRAREREX.Reporting.AutoPlugin." + templateKey;
			Assembly assembly = Assembly.GetExecutingAssembly();
			var data = assembly.GetManifestResourceStream(key);
			String content = (new StreamReader(data)).ReadToEnd();
			return content;
		}

		/// <summary>
		/// Only these two formats are offered, which matches the two branches in Generate.
		/// </summary>
		protected override IEnumerable<IReportFormat> GetAvailableFormats()
		{
			return new[] { ReportFormat.Xlsx, ReportFormat.Pdf };
		}

		/// <summary>
		/// Chooses the branch by the format's extension text, so only "pdf" goes through the
		/// rendered template, and every other extension goes to generateXLS.
		/// </summary>
		public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
		{
			if (reportFormat.Extension == "pdf")
			{
				var exporter = new ReportExporter();
				exporter.Export(GetReportSource(generateDate).Document, stream, reportFormat.Name); ;
			}
			else
			{
				generateXLS(stream,generateDate);
			}
		}



		/// <summary>
		/// Nine column widths, passed in order to OpenXmlCreator.
		/// </summary>
		protected List<int> getColumnWidth()
		{
			return new List<int>() { 30, 40, 30, 30, 30, 30, 30, 30, 30 };
		}

		/// <summary>
		/// Resolves the same period bounds as the PDF path and opens an OpenXmlCreator on the
		/// output stream with a localized sheet title and the widths from getColumnWidth; the using
		/// block disposes it before returning.
		/// </summary>
		protected void generateXLS(Stream stream,DateTime generateDate)
		{
		    DateTime startDate = Period.GetFrom(generateDate);
            DateTime endDate = Period.GetTo(generateDate);
			using (var xlsCreator = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"), getColumnWidth()))
			{

			}

		}
	}
}
