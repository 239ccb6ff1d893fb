/*
 * Builds a configurable presence report. Its filter, column, sort and grouping properties are
 * shown in a configurator and saved two ways: through binary serialization and through a JSON
 * form. The constructors fill lookup lists from the person list and the storage. The configurator
 * uses those lists for dropdowns and for hiding filters and columns that have no data.
 * GetReportSource and Generate both call _getData, which loads presence rows for the selected
 * persons and period, adds schedule names and photos, applies the text filters and sorts. Non-Xlsx
 * formats render a template and export it, while Xlsx writes a spreadsheet grouped by GroupField
 * with a presence total per group.
 */
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.Enums;
using DRAREREX.Intellect.DataTypes.Extensions;
using DRAREREX.Intellect.DataTypes.TableModels;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Intellect.WorkTimeManagement.Models;
using DRAREREX.Localization;
using DRAREREX.Logging;
using DRAREREX.Reporting.BaseURV.Models.Reports;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.WorkTime.Code;
using DRAREREX.Reporting.WorkTime.ViewModels;
using DRAREREX.Utility;
using MoreLinq;
using Newtonsoft.Json;
using PerpetuumSoft.Reporting.Components;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Collections;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using Column = DRAREREX.Intellect.DataTypes.Column;
using ReportPerpetuumTemplate = DRAREREX.Intellect.DataTypes.Enums.ReportPerpetuumTemplate;
using System.Runtime.Serialization;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;

namespace DRAREREX.Reporting.WorkTime.Models.Reports {
	/// <summary>
	/// Registered under REPORT_NAME; the same constant serves as the localization key for the
	/// spreadsheet title row.
	/// </summary>
	[Serializable, ReportMetadata (Name = PresenceReportExtended.REPORT_NAME, Guid = "E2882E4D-0FB1-4945-8859-075EA5BE0825")]
	internal class PresenceReportExtended: BaseURVReport {
		public const string REPORT_NAME = "Worktime/PresenceReport";
		/// <summary>
		/// GetReportSource picks TEMPLATE2 whenever PhotoColumn is selected, TEMPLATE3 for the Full
		/// view without photo, and TEMPLATE1 otherwise.
		/// </summary>
		const string	TEMPLATE1						= "Templates.presenceExtended-on-workplace.rst";
		const string	TEMPLATE2						= "Templates.presenceExtended-on-workplace-withPhoto.rst";
		const string	TEMPLATE3						= "Templates.presenceExtended-on-workplace2.rst";
		/// <summary>
		/// Key under which InitializeAdditionalViewData stores the region list, matching the
		/// ViewDataKey on the Region property.
		/// </summary>
		protected const string REGIONS_VIEWDATA_KEY = "Regions";
		/// <summary>
		/// Key for the column tree delegate, matching the TreeView attribute on Columns.
		/// </summary>
		protected const string COLUMNS_VIEWDATA_KEY = "ColumnsList";
		const string	REPORT_VIEW_VIEWDATA_KEY		= "ReportView";
		/// <summary>
		/// These four lists hold the distinct non-empty values found on persons. An empty list
		/// removes the matching filter in InitializeAdditionalViewData2, and GetColumns then leaves
		/// out the matching column.
		/// </summary>
		List<string> _postions;
		List<string> _courses;
		List<string> _categories;
		List<string> _specialties;
		/// <summary>
		/// Loaded once per instance from storage. It feeds the region dropdown and the RegionName
		/// parameter passed to the template.
		/// </summary>
		IEnumerable<DRAREREX.Intellect.WorkTimeManagement.Contracts.IRegion> _regions;
		IWorkTimeStorage _storage;

		// Фильтры в конфигуратори
		[DRAREREX.Reporting.Plugin.Attributes.LocalizedDisplayNameAttribute("region_id", ResourceType = typeof(Resources))]
		[DropDownListView(ViewDataKey = REGIONS_VIEWDATA_KEY, IsRequired = true, IsMultiSelect = true, MaxCountSelectItem = 2, MethodGetDataForSheduler = "GetRegions")]
		public IEnumerable<string> Region { get; set; }

		// Фильтры в конфигуратори
		[PropertyEditor(ViewDataKey = "Tabnumber", TemplateName = "StringParameter"), DRAREREX.Reporting.Plugin.Attributes.Filtering(ViewDataKey = "Tabnumber"),
		LocalizedDisplayName ("Tabnum", ResourceType = typeof (Resources))]
		public string Tabnum { get; set; }

		/// <summary>
		/// Номер договора
		/// </summary>
		[LocalizedDisplayName ("ContractNumber", ResourceType = typeof (Resources))]
		[PropertyEditor(ViewDataKey = "ContractNumbers", TemplateName = "StringParameter"), DRAREREX.Reporting.Plugin.Attributes.Filtering(ViewDataKey = "ContractNumbers")]
		public string ContractNumber { get; set; }

		// Фильтр в конфигуратори
		[PropertyEditor(ViewDataKey = "NamePerson", TemplateName = "StringParameter"), DRAREREX.Reporting.Plugin.Attributes.Filtering(ViewDataKey = "NamePerson"),
		LocalizedDisplayName ("Name", ResourceType = typeof (Resources))]
		public string FirstName { get; set; }

		// Фильтр в конфигуратори
		[DRAREREX.Reporting.Plugin.Attributes.Filtering(ViewDataKey = "MiddleName"),
		LocalizedDisplayName ("Surname", ResourceType = typeof (Resources))]
		[PropertyEditor(ViewDataKey = "MiddleName", TemplateName = "StringParameter")]
		public string SurName { get; set; }

		// Фильтр в конфигуратори
		[DRAREREX.Reporting.Plugin.Attributes.Filtering(ViewDataKey = "LastName"),
		LocalizedDisplayName ("Patronymic", ResourceType = typeof (Resources))]
		[PropertyEditor(ViewDataKey = "LastName", TemplateName = "StringParameter")]
		public string Patronymic { get; set; }

