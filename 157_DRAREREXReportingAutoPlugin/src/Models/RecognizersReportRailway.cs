/*
 * Builds the railway variant of the recognizers report. It reads license-plate storage settings
 * from the registry and loads recognized numbers, with their control-sum results, for the chosen
 * recognizers and period. When file storage is enabled, it derives image file paths from each
 * record's UTC timestamp. The rows are passed to addCashe, and Export and Generate later obtain
 * rows through GetCasheData sorted by Date descending. Non-Excel output loads the photos into each
 * row and renders them through a template, while Excel output writes a six-column OpenXML table
 * directly. Grid filtering narrows to one calendar day and converts number-filter characters for
 * Persian or Arabic settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Caching;
using System.Runtime.Serialization;
using DRAREREX.Intellect.Auto;
using DRAREREX.Intellect.Auto.Models;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Localization;
using DRAREREX.Logging;
using DRAREREX.Reporting.AutoPlugin.Classes;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using Microsoft.Win32;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using PerpetuumSoft.Reporting.Export;
using PerpetuumSoft.Reporting.Export.Pdf;


using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
using DRAREREX.Utility.Settings;
using DRAREREX.Reporting.Plugin.Templating;
namespace DRAREREX.Reporting.AutoPlugin.Models
{
    /// <summary>
    /// Отчет о распознавателях
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = "Railway/RecognizersReport", Guid = "37978B1E-192C-4D6C-8C8B-CEAD595BB696")]
    [AllowRole(Name = "AutoOperator")]
    public class RecognizersReportRailway : RecognizersReport
    {
        /// <summary>
        /// Название отчета
        /// </summary>
        public new const string REPORT_NAME = "Railway/RecognizersReport";

        /// <summary>
        /// Расположение файла шаблона
        /// </summary>
        private const string TEMPLATE_FILE_PATH = "Templates.RecognizerNumbersRailway.rst";

        /// <summary>
        /// ширина изображения
        /// </summary>
        private const int PHOTO_WIDTH_DEFAULT = 400;

        /// <summary>
        /// высота изображения
        /// </summary>
        private const int PHOTO_HEIGHT_DEFAULT = 360;



        /// <summary>
        /// конструктор
        /// </summary>
        public RecognizersReportRailway()
        {
        }

        

        /// <summary>
        /// получить данные из БД
        /// </summary>
        /// <param name="from">начало периода</param>
        /// <param name="to">конец периода</param>
        /// <param name="findNumber">маска номера</param>
        /// <param name="recognizers">список распознавателей</param>
        public override List<RecognizedGrid> GetDataFromDatabase(DateTime from, DateTime to, string findNumber,
            string[] recognizers)
        {
            // Registry.GetValue returns null when the key itself is absent and the supplied
            // default when only the value is absent, so each of the three results is null-checked
            // below.
            var record = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\DRAREREX\INTELLECT\URMLPR",
                "LprDB.Use",
                0);
            var serverPath = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\DRAREREX\INTELLECT\URMLPR",
                "LprDB.Path",
                "");
            var updateWritesAllSecondaryFrames = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\DRAREREX\INTELLECT\URMLPR",
                        "WritesAllSecondaryFrames",
                "");

            // Only the exact text "1" enables file storage; the default 0, any other value or a
            // missing key all leave paths unset.
            Boolean isFileStorage = (record != null && (record.ToString() == "1"));
            Boolean isWritesAllSecondaryFrames = (updateWritesAllSecondaryFrames != null && (updateWritesAllSecondaryFrames.ToString() == "1"));//ключ в реестре,записывать все остальные кадры из холдера
            string currentServerPatch = serverPath != null ? serverPath.ToString() : "";

            // The storage call does the period, mask and recognizer selection; this loop only adds
            // file paths to the rows it returns.
            var data = _storage.GetNumbersWithControlSumm(recognizers.ToList(), findNumber, from, to).ToList();
            foreach (var item in data)
            {
                if (isFileStorage)
                {
                    // The plate and secondary names upper-case the id text, while the frame name
                    // uses Id as it is formatted, so both forms must match the names on disk.
                    var photoNumberName = item.Id.ToString().ToUpper() + "_Plate_Numbers.jpg";
                    var photoFrameName = item.Id + "_Frames.jpg";
                    var photoFrameSecondaryName = item.FrameSecondaryId.ToString().ToUpper() + "_FramesSecondary.jpg";

                    var date = item.Date.ToUniversalTime();
                    // Folders are laid out as server path\year\MM\dd\HH\mm in UTC, e.g. a record
                    // at 09:05 UTC lands under ...\09\05, so a local-time date would point at the
                    // wrong folder.
                    var filePath = Path.Combine(currentServerPatch, date.Year.ToString(), date.ToString("MM"), date.ToString("dd"), date.ToString("HH"), date.ToString("mm"));

                    item.PhotoNumberPath = Path.Combine(filePath, photoNumberName);
                    item.PhotoFramePath = Path.Combine(filePath, photoFrameName);
                    // Without this flag PhotoPathFrameSecondary keeps whatever the storage
                    // returned, so secondary frames are only located on disk when the registry
                    // says they were all written.
                    if (isWritesAllSecondaryFrames)//нужно ли загружать путь вторичного кадра в грид из базы(БД,реестр),чтобы картинка не грузилась лишний раз из базы данных
                    {
                        item.PhotoPathFrameSecondary = Path.Combine(filePath, photoFrameSecondaryName);
                    }
                }
            }

            // The list is passed to addCashe under the key "AutoReport.Data" before it is
            // returned.
            addCashe("AutoReport.Data", data);
            return data;
        }
        /// <summary>
        /// Метод фильтрации
        /// </summary>
        /// <param name="data">Данные</param>
        /// <param name="filters">Фильтры</param>
        protected override void filtration(ref List<RecognizedGrid> data, JqGridFilter filters)
        {
            var filteredData = data.AsEnumerable();
            var fNumber = filters.GetFieldRule("Number");
            var fDate = filters.GetFieldRule("Date");

            if (fDate != null)
            {
                DateTime dtFrom;
                var format = DateTimeFormat.Date;
                // The day text must match DateTimeFormat.Date in the current culture; if it does
                // not parse, the date rule is skipped silently and no date narrowing happens.
                var parsed = DateTime.TryParseExact(fDate.data, format, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.AssumeLocal, out dtFrom);
                if (parsed)
                {
                    // The range runs from midnight of the parsed day to 23:59:59 of the same day.
                    var dtTo = dtFrom.Add(new TimeSpan(23, 59, 59));
                    filteredData = filteredData.Where(s => s.Date >= dtFrom && s.Date <= dtTo);
                }
            }
            if (fNumber != null)
            {
                // The rule's data is overwritten in place, so the FilterData call below matches
                // numbers against the converted characters rather than the typed ones.
                if (SettingsConfig.IsPersianLanguageUse || SettingsConfig.IsArabicLanguageUse)
                {
                    string converted = "";
                    foreach (char s in fNumber.data)
                    {
                        // Each character is converted separately with TextConverter.toArabic and
                        // appended to the result.
                        converted += TextConverter.toArabic(s);
                    }
                    fNumber.data = converted;
                }
            }
            // The day narrowing is applied first, then the filter object's own rules run on the
            // resulting list and replace the caller's list through ref.
            data = filters.FilterData(filteredData.ToList());
        }

        /// <summary>
        /// Экспорт данных отчёта в документ заданного типа
        /// </summary>
        /// <param name="recognizers">массив рапознавателей в виде строки</param>
        /// <param name="findNumber">маска номера</param>
        /// <param name="from">начало выборки</param>
        /// <param name="to">конец выборки</param>
        /// <param name="format">тип документо</param>
        /// <param name="filter">фильтр</param>
        /// <param name="page">текущая страница</param>
        /// <param name="pageSize">размер страницы</param>
        /// <returns>поток данных</returns>
        public override MemoryStream Export(string[] recognizers, string findNumber, DateTime from, DateTime to, string foramt, JqGridFilter filter, int page = 0, int pageSize = 1000)
        {
            // Rows come sorted by Date descending with the grid filter applied, so the export
            // follows what the grid shows.
            var data = GetCasheData(from, to, findNumber, recognizers, "Date", "desc", filter);
            var stream = new MemoryStream();

            // Only the exact string "Excel" takes the table path; any other format name is handed
            // to ReportExporter together with the template-rendered document.
            if (foramt == "Excel")
            {
                generateReportXlsxTable(stream, data, from, to);
            }
            else
            {
                var exporter = new ReportExporter();
                exporter.Export(getReportSource(data, from, to).Document, stream, foramt);
            }
            return stream;
        }

        /// <summary>
        /// Получение компонента для Генерации отчёта pdf или просмотра отчёта
        /// </summary>
        /// <param name="generateDate">Дата для получения необходимой выборки из журнала</param>
        /// <param name="filter">фильтры</param>
        /// <returns>Возвращает компонент для отчёта</returns>
        private IReportSource getReportSource(DateTime generateDate, JqGridFilter filter = null)
        {
            // The period bounds come from Period for the generation date, and the number mask and
            // recognizers come from the report's own FindNumber and Recognizers settings.
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            var data = GetCasheData(from, to, FindNumber, Recognizers.ToArray(), "Date", "desc", filter);
            return getReportSource(data, from, to);
        }

        /// <summary>
        /// Получение компонента для Генерации отчёта pdf или просмотра отчёта
        /// </summary>
        /// <param name="data">Данные необходимые для заполнения отчёта</param>
        /// <returns>Возвращает компонент для отчёта</returns>
        private IReportSource getReportSource(List<RecognizedGrid> data, DateTime from, DateTime to)
        {
            foreach (var item in data)
            {
                // For each image, bytes already on the row take priority and the file path is only
                // a fallback; when neither exists, the image field is left as it was.
                if (item.PhotoNumberByte != null)
                {
                    // The stream is not disposed because Image.FromStream needs its stream to stay
                    // open for as long as the image is used.
                    var ms = new MemoryStream(item.PhotoNumberByte);
                    item.PhotoNumberImage = System.Drawing.Image.FromStream(ms);
                }
                else if (!String.IsNullOrEmpty(item.PhotoNumberPath) && File.Exists(item.PhotoNumberPath))
                {
                    item.PhotoNumberImage = System.Drawing.Image.FromFile(item.PhotoNumberPath);
                }

                if (item.PhotoFrameByte != null)
                {
                    // The frame is compressed to at most 400 by 360 through the
                    // PHOTO_WIDTH_DEFAULT and PHOTO_HEIGHT_DEFAULT constants and stored as Base64
                    // text for the template.
                    item.PhotoBase64 = ImageHelper.CompressImageAndConvertToBase64(item.PhotoFrameByte,
                                PHOTO_WIDTH_DEFAULT, PHOTO_HEIGHT_DEFAULT, 10);
                }
                else if (!String.IsNullOrEmpty(item.PhotoFramePath) && File.Exists(item.PhotoFramePath))
                {
                    // The file image is re-encoded in its own format into memory and then
                    // disposed, so only the compressed Base64 copy remains on the row.
                    using(var photo = System.Drawing.Image.FromFile(item.PhotoFramePath))
                    using (var ms = new MemoryStream())
                    {
                        photo.Save(ms, photo.RawFormat);
                        item.PhotoBase64 = ImageHelper.CompressImageAndConvertToBase64(ms.ToArray(), PHOTO_WIDTH_DEFAULT, PHOTO_HEIGHT_DEFAULT, 10);
                    }
                }
                if (item.PhotoByteFrameSecondary!=null)
                {
                    var ms = new MemoryStream(item.PhotoByteFrameSecondary);
                    item.PhotoImageFrameSecondary = System.Drawing.Image.FromStream(ms);
                }
                else if (!String.IsNullOrEmpty(item.PhotoPathFrameSecondary) && File.Exists(item.PhotoPathFrameSecondary))
                {
                    item.PhotoImageFrameSecondary = System.Drawing.Image.FromFile(item.PhotoPathFrameSecondary);
                }
            }

            // The template reads its rows from the "Data" key and its period from the "Parameters"
            // key, so these names must match the template.
            var dataSource = new Dictionary<string, object>
            {
                {"Data", data},
                {"Parameters", new TemplateParameters {StartDate = from, EndDate = to}}
            };
            using (var render = new ReportDocumentRenderer())
            {
                string template;
                // The template content is read from TEMPLATE_FILE_PATH through getTemplateContent.
                template = getTemplateContent(TEMPLATE_FILE_PATH);
                IReportSource report = render.RenderDocument(template, dataSource);
                // Slashes become dashes, e.g. a display name "A/B" becomes "A-B", keeping the
                // document name free of path separators.
                report.Document.Name = DisplayName.Replace('/', '-');
                return report;
            }
        }

        /// <summary>
        /// Генерации файла отчёта
        /// </summary>
        /// <param name="stream">Поток для записи отчёта</param>
        /// <param name="reportFormat">Формат отчёта</param>
        /// <param name="generateDate">Дата по которой формируется отчёт</param>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            // Only the "pdf" and "csv" extensions go through the template renderer; every other
            // extension falls through to the Excel table.
            if (reportFormat.Extension == "pdf" || reportFormat.Extension == "csv")
            {
                var exporter = new ReportExporter();
                exporter.Export(getReportSource(generateDate).Document, stream, reportFormat.Name);
            }
            else
            {
                var from = Period.GetFrom(generateDate);
                var to = Period.GetTo(generateDate);
                // No grid filter is passed here, so scheduled output covers every row in the
                // period that matches FindNumber and Recognizers.
                var data = GetCasheData(from, to, FindNumber, Recognizers.ToArray(), "Date", "desc", null);
                generateReportXlsxTable(stream, data, from, to);
            }
        }

        /// <summary>
        /// There are six widths, one for each table column in the order the header cells are added.
        /// </summary>
        internal List<int> getColumnWidth()
        {
            return new List<int>() { 20, 15, 15, 35, 45, 25 };
        }
        internal void generateReportXlsxTable(Stream stream, List<RecognizedGrid> data, DateTime from, DateTime to)
        {
            // The three status strings are looked up once before the loop and reused for every
            // row.
            var Unknow = SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Unknow");
            var Success = SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Success");
            var UnSuccess = SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "UnSuccess");
            using (var builder = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance(null).GetString("GridColumn", "Data"), getColumnWidth()))
            {
                // The first row holds the report name as a header cell spanning the six columns.
                builder.OpenRow();
                builder.addMergeCellElement(1, 0, 6);
                builder.AddHeaderCell(DisplayName, 6);
                builder.CloseRow();
                
                builder.OpenRow();
                // The second row states the period from and to in DateAndTime format.
                builder.AddCell(string.Format(Resources.DateIntervalFromTo, from.ToString(DRAREREX.Reporting.Plugin.Code.DateTimeFormat.DateAndTime), to.ToString(DRAREREX.Reporting.Plugin.Code.DateTimeFormat.DateAndTime)), 7, 6);
                builder.CloseRow();

                // The header order here must match the cell order in each data row below and the
                // widths from getColumnWidth.
                builder.OpenRow();
                builder.AddHeaderCell(Resources.GridColumnNumber);
                builder.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("GridColumn", "Validity", "Validity"));
                builder.AddHeaderCell(Resources.GridColumnDate);
                builder.AddHeaderCell(Resources.GridColumnDetectorNname);
                builder.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("GridColumn", "Speed"));
                builder.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("DRAREREX.Reporting.Railway", "CheckcontrolSumm"));
                builder.CloseRow();

                foreach (var item in data)
                {
                    builder.OpenRow();
                    builder.AddCell(item.Number, 2);
                    builder.AddCell(item.Validity, 2);
                    builder.AddCell(item.Date.ToString(DateTimeFormat.DateShortAndTime), 2);
                    builder.AddCell(item.DetectorName, 2);
                    // A missing speed is written as the localized "Unknow" text instead of an
                    // empty cell.
                    builder.AddCell(item.Speed != null ? item.Speed.Value.ToString() : Unknow, 2);
                    // There are three outcomes: no control-sum value gives Unknow, true gives
                    // Success, and false gives UnSuccess.
                    builder.AddCell(!item.ControlSumm.HasValue ? Unknow : item.ControlSumm.Value ? Success : UnSuccess, 2);
                    builder.CloseRow();
                }
            }
        }
    }
}
