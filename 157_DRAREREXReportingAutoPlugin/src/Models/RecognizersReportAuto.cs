/*
 * Builds the vehicle-plate recognition report and adds vehicle-type filtering to it. Rows come
 * from storage through GetDataFromDatabase, which also works out photo paths on a secondary disk
 * store and a localized direction text, then caches the list. Export and Generate store the
 * period, number and recognizers in the cache, get the sorted rows back through GetCasheData, and
 * write them as PDF, Excel or semicolon-separated CSV. GenerateMultipleFiles splits large outputs
 * into numbered files by calling Export page by page. Photo size and the original-photo switch
 * come from app settings in both constructors, because GetObjectData does not serialize them.
 */
using DRAREREX.Utility.Settings;
namespace DRAREREX.Reporting.AutoPlugin.Models
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Security.Permissions;
    using System.Text;
    using System.Web;

    using Classes;

    using DRAREREX.Intellect.Auto.Models;
    using DRAREREX.Intellect.DataTypes;
    using DRAREREX.Localization;
    using DRAREREX.Reporting.Plugin;
    using DRAREREX.Reporting.Plugin.Attributes;
    using DRAREREX.Reporting.Plugin.Code;
    using DRAREREX.Reporting.Plugin.Helpers;
    using DRAREREX.Reporting.Plugin.Templating;
    using DRAREREX.Reporting.Utility;
    using DRAREREX.Utility;

    using Microsoft.Win32;

    using PerpetuumSoft.Reporting.Components;