		// Фильтр в конфигуратори
		[DRAREREX.Reporting.Plugin.Attributes.Filtering(ViewDataKey = "Posts", MethodGetValue = "GetPositions")]
		[LocalizedDisplayName("Position", ResourceType = typeof(Resources))]
		[DropDownListView(ViewDataKey = "Posts", MethodGetDataForSheduler = "GetPositions")]
		public string Post { get; set; }

		// Фильтр в конфигуратори
		[DropDownListView(ViewDataKey = "Courses", MethodGetDataForSheduler = "GetCourses")]
		[LocalizedDisplayName("Course", ResourceType = typeof(Resources)),
		DRAREREX.Reporting.Plugin.Attributes.Filtering(ViewDataKey="Courses", MethodGetValue = "GetCourses")]
		public string Course { get; set; }

		/// <summary>
		/// A null value means no filter; _getData only compares Category when it is set.
		/// </summary>
		[LocalizedDisplayName("Category", ResourceType = typeof(Resources)),
		DropDownListView(ViewDataKey = "Categories", MethodGetDataForSheduler = "GetCategories"),
		DRAREREX.Reporting.Plugin.Attributes.Filtering(ViewDataKey = "Categories", MethodGetValue = "GetCategories")]
		public string Category { get; set; }

		// Фильтр в конфигуратори
		[DropDownListView(ViewDataKey = "Specialties", MethodGetDataForSheduler = "GetSpecialties"),
		DRAREREX.Reporting.Plugin.Attributes.Filtering(ViewDataKey = "Specialties", MethodGetValue = "GetSpecialties"),
		LocalizedDisplayName("Specialty", ResourceType = typeof(Resources))]
		public string Specialty { get; set; }

		// Фильтр в конфигуратори
		[TimeRangeEditor(ViewDataKey = "TimesInPeriod"),
		LocalizedDisplayName("TimeIn", ResourceType = typeof(Resources))]
		public TimeRange TimeInPeriod { get; set; }

		/// <summary>
		/// Its TimeBegin and TimeEnd go to storage together with TimeInPeriod's bounds to limit
		/// rows by exit time.
		/// </summary>
		[LocalizedDisplayName("TimeOut", ResourceType = typeof(Resources)),
		TimeRangeEditor(ViewDataKey = "TimesOutPeriod")]
		public TimeRange TimeOutPeriod { get; set; }

		// Фильтр в конфигуратори
		[LocalizedDisplayName("PeriodPresence", ResourceType = typeof(Resources)),
		MoreOrLessTimeEditor(ViewDataKey = "PeriodPresenceRange")]
		public MoreOrLessTime PeriodPresence { get; set; }

		/// <summary>
		/// Passed straight to the storage query alongside Region.
		/// </summary>
		[LocalizedDisplayName ("Worktime", "working_region"),
		PropertyEditor(ViewDataKey = "working_region", TemplateName = "Boolean")]
		public bool OnlyWorkingRegion{ get; set; }

		/// <summary>
		/// Columns and Format both depend on View: Compact drops LineNumber and Region from the
		/// column tree and restricts formats to Pdf.
		/// </summary>
		[DropDownListView(ViewDataKey = REPORT_VIEW_VIEWDATA_KEY, MethodGetDataForSheduler = "GetReportViews"),
		LocalizedDisplayName ("Worktime", REPORT_VIEW_VIEWDATA_KEY)]
		public ReportPerpetuumTemplate View { get; set; }

		// Фильтры в конфигуратори
		[TreeView(COLUMNS_VIEWDATA_KEY, IsRequired = true, EnableDragAndDrop = true, DependOn = "View", MethodGetDataForSheduler = "getColumns", HowReturnData = HowReturnDataEnum.All, MaxCountSelectItem = 17, EnableSaveState = false),
		LocalizedDisplayName("SelectColumns")]
		public IEnumerable<string> Columns { get; set; }

		/// <summary>
		/// At most two keys are selectable. _getData sorts by both only when exactly two are
		/// chosen, and falls back to FullName when this is null.
		/// </summary>
		[DropDownListView(ViewDataKey = "SelectSortField", IsMultiSelect = true, MaxCountSelectItem = 2, IsVisibleSelectAll = false, MethodGetDataForSheduler = "GetSortList"),
		LocalizedDisplayName("Shared", "SelectSortField")]
		public IEnumerable<string> SortField { get; set; }

		/// <summary>
		/// Only read by the Xlsx export and passed as a template parameter. Any value other than
		/// Region or RootDepartmentNameAndDepartment groups by FullName.
		/// </summary>
		[DropDownListView(ViewDataKey = "SelectGroupField", MethodGetDataForSheduler = "GetGroupList"),
		LocalizedDisplayName("Shared", "SelectGroupField")]
		public string GroupField { get; set; }

		// Фильтры в конфигуратори
		[TreeView("DepartmentList", IsRequired = true, LoadOnDemand = true, LoadOnDemandMethod = "GetChildDepartmentOrPersons", SearchMethod = "FindPersons", HowReturnData = HowReturnDataEnum.All, ValidateMethod = "ValidateTreePerson", MethodGetDataForSheduler = "GetTree", TextKeySearchPlaceholder = "FindPersonPlaceholder", TextKeySearchNotFound = "PersonNotFound", ValidateDependentField = "Columns"),
		LocalizedDisplayName("PersonsOrDepartments")]
		public override IEnumerable<string> PersonsOrDepartments { get; set; }

		// Фильтры в конфигуратори
		[DropDownListView(ViewDataKey = "Formats", IsRequired = true, IsEditable = false, VisibleInAutoReportsOnly = true, DependOn = "View"),
		LocalizedDisplayName("Format")]
		public override IReportFormat Format { get; set; }

