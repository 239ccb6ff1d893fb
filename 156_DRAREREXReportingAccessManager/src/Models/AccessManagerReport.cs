/*
 * Abstract base for Access Manager reports: it keeps a work-time storage and a reporting Period,
 * serializes only the Period, and turns data from subclasses into an exported document. Generate
 * asks the subclass for a DataSet, template parameters and a template resource name. For Xlsx it
 * writes a two-row header through OpenXmlCreator and then calls the subclass's table writer. For
 * any other format it renders the template with the data and hands the result to ReportExporter.
 * After deserialization the storage has to come from the StreamingContext, because it is not
 * stored with the report.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Web;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Reporting.AccessManager.Code;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using DRAREREX.Framework.BaseUtils;
using Guard = DRAREREX.Utility.Guard;

namespace DRAREREX.Reporting.AccessManager.Models
{
    /*Суперкласс всех отчетов Access Manager*/
    /*Отвечает за генерацию отчета и экпорта в различные форматы*/
    /*Получает при создании ссылку на хранилище, и при генерации получает данные*/
    [Serializable]
    [AllowRoleAttribute(Name = "AccessManagerOperator")]
    public abstract class AccessManagerReport : ReportBase
    {
        // ключ для доступных типов периодов
        private const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";

        // ссылка на хранилище данных необходимый для генерации данных для данного отчета
        protected  IWorkTimeStorage _storage;



        protected AccessManagerReport(IWorkTimeStorage storage)
        {
            // The storage goes through ArgumentNotNull before being kept for subclasses to query;
            // Period starts as a fresh DateTimePeriod, so it is never null after construction.
            _storage = storage.ArgumentNotNull("storage");
            Period = new DateTimePeriod();
        }

       // Вызывается при десериализации
        protected AccessManagerReport(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            info.ArgumentNotNull("info");

            // Уникальная ссылка на хранилище получается из только что созданного контекста
            _storage = (IWorkTimeStorage)context.Context;
            // Whoever deserializes must put an IWorkTimeStorage into StreamingContext.Context. A
            // null context reaches this check, while an object of another type makes the cast
            // above throw InvalidCastException.
            Guard.Verify(_storage != null, "context.Context value should has reference to IAccessManagerStorage instance.");

            // The key is built from the Period member name in the same way as in GetObjectData, so
            // both sides stay matched if the property is renamed.
            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData (si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
        }


        /// <summary>
        /// Only these two formats are offered, and Generate gives Xlsx its own writing path.
        /// </summary>
        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            return new[] { ReportFormat.Xlsx, ReportFormat.Pdf }; //поддерживает экспорт в Xlsx , Pdf
        }

        ///Параметры доступные во view
        ///свойства с атрибутом PropertyEditor отображаются в таблице при переходе на вкладку "Параметры"
        ///([PropertyEditorAttribute(ViewDataKey = "AvailablePeriodTypes")]) - добавляет возможность выбора периода
        [LocalizedDisplayName("Period", ResourceType = typeof(Resources))]
        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        public DateTimePeriod Period { get; set; }

        public virtual string GetDocumentTitle()
        {
            // If the title is null or whitespace, Generate leaves the rendered document's name
            // unset.
            return DisplayName;
        }

        internal abstract DataSet GetReportData(DateTime generateDate, out TemplateParameters parameters, out string filePathResourceName);


        internal abstract void generateReportXlsxTable(OpenXmlCreator writer, DataSet data, DateTime generateDate);

        /// <summary>
        /// Генерация отчета и экспорт в поток
        /// </summary>
        /// <param name="stream">Поток экспорта</param>
        /// <param name="reportFormat">Тип экспортируемого отчета</param>
        /// <param name="generateDate">Время экспорта</param>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            TemplateParameters _parameters;
            string _filePathResourceName;
            // The subclass supplies the data, the template parameters and the resource name that
            // selects the template.
            DataSet _reportData = GetReportData(generateDate, out _parameters, out _filePathResourceName);

            // These keyed values go to RenderDocument together with the template; the Xlsx branch
            // uses only the DataSet.
            IDictionary<string, object> outerParameters = new Dictionary<string, object>
                {
                    { "MainData", _reportData },
                    { "VersionData", new XmlData<string>(GetProductVersion()) },
                    { "Parameters", _parameters }
                    
                };


            // The subclass's resource name is looked up in Resources to get the raw template text.
            string resourceFileContent =
                Resources.ResourceManager.GetString(_filePathResourceName);
            string template = LocalizationHelper.GetTemplateContent(resourceFileContent);


            // This is a reference comparison, so only the ReportFormat.Xlsx instance takes the
            // OpenXml branch; any other object, even one with the same Name, is rendered through
            // the template.
            if (!ReferenceEquals(reportFormat, ReportFormat.Xlsx))  // Если нет Xlsx формата 
            {
                using (var documentRenderer = new ReportDocumentRenderer())
                {
                    IReportSource reportSource = documentRenderer.RenderDocument(template, outerParameters);
                    var exporter = new ReportExporter();

                    // Добавление заголовка
                    if (!String.IsNullOrWhiteSpace(GetDocumentTitle()))
                    {
                        // Spaces, slashes and colons in the title and in the formatted period
                        // bounds become underscores, so date-time text yields a name without those
                        // characters.
                        reportSource.Document.Name =
                            String
                                .Format("{0}_{1}-{2}", GetDocumentTitle(), Period.GetFrom(generateDate),
                                        Period.GetTo(generateDate)).Replace(" ", "_")
                                .Replace("/", "_")
                                .Replace(":", "_");
                    }
                    exporter.Export(reportSource.Document, stream, reportFormat.Name);
                }
            }
            else
            {
                string reportName = DisplayName;

                // Slashes in the display name become hyphens before it is used as the
                // spreadsheet's report name; for example "In/Out" becomes "In-Out".
                if (reportName.Contains("/"))
                {
                    reportName = DisplayName.Replace('/', '-');
                }

                // The lambda captures the DataSet and generateDate, so the subclass writes its
                // rows after the header using the same data.
                generateXLSX(stream, reportName, generateDate, writer => generateReportXlsxTable(writer, _reportData,
                                                                           generateDate));
            }
        }

        

        /// <summary>
        /// Returns true only when the resolved range starts exactly at the start of a month and
        /// ends exactly at that same month's end; a range that runs into the next month returns
        /// false.
        /// </summary>
        protected bool IsMonthly(DateTime generateDate)
        {
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);

            return from == from.GetStartOfMonth() && from.GetEndOfMonth() == to;
        }

        protected void generateXLSX(Stream stream, string reportName, DateTime generateDate,
            Action<OpenXmlCreator> generateData)
        {
            // The header is written before the data so the subclass's rows follow it, and the
            // using block disposes the creator once both are written.
            using (var xlsxCreator = new OpenXmlCreator(stream, reportName, getColumnWidth()))
            {
                generateHeader(xlsxCreator, reportName, generateDate);

                generateData(xlsxCreator);
            }
        }

        /// <summary>
        /// By default no column widths are supplied; subclasses override this to size their
        /// columns.
        /// </summary>
        internal virtual List<int> getColumnWidth()
        {
            return new List<int>();
        }

        /// <summary>
        /// Writes two rows: the report name in a merged header cell, then the From–To interval of
        /// Period resolved against generateDate.
        /// </summary>
        protected virtual void generateHeader(OpenXmlCreator creator, string reportName, DateTime generateDate)
        {
                creator.OpenRow();
                creator.addMergeCellElement(1, 0, 7);
                creator.AddHeaderCell(reportName, 6, 1);
                creator.CloseRow();

                creator.OpenRow();

                creator.AddCell(string.Format(Resources.DateIntervalFromTo,
                                              Period.GetFrom(generateDate).ToString("d  MMMM  yyyy"),
                                              Period.GetTo(generateDate).ToString("d  MMMM  yyyy")),
                                7,
                                7);
                creator.CloseRow();
        }
    }
}
