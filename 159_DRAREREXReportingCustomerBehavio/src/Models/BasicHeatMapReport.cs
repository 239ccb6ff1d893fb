/*
 * Serves as the shared base for heat-map reports that filter customer-behavior detectors by
 * period, weekday and chosen source. Each instance loads the detector list from
 * CustomerBehaviorStorage when built or deserialized. That one list feeds both the detector tree
 * in the editor and the filter in getSelectedDetectors. InitializeAdditionalViewData publishes the
 * tree, the allowed period mask and a weekday callback under the keys named in the property
 * attributes. Period, SourceDescriptors and WeekDaysFilter round-trip by member name through
 * GetObjectData and the serialization constructor.
 */
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DRAREREX.Utility;
using DRAREREX.Intellect.CustomerBehavior.Models;
using DRAREREX.Intellect.CustomerBehavior;
using DRAREREX.Intellect.DataTypes;
using System.Web.Mvc;
using System.IO;
using System.Reflection;
using DRAREREX.Reporting.Utility;
using DRAREREX.Logging;

namespace DRAREREX.Reporting.CustomerBehaviorPlugin.Models
{
  [AllowRole(Name = "CustomerBehaviorOperator")]
  abstract public class BasicHeatMapReport : ReportBase
  {
    /// <summary>
    /// Each key must match both a property attribute and the entry added in
    /// InitializeAdditionalViewData; if a key is changed in only one place, that editor gets no
    /// data.
    /// </summary>
    const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";
    const string SOURCEDESCRIPTORS_DICTIONARY_VIEWDATA_KEY = "SourceDescriptorsDictionary";
    const string SOURCEDESCRIPTORS_PROPERTY_NAME = "SourceDescriptors";
    const string WEEKDAYS_VIEWDATA_KEY = "WeekDays";
    protected const string STEP_VIEWDATA_KEY = "Steps";
    protected const DatePeriodType AVAILABLE_PERIOD_TYPES = (DatePeriodType)114655;
    protected Random _rnd;
    /// <summary>
    /// Filled from storage on construction and read by both the tree builder and
    /// getSelectedDetectors.
    /// </summary>
    protected IEnumerable<DetectorConfig> _zoneDictionary;

    /// <summary>
    /// New reports default to last month on any day with no sources chosen, so getSelectedDetectors
    /// yields nothing until the user picks some.
    /// </summary>
    protected BasicHeatMapReport()
      : base()
    {
      Period = new DateTimePeriod() { CurrentPeriodType = DatePeriodType.LastMonth };
      WeekDaysFilter = WeekDaysFilter.AnyDay;
      _rnd = new Random();
      _zoneDictionary = CustomerBehaviorStorage.GetInstance().GetDetectors2();
    }