		/// <summary>
		/// Presence-specific column names, already without the "Column" suffix. GetReportSource
		/// treats these names as data columns and every other selected name as an additional
		/// column.
		/// </summary>
		string[] _columnsData = new string[] {"LineNumber", "Region", "HasCome", "HasLeft", "PassPointOnEnter","PassPointOnExit", "PresenceTime" };

		/// <summary>
		/// Filters start as null, which _getData reads as "match everything". PeriodPresence starts
		/// at zero seconds with Condition None, View at Full and Format at Pdf.
		/// </summary>
		public PresenceReportExtended(IWorkTimeStorage storage): base( PluginType.WorkTime, "IE") {
			_storage = storage;
			// Each lookup list re-reads the person list and keeps distinct non-empty values. For
			// example, posts of A, "", A and B become [A, B].
			_postions = PD.GetPersons(PluginType.WorkTime).Where(q => !string.IsNullOrEmpty(q.Post)).Select(s => s.Post).Distinct().ToList();
			_courses = PD.GetPersons(PluginType.WorkTime).Where(q => !string.IsNullOrEmpty(q.Course)).Select(s => s.Course).Distinct().ToList();
			_categories = PD.GetPersons(PluginType.WorkTime).Where(q => !string.IsNullOrEmpty(q.Category)).Select(s => s.Category).Distinct().ToList();
			_specialties = PD.GetPersons(PluginType.WorkTime).Where(q => !string.IsNullOrEmpty(q.Specialty)).Select(s => s.Specialty).Distinct().ToList();
			_regions = _storage.GetRegions();
			Region = null;
			Post = null;
			Course = null;
			Category = null;
			Specialty = null;
			TimeInPeriod = new TimeRange();
			TimeOutPeriod = new TimeRange();
			PeriodPresence = new MoreOrLessTime( new TimeSpan(0));
			PeriodPresence.Condition = MoreLess.None;
			OnlyWorkingRegion = false;
			View = ReportPerpetuumTemplate.Full;
			Format = ReportFormat.Pdf;
		}

		/// <summary>
		/// Deserialization constructor. The caller must put an IWorkTimeStorage in
		/// StreamingContext.Context, because it is cast and used for GetRegions right away. Lookup
		/// lists and regions are rebuilt from live data rather than restored.
		/// </summary>
		protected PresenceReportExtended( SerializationInfo info, StreamingContext context ): base( info, context ) {
			sectionReport = PluginType.WorkTime;
			_storage = (IWorkTimeStorage) context.Context;
			_postions = PD.GetPersons(PluginType.WorkTime).Where(q => !string.IsNullOrEmpty(q.Post)).Select(s => s.Post).Distinct().ToList();
			_courses = PD.GetPersons(PluginType.WorkTime).Where(q => !string.IsNullOrEmpty(q.Course)).Select(s => s.Course).Distinct().ToList();
			_categories = PD.GetPersons(PluginType.WorkTime).Where(q => !string.IsNullOrEmpty(q.Category)).Select(s => s.Category).Distinct().ToList();
			_specialties = PD.GetPersons(PluginType.WorkTime).Where(q => !string.IsNullOrEmpty(q.Specialty)).Select(s => s.Specialty).Distinct().ToList();
			_regions = _storage.GetRegions();
			// Every name read here must also be written by GetObjectData, because
			// SerializationInfo.GetValue throws when a name is missing. The two methods have to be
			// changed together.
			Region = ( IEnumerable<string> ) info.GetValue(ReflectionUtility.GetMemberName(() => Region), typeof( IEnumerable<string> ) );
			SortField = ( IEnumerable<string> ) info.GetValue(ReflectionUtility.GetMemberName(() => SortField), typeof( IEnumerable<string> ) );
			GroupField = ( string ) info.GetValue(ReflectionUtility.GetMemberName(() => GroupField), typeof( string ) );
			Tabnum					 = ( string ) info.GetValue( ReflectionUtility.GetMemberName(() => Tabnum), typeof( string ) );
			ContractNumber			 = ( string ) info.GetValue( ReflectionUtility.GetMemberName(() => ContractNumber), typeof( string ) );
			FirstName				 = ( string ) info.GetValue( ReflectionUtility.GetMemberName(() => FirstName), typeof( string ) );
			SurName					 =  ( string ) info.GetValue( ReflectionUtility.GetMemberName(() => SurName), typeof( string ) );
			Patronymic				 =  ( string ) info.GetValue( ReflectionUtility.GetMemberName(() => Patronymic), typeof( string ) );
			Post					 =  ( string ) info.GetValue( ReflectionUtility.GetMemberName(() => Post), typeof( string ) );
			Course					 =  ( string ) info.GetValue( ReflectionUtility.GetMemberName(() => Course), typeof( string ) );
			Category				 = ( string ) info.GetValue(ReflectionUtility.GetMemberName(() => Category), typeof( string ) );
			Specialty				 = ( string ) info.GetValue( ReflectionUtility.GetMemberName(() => Specialty), typeof( string ) );
			OnlyWorkingRegion		 = ( bool ) info.GetValue( ReflectionUtility.GetMemberName(() => OnlyWorkingRegion), typeof( bool ) );
			TimeInPeriod = ( TimeRange ) info.GetValue( ReflectionUtility.GetMemberName(() => TimeInPeriod), typeof(TimeRange) );
			TimeOutPeriod = ( TimeRange ) info.GetValue( ReflectionUtility.GetMemberName(() => TimeOutPeriod), typeof(TimeRange) );
			PeriodPresence = ( MoreOrLessTime ) info.GetValue( ReflectionUtility.GetMemberName(() => PeriodPresence), typeof(MoreOrLessTime) );
			Columns = ( IEnumerable<string> ) info.GetValue( ReflectionUtility.GetMemberName(() => Columns), typeof(IEnumerable<string>) );
			View = ( ReportPerpetuumTemplate ) info.GetValue( ReflectionUtility.GetMemberName(() => View), typeof(ReportPerpetuumTemplate) );
		}

