/*
 * Model for a report on how long objects stay in selected zones. It holds the user's choices:
 * period, time threshold, selected zone ids, above- or below-threshold search and sort key. The
 * constructor sets the defaults. InitializeAdditionalViewData builds the option lists that the
 * attributed property editors read by key. The TimeSearchType and Areas setters call
 * InvalidateAdditionalViewData, because the lists embed the currently selected value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using DRAREREX.Intellect.Analytics.Contract;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Reporting.AutoPlugin.Models
{
    /// <summary>
    /// Представляет отчет по времени пребывания в заданной зоне
    /// </summary>
    [Serializable]
    [ReportMetadata( Name = REPORT_NAME,
        DisplayName = "TimeInArea",
        ResourceType = typeof( Resources ) )]
    [AllowRole( Name = "AutoOperator" )]
    public class TimeInArea : ReportBase
    {
        #region Constants
        /// <summary>
        /// Представляет название отчета
        /// В форме: Plugin ID/Resource Key
        /// </summary>
        public const string REPORT_NAME = "Auto/TimeInArea";
        /// <summary>
        /// Key under which InitializeAdditionalViewData stores AVAILABLE_PERIOD_TYPES; the Period
        /// property's PropertyEditor attribute names the same key.
        /// </summary>
        private const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";
        /// <summary>
        /// Flags combined with bitwise OR into one value, so the period editor gets every allowed
        /// type at once; the default Month chosen in the constructor is among them.
        /// </summary>
        protected const DatePeriodType AVAILABLE_PERIOD_TYPES =
            DatePeriodType.Day | DatePeriodType.Week | DatePeriodType.Month | DatePeriodType.Quarter | DatePeriodType.SpecificDay;
        /// <summary>
        /// Named by the Areas TreeView attribute as the source of its tree.
        /// </summary>
        private const string AREAS_DICTIONARY_VIEWDATA_KEY = "AreasDictionary";
        /// <summary>
        /// Each key here must match the ViewDataKey on its drop-down property, or the editor finds
        /// no list.
        /// </summary>
        private const string TimeSearchType_VIEWDATA_KEY = "TimeSearchTypeDropDownPossibleValues";
        private const string SortOrder_VIEWDATA_KEY = "SortOrderDropDownPossibleValues";
        #endregion
        #region locals
        /// <summary>
        /// Хранилище аналитики
        /// </summary>
        protected IAnalyticsStorage _storage;
        /// <summary>
        /// Словарь зон (источников)
        /// </summary>
        private IEnumerable<ISourceDescriptor> _areasDictionary;
        /// <summary>
        /// Список выбранных камер
        /// </summary>
        private IEnumerable<string> _selectedAreaIds;        
        #endregion

        #region ReportBase properties
        /// <summary>
        /// Календарный период, за который необходимо сформировать отчет
        /// </summary>
        [LocalizedDisplayName( "Period", ResourceType = typeof( Resources ) )]
        [PropertyEditor( ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY )]
        public DateTimePeriod Period { get; set; }

        /// <summary>
        /// Порог времени в зоне 
        /// </summary>
        [LocalizedDisplayName( "TimeThreshold", ResourceType = typeof( Resources ) )]
        [PropertyEditor( TemplateName = "Int32Parameter" )]
        public int Interval { get; set; }
        
        /// <summary>
        /// TreeView for Areas(Cameras)
        /// </summary>
        [LocalizedDisplayName( "Areas", ResourceType = typeof( Resources ) )]
        [TreeView( AREAS_DICTIONARY_VIEWDATA_KEY )]
        public IEnumerable<string> Areas
        {
            get { return _selectedAreaIds; }
            set
            {
                // The setter stores the sequence as given, without copying, so later changes to
                // the caller's collection show through Areas.
                _selectedAreaIds = value;
                // Reset after a change so the view data is built again from the new selection.
                InvalidateAdditionalViewData();
            }
        }

        /// <summary>
        /// Sole backing store for TimeSearchType; its default false makes a new report read as
        /// "less than threshold".
        /// </summary>
        private bool TimeInZoneIsMoreThanThreshold { get; set; }

        /// <summary>
        /// Время в зоне: превышает, меньше порога
        /// </summary>
        [LocalizedDisplayName("TimeSearchTypeDropDown", ResourceType = typeof(Resources))]
        [DropDownListView(ViewDataKey = TimeSearchType_VIEWDATA_KEY, IsRequired = true)]
        public Constants.TimeSearchType TimeSearchType
        {
            // Maps the bool back to the enum: true gives TimeInZoneMoreThanThreshold, false gives
            // TimeInZoneLessThanThreshold.
            get { return TimeInZoneIsMoreThanThreshold ? Constants.TimeSearchType.TimeInZoneMoreThanThreshold : Constants.TimeSearchType.TimeInZoneLessThanThreshold; }
            set
            {
                // Any value other than TimeInZoneMoreThanThreshold stores false and then reads
                // back as TimeInZoneLessThanThreshold.
                TimeInZoneIsMoreThanThreshold = (value == Constants.TimeSearchType.TimeInZoneMoreThanThreshold);
                // The drop-down list marks this.TimeSearchType as selected, so it must be rebuilt
                // after a change.
                InvalidateAdditionalViewData();
            }
        }
        /// <summary>
        /// Сортировать по:
        /// </summary>
        [LocalizedDisplayName("SortOrderDropDown", ResourceType = typeof(Resources))]
        [DropDownListView(ViewDataKey = SortOrder_VIEWDATA_KEY, IsRequired = true)]
        public Constants.SortResultsBy SortResultsBy { get; set; }
        
        #endregion
        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="storage">Класс доступа к хранилищу</param>
        internal TimeInArea( IAnalyticsStorage storage )
        {
            // Throws at once on a null storage instead of failing at first use.
            _storage = storage.ArgumentNotNull( "storage" );
            // Starts with an empty list rather than null.
            _areasDictionary = new List<ISourceDescriptor>(); 
            // Defaults the period type to Month; the constructor sets no start or end date.
            Period = new DateTimePeriod { CurrentPeriodType = DatePeriodType.Month };
            // Default threshold of 60 for the Interval editor.
            Interval = 60;
            
        }

        /// <summary>
        /// Runs the base initialization first and then adds three entries under this class's keys:
        /// two drop-down lists and the allowed period types.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
          
            base.InitializeAdditionalViewData(data);
            
            // Items take Id from the localized resource text and Name from the enum value; the enum
            // value is posted and the text shown. Exactly the two states the bool can hold.
            data.Add(TimeSearchType_VIEWDATA_KEY, new SelectList(
                new[]
                {
                    new { Id = Resources.TimeInZoneMoreThanThreshold, Name = Constants.TimeSearchType.TimeInZoneMoreThanThreshold},
                    new { Id = Resources.TimeInZoneLessThanThreshold, Name = Constants.TimeSearchType.TimeInZoneLessThanThreshold}
                },
            "Name", "Id", this.TimeSearchType));

            // Same layout as the list above: the enum value is posted, the resource text is shown.
            // SortResultsBy is preselected, which is the enum's default value until it is set.
            data.Add(SortOrder_VIEWDATA_KEY, new SelectList(
                new[]
                {
                    new { Id= Resources.EntranceTime, Name = Constants.SortResultsBy.EntranceTime},
                    new {Id = Resources.ExitTime, Name = Constants.SortResultsBy.ExitTime},
                    new {Id = Resources.TimeInArea, Name = Constants.SortResultsBy.TimeInArea}
                },
            "Name", "Id", this.SortResultsBy));

            // Stores the flags value itself, not a list; the period editor reads it under this
            // key.
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, AVAILABLE_PERIOD_TYPES);
        }

        #region .ctor
        /// <summary>
        /// Десериализация
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected TimeInArea( SerializationInfo info, StreamingContext context )
            : base( info, context )
        {
        } 
        #endregion

        #region ISerializable Members
        /// <summary>
        /// Сериализация
        /// </summary>
        /// <param name="si"></param>
        /// <param name="context"></param>
        public override void GetObjectData( SerializationInfo si, StreamingContext context )
        {
            // Writes only what the base writes; this override adds no values of its own.
            base.GetObjectData( si, context );
        }
        #endregion
        #region .internal methods
        /// <summary>
        /// Возвращает заголовок документа
        /// </summary>
        /// <returns></returns>
        protected virtual string GetDocumentTitle()
        {
            // Virtual so a derived report can supply a different title; here it is the base
            // DisplayName.
            return base.DisplayName;
        }
        #endregion
    }
}