    /// <summary>
    /// Detectors are reloaded from storage rather than restored. The three values are read under
    /// the same member-name keys that GetObjectData writes.
    /// </summary>
    protected BasicHeatMapReport(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      _zoneDictionary = CustomerBehaviorStorage.GetInstance().GetDetectors2();
      this.Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));
      SourceDescriptors = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => SourceDescriptors), typeof(IEnumerable<string>));
      WeekDaysFilter = (WeekDaysFilter)info.GetValue(ReflectionUtility.GetMemberName(() => WeekDaysFilter), typeof(WeekDaysFilter));
    }
    
    public override void GetObjectData(SerializationInfo si, StreamingContext context)
    {
      base.GetObjectData(si, context);
      si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
      si.AddValue(ReflectionUtility.GetMemberName(() => SourceDescriptors), SourceDescriptors);
      si.AddValue(ReflectionUtility.GetMemberName(() => WeekDaysFilter), WeekDaysFilter);
    }

    /// <summary>
    /// Получение выбранных детекторов
    /// </summary>
    protected IEnumerable<DetectorConfig> getSelectedDetectors()
    {
      // Matches by source Uid string, the key the tree returns; zone ids chosen in the tree never
      // match here. Yields an empty list if no detectors were selected.
      return _zoneDictionary.Where(zone => SourceDescriptors != null && SourceDescriptors.Contains(zone.Source.Uid.ToString())).ToList();
    }

    [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
    [LocalizedDisplayName("Period")]
    public DateTimePeriod Period { get; set; }

    [DropDownListView(ViewDataKey = WEEKDAYS_VIEWDATA_KEY, IsRequired = true, IsEditable = false, DependOn = "Period")]
    [LocalizedDisplayName("WeekDaysFilter")]
    public WeekDaysFilter WeekDaysFilter { get; set; }

    /// <summary>
    /// Зоны
    /// </summary>
    [LocalizedDisplayName("Detectors")]
    [TreeView(SOURCEDESCRIPTORS_DICTIONARY_VIEWDATA_KEY, HowReturnData = HowReturnDataEnum.OnlyId)]
    public IEnumerable<string> SourceDescriptors { get; set; }

    /// <summary>
    /// Получение файлов шаблонов
    /// </summary>
    static public string getTemplateContent(string templateKey)
    {
      // Resource names are the default namespace plus the template key, such as
      // "DRAREREX.Reporting.CustomerBehaviorPlugin." + "HeatMap.xml" for a key "HeatMap.xml".
      string prefix = "DRAREREX.Reporting.CustomerBehaviorPlugin.";
      string resourceName = prefix + templateKey;

      Assembly _assembly = Assembly.GetExecutingAssembly();
      // If no resource has that name, this returns null and the StreamReader constructor throws
      // ArgumentNullException.
      Stream resource = _assembly.GetManifestResourceStream(resourceName);
      string templateContent = (new StreamReader(resource)).ReadToEnd();
      return templateContent;
    }

    /// <summary>
    /// Собирает данные для панели выбора детекторов
    /// </summary>
    virtual protected IEnumerable<SelectTreeItem2> getAvailableDetectorsMap()
    {
      // The Select is deferred, so each node's selected flag reflects SourceDescriptors when the
      // view enumerates it. A source without zones gets null children.
      if(_zoneDictionary != null)
        return _zoneDictionary.Select(d => 
          new SelectTreeItem2 
          { id = d.Source.Uid.ToString(), 
            text = d.Area.Name + " / " + d.Source.Name,
            children = d.Source.Zones != null ? d.Source.Zones.Select(z => new SelectTreeItem2{ id=z.Uid.ToString(), text=z.Name }) : null,
            state = new Dictionary<string, bool> { { "selected", SourceDescriptors != null && SourceDescriptors.Contains(d.Source.Uid.ToString()) } }
          }
        );
      return new List<SelectTreeItem2>();
    }

    protected override void InitializeAdditionalViewData(AdditionalViewData data)
    {
      base.InitializeAdditionalViewData(data);
      // Stored as a delegate rather than a list, so the weekday choices are rebuilt from whatever
      // period string is passed in.
      data.Add(WEEKDAYS_VIEWDATA_KEY, (Func<string, IEnumerable<SelectListItem>>)this.selectWeekDays);
      data.Add(SOURCEDESCRIPTORS_DICTIONARY_VIEWDATA_KEY, getAvailableDetectorsMap());
      data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, new Nullable<DatePeriodType>(AVAILABLE_PERIOD_TYPES));
    }

    protected IEnumerable<SelectListItem> selectWeekDays(string period)
    {
      DatePeriodType enum_period;
      var paramsTest = Enum.TryParse(period, out enum_period);
      // Only AnyDay is offered when the string fails to parse or when every flag of the parsed
      // period is also set in the mask; otherwise Workdays and Weekend are added. TryParse also
      // accepts numeric strings, and HasFlag is true for a zero value.
      var availableWeekDayTypes = paramsTest != true || ((DatePeriodType)2114).HasFlag(enum_period)
                                      ? new WeekDaysFilter[] {WeekDaysFilter.AnyDay}
                                          : new[] 
                                          { 
                                            WeekDaysFilter.AnyDay, 
                                            WeekDaysFilter.Workdays,
                                            WeekDaysFilter.Weekend
                                          };
      // The current filter is passed so it can be shown as the chosen item.
      return EnumExtension.ToSelectList(availableWeekDayTypes, this.WeekDaysFilter);
    }

  }
}