		/// <summary>
		/// Writes each filter under its property name through ReflectionUtility, producing the same
		/// keys the deserialization constructor reads back.
		/// </summary>
		public override void GetObjectData( SerializationInfo si, StreamingContext context ) {
			base.GetObjectData( si, context );
			si.AddValue( ReflectionUtility.GetMemberName( () => Tabnum ), Tabnum );
			si.AddValue( ReflectionUtility.GetMemberName( () => ContractNumber ), ContractNumber );
			si.AddValue( ReflectionUtility.GetMemberName( () => FirstName ), FirstName );
			si.AddValue( ReflectionUtility.GetMemberName( () => SurName ), SurName );
			si.AddValue( ReflectionUtility.GetMemberName( () => Patronymic ), Patronymic );
			si.AddValue( ReflectionUtility.GetMemberName( () => Post ), Post );
			si.AddValue(ReflectionUtility.GetMemberName(() => Course), Course);
			si.AddValue(ReflectionUtility.GetMemberName(() => Category), Category);
			si.AddValue( ReflectionUtility.GetMemberName( () => Specialty ), Specialty );
			si.AddValue( ReflectionUtility.GetMemberName( () => SortField ), SortField );
			si.AddValue( ReflectionUtility.GetMemberName( () => TimeInPeriod ), TimeInPeriod );
			si.AddValue( ReflectionUtility.GetMemberName( () => TimeOutPeriod ), TimeOutPeriod );
			si.AddValue( ReflectionUtility.GetMemberName( () => PeriodPresence ), PeriodPresence );
			si.AddValue( ReflectionUtility.GetMemberName( () => Region ), Region );
			si.AddValue( ReflectionUtility.GetMemberName( () => Columns ), Columns );
			si.AddValue( ReflectionUtility.GetMemberName( () => OnlyWorkingRegion ), OnlyWorkingRegion );
			si.AddValue( ReflectionUtility.GetMemberName( () => View ), View );
			si.AddValue( ReflectionUtility.GetMemberName( () => GroupField ), GroupField );
		}

		/// <summary>
		/// Hides a filter when there is nothing to choose. The contract filter depends on storage
		/// reporting the person field contractNum, the same check GetColumns uses for
		/// ContractNumberColumn.
		/// </summary>
		protected override void InitializeAdditionalViewData2(AdditionalViewData data) {
			if (_specialties == null || _specialties.Count == 0) DeleteFilter("Specialties");
			if (_courses == null || _courses.Count == 0) DeleteFilter("Courses");
			if (_categories == null || _categories.Count == 0) DeleteFilter("Categories");
			if (!_storage.CheckExistFiledOnPerson("contractNum")) DeleteFilter("ContractNumbers");
		}

		/// <summary>
		/// Fills the configurator's view data. Simple values and lists are stored directly, while
		/// ValidateTreePerson and GetColumns are stored as delegates so the configurator can call
		/// them with its current input.
		/// </summary>
		protected override void InitializeAdditionalViewData( AdditionalViewData data ) {
			base.InitializeAdditionalViewData(data);
			data.Add("TimesInPeriod", TimeInPeriod);
			data.Add("TimesOutPeriod", TimeOutPeriod);
			data.Add("PeriodPresenceRange", PeriodPresence);
			data.Add("working_region", OnlyWorkingRegion);
			data.Add(REGIONS_VIEWDATA_KEY, GetRegions());
			data.Add("ValidateTreePerson", new Func<string[], string, Result1>( ValidateTreePerson ));
			data.Add(COLUMNS_VIEWDATA_KEY, new Func<string, IEnumerable<SelectTreeItem2>>(GetColumns));
			data.Add(REPORT_VIEW_VIEWDATA_KEY, GetReportViews());
			data.Add("SelectSortField", GetSortList());
			data.Add("SelectGroupField", GetGroupList());

			// Removes the format entry set by the base call and stores a delegate instead, so the
			// format list is computed from the chosen view.
			data.Delete("Formats");
			data.Add( "Formats", new Func<string,IEnumerable<SelectListItem>>( selectReportFormat ) );
		}

		/// <summary>
		/// Called with the view name as a string. For example, "Compact" keeps only Pdf, while
		/// "Full" or null keeps every format from GetAvailableFormats. The current Format is passed
		/// to mark the selection.
		/// </summary>
		IEnumerable<SelectListItem> selectReportFormat( string reportView )
		{
			var formats = GetAvailableFormats().ToList();

			if ( reportView != null && reportView == ReportPerpetuumTemplate.Compact.ToString() )
			{
				formats = formats.Where( x => x == ReportFormat.Pdf ).ToList();
			}

			return new ReportFormatSelectList( formats, Format );
		}

		/// <summary>
		/// Marks a region as selected when its Id is in Region. Because the projection is lazy,
		/// Region is read when the result is enumerated.
		/// </summary>
		public IEnumerable<SelectListItem> GetRegions() {
			return  _regions.Select(region => new SelectListItem {Text = region.Name, Value = region.Id, Selected = Region != null && Region.Contains(region.Id)});
		}