using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "FB6C5971-5C80-4AC1-9A2C-B899951E34C7")]
    [AllowRole(Name = "AutoOperator")]
    public class RecognizersReportAuto : RecognizersReport
    {
        /// <summary>
        /// The report metadata attribute uses this name, so changing it changes how the report is
        /// registered.
        /// </summary>
        public const string REPORT_NAME = "Auto/RecognizersReport";
        /// <summary>
        /// Resource name of the template that generateReportPdf renders. getTemplateContent
        /// resolves it.
        /// </summary>
        private const string TEMPLATE_FILE_PATH = "Templates.RecognizerNumbers.rst";
        /// <summary>
        /// One key links the TreeView attribute on VehicleTypes to the entry
        /// InitializeAdditionalViewData adds. Both must use the same string or the tree gets no
        /// items.
        /// </summary>
        private const string VEHICLETYPES_VIEWDATA_KEY = "VehicleTypesValues";
        private const string USE_ORIGINAL_PHOTO_KEY = "UseOriginalRecognizedPhoto";

        /// <summary>
        /// App-setting keys for the largest size a photo is compressed to. A missing or non-integer
        /// value falls back to the defaults below.
        /// </summary>
        private const string PHOTO_WIDTH_KEY = "RecognizedPhotoWidth";
        private const string PHOTO_HEIGHT_KEY = "RecognizedPhotoHeight";

        private const int PHOTO_WIDTH_DEFAULT = 400;
        private const int PHOTO_HEIGHT_DEFAULT = 360;

        /// <summary>
        /// Set only in the constructors and never serialized. Deserialization reads them again from
        /// configuration.
        /// </summary>
        private readonly int _photoWidth;
        private readonly int _photoHeight;
        /// <summary>
        /// Only a setting that bool.TryParse accepts, "true" or "false" in any case, turns this on.
        /// The fallback "0", and also "1", fail to parse and leave it false.
        /// </summary>
        private readonly bool _useOriginalPhoto;
        
        /// <summary>
        /// Marked required for the tree picker. GetDataFromDatabase calls ToArray on it, so report
        /// generation needs it set.
        /// </summary>
        [TreeView(VEHICLETYPES_VIEWDATA_KEY, IsRequired = true)]
        [LocalizedDisplayName("Auto", "VehicleTypes")]
        public IEnumerable<string> VehicleTypes
        {
            get;
            set;
        }

        /// <summary>
        /// Normal construction path. The serialization constructor below repeats the same
        /// configuration reads.
        /// </summary>
        public RecognizersReportAuto(IEnumerable<string> vehicleTypes = null)
        {
            // Tells the host that the report can produce several files through
            // GenerateMultipleFiles.
            IsMultiFilesReport = true;
            VehicleTypes = vehicleTypes ?? null;

            // TryParse writes 0 to the out field when it fails, so the default has to be assigned
            // afterwards.
            if (!int.TryParse(ConfigurationManager.AppSettings[PHOTO_WIDTH_KEY], out _photoWidth))
            {
                _photoWidth = PHOTO_WIDTH_DEFAULT;
            }

            if (!int.TryParse(ConfigurationManager.AppSettings[PHOTO_HEIGHT_KEY], out _photoHeight))
            {
                _photoHeight = PHOTO_HEIGHT_DEFAULT;
            }

            var useOriginalPhoto = ConfigurationManager.AppSettings[USE_ORIGINAL_PHOTO_KEY] ?? "0";

            _useOriginalPhoto = false;
            bool.TryParse(useOriginalPhoto, out _useOriginalPhoto);
        }

        /// <summary>
        /// Turns every vehicle type in storage into a tree node. The id and the text are both the
        /// type string, and a node is pre-selected when VehicleTypes already holds that exact
        /// string. A null VehicleTypes leaves every node unselected.
        /// </summary>
        private IEnumerable<SelectTreeItem2> getVehicleTypesValues()
        {
            List<SelectTreeItem2> vehicleTypes =
                _storage.GetVehicleTypes().Select(i => new SelectTreeItem2
                {
                    text = i,
                    id = i,
                    state = new Dictionary<string, bool>
                    {
                        { "selected", VehicleTypes != null && VehicleTypes.Any(x => x == i) }
                    }
                }).ToList();
             
            return vehicleTypes;
        }

        /// <summary>
        /// Runs the base view data first, then adds the vehicle-type tree under the key the
        /// TreeView attribute expects.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            data.Add(VEHICLETYPES_VIEWDATA_KEY, getVehicleTypesValues());
        }

        /// <summary>
        /// Queries storage for recognized plates in the period and adds paths and texts that
        /// storage does not provide. The result is cached under "AutoReport.Data" for the later
        /// export steps.
        /// </summary>
        public override List<RecognizedGrid> GetDataFromDatabase(DateTime from, DateTime to, string findNumber, string[] recognizers)
        {
            // The secondary-storage switches are read from the registry on every call, so changes
            // take effect without a restart. The defaults 0 and "" apply when the value is
            // missing.
            var useSecondaryStorage = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\DRAREREX\\INTELLECT\\URMLPR", "LprDB.Use", 0);
            var pathSecondaryStorage =
                Microsoft.Win32.Registry.GetValue(
                    "HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\DRAREREX\\INTELLECT\\URMLPR",
                    "LprDB.Path", "");
            var isWriteSecondaryFrames = Microsoft.Win32.Registry.GetValue(
                    "HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\DRAREREX\\INTELLECT\\URMLPR", "WritesAllSecondaryFrames", "");

            // Only a registry value whose string form is exactly "1" turns a feature on. Any other
            // value, or no key at all, turns it off.
            var useSecondary = useSecondaryStorage != null && useSecondaryStorage.ToString() == "1";
            var useSecondaryFrames = isWriteSecondaryFrames != null && isWriteSecondaryFrames.ToString() == "1";
            var pathSecondary = pathSecondaryStorage != null ? pathSecondaryStorage.ToString() : "";

            // Both bounds are converted to UTC before the query, so callers pass local times.
            var result = _storage.GetNumbers(recognizers.ToList(), findNumber, VehicleTypes.ToArray().ToList(), from.ToUniversalTime(), to.ToUniversalTime()).ToList();
            foreach (var recognizedGrid in result)
            {
                if (useSecondary)
                {
                    // The file names join the row Id with a fixed suffix. The secondary frame uses
                    // FrameSecondaryId instead, so it can point to a different record.
                    var imageNumber = recognizedGrid.Id + "_Plate_Numbers.jpg";
                    var imageFrame = recognizedGrid.Id + "_Frames.jpg";
                    var imageFrameSecondary = recognizedGrid.FrameSecondaryId + "_FramesSecondary.jpg";

                    // Secondary storage has one folder per UTC minute. For example, a row at 14:05
                    // UTC on day 07 of month 03 resolves to pathSecondary\year\03\07\14\05. Using
                    // local time here would point to the wrong folder.
                    var utc = recognizedGrid.Date.ToUniversalTime();
                    var directory = Path.Combine(pathSecondary, 
                          utc.Year.ToString(), 
                          utc.ToString("MM"), 
                          utc.ToString("dd"),
                          utc.ToString("HH"),
                          utc.ToString("mm"));
                    recognizedGrid.PhotoNumberPath = Path.Combine(directory, imageNumber);
                    recognizedGrid.PhotoFramePath = Path.Combine(directory, imageFrame);
                    // The secondary-frame path is set only when the registry says all secondary
                    // frames are written. Otherwise it stays as storage returned it.
                    if (useSecondaryFrames)
                    {
                        recognizedGrid.PhotoPathFrameSecondary = Path.Combine(directory, imageFrameSecondary);
                    }
                }

                // The direction text comes from the "Auto" localization section, with the numeric
                // enum value added to the key. For example, Direct with value 1 looks up
                // "DirectMove_1".
                recognizedGrid.DirectText = SharpShooterMultiLanguage.GetInstance().GetString(
                    "Auto",
                    "DirectMove_" + ((int)recognizedGrid.Direct));
            }

            addCashe("AutoReport.Data", result);

            return result;
          
        }
        
        /// <summary>
        /// Deserialization constructor. It restores VehicleTypes under the name GetObjectData used,
        /// and re-reads the photo settings, which are not part of the serialized state.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected RecognizersReportAuto(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            IsMultiFilesReport = true;
            // GetMemberName builds the key from the property name, so renaming VehicleTypes
            // changes the key on both the writing side and the reading side.
            VehicleTypes = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => VehicleTypes), typeof(IEnumerable<string>));

            if (!int.TryParse(ConfigurationManager.AppSettings[PHOTO_WIDTH_KEY], out _photoWidth))
            {
                _photoWidth = PHOTO_WIDTH_DEFAULT;
            }

            if (!int.TryParse(ConfigurationManager.AppSettings[PHOTO_HEIGHT_KEY], out _photoHeight))
            {
                _photoHeight = PHOTO_HEIGHT_DEFAULT;
            }

            var useOriginalPhoto = ConfigurationManager.AppSettings[USE_ORIGINAL_PHOTO_KEY] ?? "0";

            _useOriginalPhoto = false;
            bool.TryParse(useOriginalPhoto, out _useOriginalPhoto);
        }

        /// <summary>
        /// Adds VehicleTypes to the base serialized state. Its key must match the one the
        /// serialization constructor reads.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => VehicleTypes), VehicleTypes);
        }
       
        /// <summary>
        /// Applies the grid filters to the cached rows. The date rule is done here, the number rule
        /// is changed for the UI language first, and FilterData handles the rest. A non-empty
        /// FindNumber then replaces the result with the exact-number matches.
        /// </summary>
        protected override void filtration(ref List<RecognizedGrid> data, JqGridFilter filters)
        {
            IEnumerable<RecognizedGrid> temp = data;
            JqGridFilterRule numberFilter;
            numberFilter = filters.GetFieldRule("Number");                
            var dateFilter = filters.GetFieldRule("Date");
            if (dateFilter != null)
            {
                // The date rule is expected in the form "dd MMM HH:mm - dd MMM HH:mm". Both halves
                // are parsed in the current culture, and because the format has no year, the
                // current year is used. If either half fails to parse, the date range is ignored.
                var dates = dateFilter.data.Split(new char[] {'-'});
                DateTime from, to;
                if (DateTime.TryParseExact(dates[0].Trim(), "dd MMM HH:mm", CultureInfo.CurrentCulture,
                                            DateTimeStyles.AssumeLocal, out from) &&
                    DateTime.TryParseExact(dates[1].Trim(), "dd MMM HH:mm", CultureInfo.CurrentCulture,
                                            DateTimeStyles.AssumeLocal, out to))
                {
                    temp = temp.Where(s => s.Date >= from && s.Date <= to);
                }
            }

            if (numberFilter != null)
            {
                // When Persian or Arabic is the UI language, each character of the typed number
                // goes through TextConverter.toArabic. This lets it compare with stored numbers in
                // that script before FilterData runs.
                if (SettingsConfig.IsPersianLanguageUse || SettingsConfig.IsArabicLanguageUse)
                {
                    var convert = "";
                    foreach (char ch in numberFilter.data)
                        convert += TextConverter.toArabic(ch);
                    numberFilter.data = convert;
                }
            }

            data = filters.FilterData(temp.ToList());

            if (!String.IsNullOrEmpty(FindNumber))
            {
                data = temp.Where(q => q.Number == FindNumber).ToList();
            }
        }

        /// <summary>
        /// Caches the request parameters, fetches the filtered rows sorted by date descending, and
        /// writes one page in the requested format. Format names are compared exactly, so any other
        /// name returns an empty stream.
        /// </summary>
        public override MemoryStream Export(string[] recognizers, string findNumber, DateTime @from, DateTime to,
                                            string reportFormat, JqGridFilter filter, int page = 0,
                                            int pageSize = 1000)
        {
            addCashe("AutoReport.PeriodFrom", @from);
            addCashe("AutoReport.PeriodTo", to);
            addCashe("AutoReport.FindNumber", String.IsNullOrEmpty(findNumber) ? "" : findNumber);
            addCashe("AutoReport.Recognizers", recognizers);
            var data = GetCasheData(@from, to, findNumber, recognizers, "Date", "desc", filter);

            var stream = new MemoryStream();

            if (reportFormat == "PDF" || reportFormat == "Pdf")
            {
                // The page uses skip and take. For example, page 2 with pageSize 1000 covers rows
                // 2001 to 3000.
                generateReportPdf(stream, reportFormat, data.Skip(page * pageSize).Take(pageSize).ToList(), @from, to);
            }
            else if (reportFormat == "Excel" || reportFormat == "Excel2007" || reportFormat == "XLSX")
            {
                generateReportXlsxTable(stream, data.Skip(page * pageSize).Take(pageSize).ToList(), @from, to);
            }
            else if (reportFormat == "Csv")
            {
                generateCsv(stream, data.Skip(page * pageSize).Take(pageSize).ToList());
            }

            return stream;
        }

        /// <summary>
        /// Writes the whole period for a scheduled run with no paging. The period bounds come from
        /// generateDate, and a format outside the listed ones writes nothing.
        /// </summary>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            var from = this.Period.GetFrom(generateDate);
            var to = this.Period.GetTo(generateDate);

            addCashe("AutoReport.PeriodFrom", from);
            addCashe("AutoReport.PeriodTo", to);
            addCashe("AutoReport.FindNumber", String.IsNullOrEmpty(FindNumber) ? "" : FindNumber);
            addCashe("AutoReport.Recognizers", Recognizers);
            var data = GetCasheData(from, to, FindNumber, this.Recognizers.ToArray(), "Date", "desc");

            if (reportFormat == ReportFormat.Pdf)
            {
                generateReportPdf(stream, reportFormat.Name, data, from, to);
            }
            else if (reportFormat == ReportFormat.Xlsx || reportFormat == ReportFormat.Excel97)
            {
                generateReportXlsxTable(stream, data, from, to);
            }
            else if (reportFormat == ReportFormat.Csv)
            {
                generateCsv(stream, data);
            }
        }

        /// <summary>
        /// Writes one file per page and returns their paths. The page size comes from the
        /// "ReportsWithPhotoPdfPageSize" setting, because photo reports get large.
        /// </summary>
        public override IEnumerable<string> GenerateMultipleFiles(IReportFormat reportFormat, DateTime generateDate, string filePathPrefix)
        {
            int pageSize;
            // if wrong configuration, set default value 1000.
            if (!int.TryParse(ConfigurationManager.AppSettings["ReportsWithPhotoPdfPageSize"], out pageSize))
            {
                pageSize = 1000;
            }

            var files = new List<string>();

            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            var count = GetCasheData(from, to, FindNumber, this.Recognizers.ToArray(), "Date", "desc").Count();
            // Integer division plus the inclusive loop gives pageCount + 1 files. For example,
            // 2500 rows with pageSize 1000 give pages 0, 1 and 2, named prefix_1-1000,
            // prefix_1001-2000 and prefix_2001-3000.
            var pageCount = count / pageSize;
            for (var page = 0; page <= pageCount; page++)
            {
                string filePath = filePathPrefix + "_" + (page * pageSize + 1) + "-" + ((page + 1) * pageSize) + "." + reportFormat.Extension;
                // FileMode.Create overwrites any file that already exists under the same name.
                using (var reportFile = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite))
                {
                    using (var stream = Export(this.Recognizers.ToArray(), this.FindNumber, @from, to, reportFormat.Name, null, page, pageSize))
                    {
                        // Export leaves the stream positioned at its end, so it is rewound before
                        // copying.
                        stream.Position = 0;
                        stream.CopyTo(reportFile);
                    }
                }
                files.Add(filePath);
            }

            return files;
        }

        /// <summary>
        /// Writes a header row and then one row per record. Each field ends with ";", including the
        /// last one, and the header order matches the row order.
        /// </summary>
        protected void generateCsv(Stream stream, List<RecognizedGrid> data)
        {
            var builder = new StringBuilder();
            builder.Append(SharpShooterMultiLanguage.GetInstance().GetString("Auto", "VehicleType") + ";");
            builder.Append(SharpShooterMultiLanguage.GetInstance().GetString("Auto", "MarkTS") + ";");
            builder.Append(Resources.GridColumnNumber + ";");
            builder.Append(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Validity", "Validity") + ";");
            builder.Append(Resources.GridColumnDate + ";");
            builder.Append(SharpShooterMultiLanguage.GetInstance().GetString("Auto", "DirectMove") + ";");
            builder.Append(Resources.GridColumnDetectorNname + ";");
            builder.Append(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Speed") + ";");
            builder.Append(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Comment") + ";");
            builder.Append(SharpShooterMultiLanguage.GetInstance().GetString("Auto", "Category") + ";");
            builder.Append(SharpShooterMultiLanguage.GetInstance().GetString("Auto", "Color") + ";");
            builder.Append(Environment.NewLine);
            
            foreach (var item in data)
            {
                builder.Append(item.TypeAutoText + ";");
                builder.Append(item.BrandAndModel + ";");
                builder.Append(item.Number + ";");
                builder.Append(item.Validity + ";");
                builder.Append(item.Date.ToString(DateTimeFormat.DateShortAndTimeShort) + ";");
                builder.Append(item.DirectText + ";");
                builder.Append(item.DetectorName + ";");
                builder.Append(item.Speed + ";");
                builder.Append(item.Comment + ";");
                builder.Append(item.CategoryText + ";");
                builder.Append(item.ColorText + ";");
                builder.Append(Environment.NewLine);
            }

            // Encoding.Default is the system code page, so the bytes depend on the machine that
            // builds the file.
            var data1 = System.Text.Encoding.Default.GetBytes(builder.ToString());
            stream.Write(data1, 0, data1.Length);                
        }
       
        /// <summary>
        /// Column widths passed to OpenXmlCreator.
        /// </summary>
        internal List<int> getColumnWidth()
        {
            return new List<int>() { 20, 15, 15, 35, 45 };
        }

        /// <summary>
        /// Loads the photos for one row before PDF rendering. In-memory bytes come first and a file
        /// path is the fallback. Unless _useOriginalPhoto is set, the plate and frame photos are
        /// compressed to the configured width and height.
        /// </summary>
        private void addImages(RecognizedGrid item)
        {
            if (item.PhotoNumberByte != null)
            {
                var streamNumber = new MemoryStream(item.PhotoNumberByte);

                // The compressed result comes back as Base64, so it is decoded to bytes before
                // building the Image.
                string base64Image = _useOriginalPhoto ? Convert.ToBase64String(streamNumber.ToArray()) : ImageHelper.CompressImageAndConvertToBase64(streamNumber.ToArray(), _photoWidth, _photoHeight, 10);
                var imageBytes = Convert.FromBase64String(base64Image);

                // This stream is left open on purpose, because GDI+ needs the source stream for as
                // long as the Image is in use.
                var ms = new MemoryStream(imageBytes, 0, imageBytes.Length);
                item.PhotoNumberImage = Image.FromStream(ms);

            }
            else if (!string.IsNullOrEmpty(item.PhotoNumberPath) && File.Exists(item.PhotoNumberPath))
            {
                // Image.FromFile locks the file until the image is disposed. Copying into memory
                // and disposing the image releases that lock.
                using (var wstream1 = Image.FromFile(item.PhotoNumberPath))
                using (var streamNumber = new MemoryStream())
                {
                    wstream1.Save(streamNumber, wstream1.RawFormat);
                    string base64Image = _useOriginalPhoto ? Convert.ToBase64String(streamNumber.ToArray()) : ImageHelper.CompressImageAndConvertToBase64(streamNumber.ToArray(), _photoWidth, _photoHeight, 10);

                    var imageBytes = Convert.FromBase64String(base64Image);

                    var ms = new MemoryStream(imageBytes, 0, imageBytes.Length);
                    item.PhotoNumberImage = Image.FromStream(ms, true);
                }
            }

            // The frame photo is kept as a Base64 string, not as an Image, for the template to
            // use.
            if (item.PhotoFrameByte != null)
            {                
                item.PhotoBase64 = _useOriginalPhoto ? Convert.ToBase64String(item.PhotoFrameByte) : ImageHelper.CompressImageAndConvertToBase64(item.PhotoFrameByte, _photoWidth, _photoHeight, 10);
            }
            else if (!string.IsNullOrEmpty(item.PhotoFramePath) && File.Exists(item.PhotoFramePath))
            {
                using (var wstream = Image.FromFile(item.PhotoFramePath))
                using (var streamFrame = new MemoryStream())
                {
                    wstream.Save(streamFrame, wstream.RawFormat);
                    item.PhotoBase64 = _useOriginalPhoto ? Convert.ToBase64String(streamFrame.ToArray()) : ImageHelper.CompressImageAndConvertToBase64(streamFrame.ToArray(), _photoWidth, _photoHeight, 10);
                }
            }

            // The secondary frame is loaded as it is, without compression or the original-photo
            // switch.
            if (item.PhotoByteFrameSecondary != null)
            {
                var streamSecondary = new MemoryStream(item.PhotoByteFrameSecondary);
                item.PhotoImageFrameSecondary = Image.FromStream(streamSecondary);
            }
            else if (!string.IsNullOrEmpty(item.PhotoPathFrameSecondary) && File.Exists(item.PhotoPathFrameSecondary))
            {
                item.PhotoImageFrameSecondary = Image.FromFile(item.PhotoPathFrameSecondary);
            }

        }

        /// <summary>
        /// Loads the images for every row first, so the template sees them. It then renders the
        /// template with the rows, the period and the photo size, and exports the document in the
        /// named format.
        /// </summary>
        internal void generateReportPdf(Stream stream, string reportFormat, List<RecognizedGrid> data, DateTime from, DateTime to)
        {
            foreach (var item in data)
            {
                addImages(item);
            }

            // The template reads these parameters by their key names "Data", "Parameters" and
            // "Image".
            IDictionary<string, object> parameters = new Dictionary<string, object>
            {
                {"Data", data},
                {"Parameters", new TemplateParameters
                {
                    StartDate = from,
                    EndDate = to
                }},
                {"Image", new { Width = _photoWidth, Height = _photoHeight }}
            };

            IReportSource report;
            // The renderer is disposed once rendering finishes, and the rendered report is kept
            // for export.
            using (var reportDocumentGenerator = new ReportDocumentRenderer())
            {
                var content = this.getTemplateContent(TEMPLATE_FILE_PATH);
                report = reportDocumentGenerator.RenderDocument(content, parameters);
            }

            var exporter = new ReportExporter();
            exporter.Export(report.Document, stream, reportFormat);
        }

        /// <summary>
        /// Writes a title row, a period row, a header row and then one row per record, with columns
        /// in the same order as the CSV.
        /// </summary>
        internal void generateReportXlsxTable(Stream stream, List<RecognizedGrid> data, DateTime from, DateTime to)
        {

            using (var writer = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"), getColumnWidth()))
            {

                writer.OpenRow();
                writer.addMergeCellElement(1, 0, 7);
                writer.AddHeaderCell(this.DisplayName, 6);
                writer.CloseRow();
                
                writer.OpenRow();
                // The period uses the full date-and-time format, while the data rows use
                // DateShortAndTime.
                writer.AddCell(string.Format(Resources.DateIntervalFromTo, from.ToString(DateTimeFormat.DateAndTime), to.ToString(DateTimeFormat.DateAndTime)), 7, 5);
                writer.CloseRow();
                
                writer.OpenRow();
                writer.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Auto", "VehicleType"));
                writer.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Auto", "MarkTS"));
                writer.AddHeaderCell(Resources.GridColumnNumber);
                writer.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Validity", "Validity"));
                writer.AddHeaderCell(Resources.GridColumnDate);
                writer.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Auto", "DirectMove"));
                writer.AddHeaderCell(Resources.GridColumnDetectorNname);
                writer.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Speed"));
                writer.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Comment"));               
                writer.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Auto", "Category"));
                writer.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Auto", "Color"));
                writer.CloseRow();

                foreach (var item in data)
                {
                    writer.OpenRow();
                    writer.AddCell(item.TypeAutoText);
                    writer.AddCell(item.BrandAndModel);
                    writer.AddCell(item.Number);
                    writer.AddCell(item.Validity);
                    writer.AddCell(item.Date.ToString(DateTimeFormat.DateShortAndTime));
                    writer.AddCell(item.DirectText);
                    writer.AddCell(item.DetectorName);
                    // A null speed is written as the localized "Unknow" string from the "Shared"
                    // section.
                    writer.AddCell(item.Speed != null ? item.Speed.Value.ToString() : SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Unknow"));
                    writer.AddCell(item.Comment);
                    writer.AddCell(item.CategoryText);
                    writer.AddCell(item.ColorText);
                    writer.CloseRow();
                }

            }
        }
    }
}