		/// <summary>
		/// Offers the two views with localized labels, using the enum names as values so they match
		/// the strings selectReportFormat and GetColumns compare against.
		/// </summary>
		public IEnumerable<SelectListItem> GetReportViews()
		{
			var list = new List<SelectListItem>
					   {
						   new SelectListItem {Text = SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Auto", "ReportViewStandart"), Value = ReportPerpetuumTemplate.Full.ToString (), Selected = View == ReportPerpetuumTemplate.Full},
						   new SelectListItem {Text = SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Auto", "ReportViewCompact"), Value = ReportPerpetuumTemplate.Compact.ToString (), Selected = View == ReportPerpetuumTemplate.Compact},
					   };

			return list;
		}

		/// <summary>
		/// The values are row field names that _getData uses as indexer keys on PresenceReportData.
		/// For example, picking "Has come" stores MinHasCome.
		/// </summary>
		public IEnumerable<SelectListItem> GetSortList()
		{
			return new List<SelectListItem>
					   {
						   new SelectListItem{ Text = SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "FullName"), Value = "FullName", Selected = SortField != null && SortField.Contains("FullName") },
						   new SelectListItem{Text = SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "HasCome"), Value ="MinHasCome", Selected = SortField != null && SortField.Contains("MinHasCome")},
						   new SelectListItem{Text = SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "SortTotalTimeArea"), Value ="TotalTime", Selected = SortField != null && SortField.Contains("TotalTime")},
						   new SelectListItem{Text = SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "DepartmentNameColumn"), Value = "DepartmentName", Selected = SortField != null && SortField.Contains("DepartmentName")},
						   new SelectListItem{Text = SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "RootDepartmentNameAndDepartmentColumn"), Value = "RootDepartmentNameAndDepartment", Selected = SortField != null && SortField.Contains("RootDepartmentNameAndDepartment")}
					   };
		}

		/// <summary>
		/// Values must match the cases in the Xlsx grouping switch; FullName is also that switch's
		/// default.
		/// </summary>
		public IEnumerable<SelectListItem> GetGroupList()
		{
			return new List<SelectListItem>
					   {
						   new SelectListItem{ Text = SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "FullName"), Value = "FullName", Selected = GroupField != null && GroupField.Contains("FullName") },
						   new SelectListItem{Text = SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Region"), Value ="Region", Selected = GroupField != null && GroupField.Contains("Region")},
						   new SelectListItem{Text = SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "RootDepartmentNameAndDepartmentColumn"), Value = "RootDepartmentNameAndDepartment", Selected = GroupField != null && GroupField.Contains("RootDepartmentNameAndDepartment")}
					   };
		}

		/// <summary>
		/// Parameterless form named by the TreeView attribute for scheduled reports; it uses the
		/// current View.
		/// </summary>
		public IEnumerable<SelectTreeItem2> getColumns()
		{
			return GetColumns( View.ToString() );
		}

		/// <summary>
		/// Builds the column tree for a view. It starts with fixed person columns, adds optional
		/// ones only when data exists for them, then appends _columnsData. Items are marked
		/// selected when their id is in Columns.
		/// </summary>
		public IEnumerable<SelectTreeItem2> GetColumns( string view )
		{
			var columnsNames = new List<string>
							   {
								   "FullNameColumn",
								   "DepartmentNameColumn",
								   "ExternalIdColumn",
								   "TabnumColumn",
								   "AutoColumn",
								   "CardNumberColumn",
								   "PassDateIssueColumn",
								   "LevelAccessColumn",
								   "PhoneColumn",
								   "PostColumn",
								   "WorkscheduleColumn",
								   "PhotoColumn",
								   "RootDepartmentNameColumn",
								   "RootDepartmentNameAndDepartmentColumn"
							   };
			// These conditions mirror the ones InitializeAdditionalViewData2 uses to remove
			// filters, so a column and its filter appear together.
			if (_storage.CheckExistFiledOnPerson("contractNum")) columnsNames.Add("ContractNumberColumn");
			if (_categories.Count() > 0) columnsNames.Add("CategoryColumn");
			if (_specialties.Count() > 0) columnsNames.Add("SpecialtyColumn");
			if (_courses.Count() > 0) columnsNames.Add("CourseColumn");
			
			// These names carry no "Column" suffix, unlike the person columns above. The suffix
			// stripping in GetReportSource leaves them unchanged.
			columnsNames.AddRange(_columnsData);

			// For the Compact view the tree shows neither LineNumber nor Region, so those two are
			// never offered.
			if ( view == ReportPerpetuumTemplate.Compact.ToString () ) {
				columnsNames.Remove( "LineNumber" );
				columnsNames.Remove( "Region" );
			}

			// Lazy projection: labels come from the GridColumn localization group keyed by the
			// same id, and the selected state reads Columns at enumeration time.
			return
				columnsNames.Select(
					d =>
					new SelectTreeItem2
					{
						id = d,
						text = SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", d),
						children = null,
						state = new Dictionary<string, bool>{{"selected",  Columns != null && Columns.Contains(d)}  }
					});
		}

		/// <summary>
		/// Builds dropdown items from the cached positions and marks the one equal to Post, using
		/// an ordinal comparison.
		/// </summary>
		public IEnumerable<SelectListItem> GetPositions()
		{
			return _postions.Select(item => new SelectListItem
			{Selected = string.Equals(item, Post), Text = item, Value = item}).ToArray();
		}

		public IEnumerable<SelectListItem> GetCourses()
		{
			return _courses.Select(item => new SelectListItem
			{
				Selected = string.Equals(item, Course),
				Text = item,
				Value = item
			}).ToArray();
		}

		public IEnumerable<SelectListItem> GetCategories()
		{
			return _categories.Select(item => new SelectListItem
			{
				Selected = string.Equals(item, Category),
				Text = item, Value = item
			}).ToArray();
		}

		public IEnumerable<SelectListItem> GetSpecialties()
		{
			return _specialties.Select(item => new SelectListItem
			{Selected = string.Equals(item, Specialty), Text = item, Value = item}).ToArray();
		}

		/// <summary>
		/// Called by the configurator with the tree selection and the comma-joined Columns value.
		/// It assigns PersonsOrDepartments as a side effect so GetListSelectedPersons sees the new
		/// choice. dependentFieldValue must not be null, since Split is called on it.
		/// </summary>
		public Result1 ValidateTreePerson(string[] value, string dependentFieldValue)
		{
			var topush = dependentFieldValue.Split(',');
			PersonsOrDepartments = value;
			List<string> persons = GetListSelectedPersons();
			// Photos are limited to 300 persons. For example, 301 persons with PhotoColumn
			// selected fail, while 301 persons without it pass. Contains here matches whole
			// entries after splitting.
			if (persons.Count > 300 && topush.Contains("PhotoColumn")) return new Result1 { Success = false, Message = string.Format(T("Messages", "LimitCountPersonPhoto"), 300) , CountElements = persons.Count };
			return new Result1 {Success = true, CountElements = persons.Count};
		}

		/// <summary>
		/// Loads rows for the selected persons, adds schedule names and photos, applies the text
		/// filters, then sorts. The photos dictionary is keyed by PersonID and holds at most one
		/// image per person.
		/// </summary>
		List<PresenceReportData> _getData(DateTime startDate, DateTime endDate, out Dictionary<string, Image> photos) {
			photos = new Dictionary<string, Image>();
			List<PresenceReportData> data;

			// Distinct ensures a person reached through two selected departments is sent to
			// storage only once.
			List<string> persons = GetListSelectedPersons().Distinct().ToList();

			// Region, time windows and the presence condition go to storage, with the duration as
			// whole seconds. For example, 1h30m becomes 5400. The HasCome ordering sets the order
			// before the final sort.
			data = _storage.GetPresenceReportDataExtended(persons, Region, OnlyWorkingRegion, startDate, endDate, TimeInPeriod.TimeBegin, TimeInPeriod.TimeEnd, TimeOutPeriod.TimeBegin, TimeOutPeriod.TimeEnd, PeriodPresence.Condition.ToString(), (int)PeriodPresence.Time.TotalSeconds).OrderBy(o => o.HasCome).ToList();
			// The intellectPath setting must be present; calling ToString on a missing setting
			// throws.
			string intellectPath = ConfigurationManager.AppSettings["intellectPath"].ToString();
			foreach (var item in data) {
				// Looks up the person for each row in the full person list.
				var person = PD.GetPersons(PluginType.WorkTime).FirstOrDefault(s => s.Id == item.PersonID);
				var workSchedulesName = new List<string>();
				// A schedule name is kept only when the schedule starts before startDate and ends
				// after endDate, that is, when it spans the whole period. Schedules that begin or
				// end inside the period are left out.
				if (person.Workschedules != null)
				foreach (var cp in person.Workschedules) {
					if (cp.Start < startDate)
					if (cp.End > endDate) {
							workSchedulesName.Add(cp.Name);
					}
				}
				// Matching names are joined with "/", for example "Day/Night". The result is empty
				// when none span the period.
				person.Workschedule = string.Join("/", workSchedulesName);
				
				person.CopyAll(item);
				// Photos are loaded only when PhotoColumn is selected and only once per PersonID.
				// A missing bitmap file leaves the person out of the dictionary.
				if (Columns.Contains("PhotoColumn") && !photos.ContainsKey(item.PersonID)) {
					string path = Path.Combine(intellectPath, "Bmp/Person", item.Id + ".bmp");
					if (File.Exists(path)) {
						Image image = Image.FromFile(path);
						photos.Add(item.PersonID, image);
					}
				}

			}

			//фильтры в конфигураторе
			data = data.Where(q => (q.Name == FirstName || FirstName == null)
									&& (q.Surname == SurName || SurName == null)
									&& (q.Patronymic == Patronymic || Patronymic == null)
									&& (q.TabNum == Tabnum || Tabnum == null)
									&& (q.Post == Post || Post == null)
									&& (q.ContractNumber == ContractNumber || ContractNumber == null)
									&& (q.Specialty == Specialty || Specialty == null)
									&& (q.Category == Category || Category == null)
									&& (q.Course == Course || Course == null)).ToList();

			// SortField holds row field names. Without a choice the rows are sorted by FullName
			// alone.
			string[] sort = SortField == null ? new[] {"FullName"} : SortField.ToArray();

			// The row indexer returns each field's value. Exactly two keys give OrderBy then
			// ThenBy; one key gives a single OrderBy.
			return sort.Length == 2 ? 
				(data.OrderBy(o => o[sort[0]]).ThenBy(o => o[sort[1]]).ToList()): (data.OrderBy(o => o[sort[0]]).ToList());
		}

		/// <summary>
		/// Wraps the rendered source with the period bounds. Period is evaluated here and again
		/// inside GetReportSource for the same generateDate.
		/// </summary>
		public PresenceReportViewModel GetReport(DateTime generateDate)
		{
			DateTime startDate = Period.GetFrom(generateDate);
			DateTime endDate = Period.GetTo(generateDate);

			return new PresenceReportViewModel { StartDate = startDate, EndDate = endDate, Report = GetReportSource(generateDate)};
		}

		/// <summary>
		/// Builds the template report: it fetches the data, picks a template, works out which
		/// columns to show, attaches photos and renders with the argument dictionary.
		/// </summary>
		public IReportSource GetReportSource(DateTime generateDate)
		{
			DateTime startDate = Period.GetFrom(generateDate);
			DateTime endDate = Period.GetTo(generateDate);

			Dictionary<string, Image> photos = null;
			var data = _getData(startDate, endDate, out photos);

			// PhotoColumn takes precedence over View when picking the template. The full list of
			// selected columns is used only with TEMPLATE3.
			string template = LocalizationHelper.GetTemplateContent(Columns.Contains("PhotoColumn") ? TEMPLATE2 : View == ReportPerpetuumTemplate.Full ? TEMPLATE3 : TEMPLATE1);

			// Works on a copy so Columns itself keeps PhotoColumn, which later checks still need.
			List<string> columns = Columns.ToList();
			columns.Remove("PhotoColumn");
			for (int i = 0, len = columns.Count; i < len; i++)
			{
				// Replace strips every occurrence of "Column". For example,
				// "RootDepartmentNameAndDepartmentColumn" becomes
				// "RootDepartmentNameAndDepartment", and "HasCome" stays as it is.
				columns[i] = columns[i].Replace("Column", "");
			}

			// Keeps the _columnsData order rather than the user's order. For example, a selection
			// of PresenceTime then HasCome yields [HasCome, PresenceTime].
			var resultColumns = _columnsData.Where(q => columns.Contains(q)).ToArray();

			// Compact view or photo mode passes only the presence columns to the template; the
			// Full view without photo passes every selected column.
			var columnsData = _getColumns((View != ReportPerpetuumTemplate.Full || Columns.Contains("PhotoColumn")) ? resultColumns : columns.ToArray());

			// DistinctBy keeps the first row for each PersonID, so Photo is set on one row per
			// person. ForEach runs immediately.
			var photosData = MoreEnumerable.DistinctBy(data, d => d.PersonID);
			
			photosData.ForEach(f => {
				f.Photo = photos.ContainsKey(f.PersonID) ? photos.FirstOrDefault(q => q.Key == f.PersonID).Value : null;
			});

			// AdditionalColumns lists the selected names outside _columnsData, for example
			// "FullName,TabNum". Count follows the same choice as columnsData, and TotalWidth sums
			// their widths.
			IDictionary<string, object> args = new Dictionary<string, object>
									   {
										   {"MainData", new { Items = data.ToArray(), AdditionalColumns = string.Join(",", columns.Where(q => !_columnsData.Contains(q))) }},
										   {"VersionData", new { Version = GetProductVersion() }},
										   {
											   "ColumnsData",
											   new { Columns = columnsData, Count = (View != ReportPerpetuumTemplate.Full || Columns.Contains("PhotoColumn")) ? resultColumns.Length : columns.Count, TotalWidth = columnsData.Sum(s => s.Width) }
										   },
										   {
											   "Parameters",
											   new TemplateParameters
											   {
												   CurrentDate = DateTime.Now,
												   StartDate = startDate,
												   EndDate = endDate,
												   RegionName = string.Join(",", _regions.Where(q => Region.Contains(q.Id)).Select(x => x.Name)),
												   GroupField = GroupField,
												   MessageIfEmpty = (data.Count == 0 ? SharpShooterMultiLanguage.GetInstance().GetString("Shared", "NoData") : "")
											   }
										   }
									   };
			// The renderer is disposed once RenderDocument returns. The report is named through
			// getDocumentTitle before being returned.
			using (var reportDocumentRenderer = new ReportDocumentRenderer())
			{
				var report = reportDocumentRenderer.RenderDocument(template, args);
				report.Document.Name = getDocumentTitle();
				return report;
			}

		}

		/// <summary>
		/// Maps column names to template widths and formats. For example, [LineNumber, HasCome,
		/// PresenceTime] gives widths 200, 350 and 200, a total of 750. Unknown names get 500 with
		/// no format.
		/// </summary>
		List<Column> _getColumns(string[] names) {
			var result = new List<Column>();
			foreach (string column in names) {
				switch (column) {
					case "HasCome":
						result.Add(new Column { Name = column, Width = 350, Format = DateTimeFormat.DateShortAndTime });
						break;
					case "HasLeft":
						result.Add(new Column { Name = column, Width = 350, Format = DateTimeFormat.DateShortAndTime });
						break;
					case "PresenceTime":
						result.Add(new Column { Name = column, Width = 200, Format = "Time" });
						break;
					case "TabNum":
						result.Add(new Column { Name = column, Width = 200 });
						break;
					case "ExternalId":
						result.Add(new Column { Name = column, Width = 200 });
						break;
					case "EnterExit":
						result.Add(new Column { Name = column, Width = 750 });
						break;
					case "LineNumber":
						result.Add(new Column { Name = column, Width = 200 });
						break;
					default:
						result.Add(new Column { Name = column, Width = 500, Format = null });
						break;
				}
			}
			
			return result;
		}

		/// <summary>
		/// Thirteen spreadsheet column widths, matching the 13-column span used for the title and
		/// date rows.
		/// </summary>
		List<int> _getColumnWidth() {
			return new List<int> { 25, 25, 20, 20, 25, 20, 18, 18, 15, 18, 20, 20, 25 };
		}

		/// <summary>
		/// Combines the allowed period kinds into one flags value.
		/// </summary>
		protected override DatePeriodType? getAvailablePeriodTypes()
		{
			return DatePeriodType.Day | DatePeriodType.Month | DatePeriodType.Week | DatePeriodType.Year | DatePeriodType.Week |
				   DatePeriodType.CurrentDay | DatePeriodType.CollectStatistics;
		}

		/// <summary>
		/// Xlsx goes through the hand-built spreadsheet; every other format renders the template
		/// report and exports it under the format's Name.
		/// </summary>
		public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
		{
			DateTime startDate = Period.GetFrom(generateDate);
			DateTime endDate = Period.GetTo(generateDate);
			
			if (reportFormat != ReportFormat.Xlsx)
			{
				IReportSource report = GetReportSource(generateDate);
				var reportExporter = new ReportExporter();
				reportExporter.Export(report.Document, stream, reportFormat.Name);
				return;
			}

			generateReportXlsxTable(stream, GetListSelectedPersons(), startDate, endDate);

		}

		/// <summary>
		/// Writes the spreadsheet: a title row, a date range row, a header row, then data rows
		/// grouped by GroupField, each group followed by a total row.
		/// </summary>
		public void generateReportXlsxTable(Stream stream, List<string> personsIds, DateTime from, DateTime to)
		{

			Dictionary<string, Image> photos;
			var data = _getData(from, to, out photos).ToList();

			// Copied to an array so the suffix stripping below does not change Columns.
			string[] persistentColumns = Columns.ToArray();
			// Walks the array from the end and strips the "Column" suffix so each name can index a
			// PresenceReportData row. Photo is kept here and skipped in the header and data rows.
			for (int i = persistentColumns.Length, len = 0; i > len; i--)
			{
				persistentColumns[i - 1] = persistentColumns[i - 1].Replace("Column", "");
			}

			// The creator is disposed at the end of the using block, after every row has been
			// written to the stream.
			using (OpenXmlCreator oxmlc = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"), _getColumnWidth()))
			{
				// The title row merges cells across the 13 configured columns.
				oxmlc.OpenRow();
				oxmlc.addMergeCellElement(1, 0, 13);
				oxmlc.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 12, 1);
				oxmlc.CloseRow();
				oxmlc.OpenRow();
				// Shows the period bounds in date-only form through the localized interval text.
				oxmlc.AddCell(string.Format(Resources.DateIntervalFromTo, from.ToString(DateTimeFormat.Date), to.ToString(DateTimeFormat.Date)), 13, 13);
				oxmlc.CloseRow();
				oxmlc.OpenRow();
				// The same distinct sequence drives the header and every data row, so cells stay
				// in step. Duplicate selections collapse to one column.
				var distinct = persistentColumns.Distinct();
				foreach (string column in distinct)
				{
					if (column == "Photo") continue;
					oxmlc.AddHeaderCell(T("GridColumn", column), 9, 1);
				}
				oxmlc.CloseRow();

				// Alternates between 11 and 10 after each data row. The value is not reset per
				// group, so striping continues across group and total rows.
				int styleEvenOdd = 11;

				//group by
				{
					List<IGrouping<string, PresenceReportData>> grouprows;
					// Null or any unknown GroupField falls to FullName. GroupBy keeps groups in
					// the order their keys first appear in the sorted data, and rows keep that
					// order inside each group.
					switch (GroupField)
					{
						case "Region":
							grouprows = data.GroupBy(g => g.Region).ToList();
							break;
						case "RootDepartmentNameAndDepartment":
							grouprows = data.GroupBy(g => g.RootDepartmentNameAndDepartment).ToList();
							break;
						default:
							grouprows = data.GroupBy(g => g.FullName).ToList();
							break;
					}

					foreach (IGrouping<string, PresenceReportData> grp in grouprows)
					{
						foreach (PresenceReportData datacell in grp)
						{
							oxmlc.OpenRow();
							foreach (string column in distinct)
							{
								// Like the header, this loop skips "Photo", so each data cell
								// sits under its header.
								if (column == "Photo") continue;
								// The row indexer supplies each stripped column name's value.
								oxmlc.AddCell(datacell[column], styleEvenOdd, 1);
							}
							oxmlc.CloseRow();
							styleEvenOdd = styleEvenOdd == 11 ? 10 : 11;
						}
						oxmlc.OpenRow();
						// The Total label spans the count of Columns minus one, and the last cell
						// holds the group's summed presence time. For example, 3600 plus 1800
						// formats as 1:30 through ToTimeString.
						oxmlc.AddCell(T("GridColumn", "Total"), 14, (Columns.Count() - 1));
						oxmlc.AddCell(OperationsDateTime.ToTimeString(grp.Sum(s => s.PresenceTime)), 14, 1);
						oxmlc.CloseRow();
					}
				}
			}
		}

		#region Сериализация

		/// <summary>
		/// Collects each property that carries a LocalizedDisplayNameAttribute, except Format, as
		/// its own Json.NET string. The result is a JSON object whose values are JSON strings. A
		/// property with two matching attributes would reach Add twice, and Dictionary.Add throws
		/// on a repeated key.
		/// </summary>
		public string Serialize()
		{
			PropertyInfo[] ps = GetType().GetProperties();
			var values = new Dictionary<string, string>();
			var serializer = new JavaScriptSerializer();

			foreach (PropertyInfo p in ps) {
				object[] attrs = p.GetCustomAttributes(true);
				foreach (var t in attrs) {
					var attr = t as LocalizedDisplayNameAttribute;
					if (attr == null || p.Name == "Format") continue;
					
					values.Add(p.Name, JsonConvert.SerializeObject(p.GetValue(this, null)));
				}
			}
			return serializer.Serialize(values);
		}

		/// <summary>
		/// Reverses Serialize: each value is parsed with Json.NET into the property's own type.
		/// Every key must name a public property, since a null PropertyInfo cannot be set.
		/// Properties missing from the JSON, such as Format, keep their current values.
		/// </summary>
		public void Deserialize(string json)
		{
			var serializer = new JavaScriptSerializer();
			var values = new Dictionary<string, string>();
			values = serializer.Deserialize<Dictionary<string, string>>(json);

			foreach (KeyValuePair<string, string> pair in values) {
				PropertyInfo p = GetType().GetProperty(pair.Key);
				p.SetValue(this, JsonConvert.DeserializeObject(pair.Value, p.PropertyType), null);
			}
		}
		#endregion

		#region Помоги мне
		/// <summary>
		/// Takes comma-separated "start~end" pairs. Each pair with exactly one '~' is parsed and
		/// written as "weekday H:mm - weekday H:mm," followed by a newline; other entries are
		/// skipped.
		/// </summary>
		string ToDayFormat(string day) {
			var workShedules = day.Split(',');
			string result = string.Empty;
			for (int i = 0; i < workShedules.Length; i++) {
				var cur = workShedules[i].Split('~');
				if (cur.Length == 2) {
					var start = DateTime.Parse(cur[0]);
					var end = DateTime.Parse(cur[1]);
					result += string.Format("{0:dddd H:mm} - {1:dddd H:mm},\n", start, end);
				}
			}
			// Drops only the final newline, leaving the last comma. With no valid pair the result
			// is empty, and Remove(-1) throws ArgumentOutOfRangeException.
			return result.Remove(result.Length - 1);
		}
		#endregion //End Помоги мне
	}
}
