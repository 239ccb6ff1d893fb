/*
 * Builds a report of users who are locked, disabled or have expired access, in sections chosen by
 * three checkboxes. Settings are persisted through the serialization constructor and
 * GetObjectData, which must keep reading and writing the same member-name keys. Generate branches
 * by format: Xlsx and Excel97 build a sheet row by row through generateReportXlsxTable, and every
 * other format renders a template through GetReportSource and exports it. Both paths fetch the
 * same status rows for the generation date and pick rows by a 1 in is_locked, flags or expired.
 */
namespace DRAREREX.Reporting.AccessManager.Models.Reports
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Runtime.Serialization;
  using Intellect.AccessManager;
  using Intellect.AccessManager.Models;
  using Intellect.DataTypes;
  using Intellect.WorkTimeManagement.Contracts;
  using DRAREREX.Utility;
  using DRAREREX.Reporting.AccessManager.Code;
  using Plugin;
  using Plugin.Attributes;
  using Plugin.Helpers;
  using Plugin.Templating;
  using Utility;
  using DocumentFormat.OpenXml;
  using PerpetuumSoft.Reporting.Components;

  [Serializable]
  [ReportMetadata(Name = REPORT_NAME, Guid = "16AC786E-4B22-4EF1-8AB2-73D8F903A15C")]
  class UserStatusReport : ReportBase
  {
        /// <summary>
        /// Static, so every instance shares it; each deserialization overwrites it with the
        /// storage's current person count.
        /// </summary>
        private static int TotalPersons { get; set; }
        public const string REPORT_NAME = "AccessManager/UserStatusReport";
        
        /// <summary>
        /// Template resource that GetReportSource resolves through LocalizationHelper for the
        /// non-Excel formats.
        /// </summary>
        private const string TEMPLATE = "Templates.user_status2.rst";
        private const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";

        private IWorkTimeStorage _storage;

        private IEnumerable<IRegion> _regions;

        /// <summary>
        /// The ViewDataKey values here must match the keys added in InitializeAdditionalViewData,
        /// or the editor gets no current value for the checkbox.
        /// </summary>
        [CheckListBox(REPORT_NAME, "ErrorIfNotSelectedStatus", ViewDataKey = "LockedUser", GroupName = "Statuses")]
        [LocalizedDisplayName("GridColumn", "locked_users")]
        public bool LockedUsers { get; set; }

        [Plugin.Templating.CheckListBox("", "", GroupName = "Statuses", ViewDataKey = "DisabledUser")]
        [LocalizedDisplayName("GridColumn", "disabled_users")]
        public bool DisabledUsers { get; set; }

        [LocalizedDisplayName("GridColumn", "expired_users")]
        [Plugin.Templating.CheckListBox("", "", GroupName = "Statuses", ViewDataKey = "ExpiredUser")]
        public bool ExpiredUsers { get; set; }

        [LocalizedDisplayName("Period")]
        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        public virtual DateTimePeriod Period { get; set; }

        /// <summary>
        /// Period starts as a new DateTimePeriod, so GetReportSource can call GetFrom and GetTo
        /// without a null check.
        /// </summary>
        public UserStatusReport(IWorkTimeStorage storage)
            : base()
        {
            _storage = storage;
            Period = new DateTimePeriod();
        }

        protected UserStatusReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The storage is not serialized; it comes back from the StreamingContext, so the
            // caller must put an IWorkTimeStorage there before deserializing.
            _storage = (IWorkTimeStorage)context.Context;
            TotalPersons = AccessManagerStorage.GetInstance().GetTotalCountPersons();
            // Keys come from the same member-name lambdas used in GetObjectData; renaming a
            // property changes the key, and data saved under the old name then fails to load.
            LockedUsers = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => LockedUsers), typeof(bool));
            DisabledUsers = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => DisabledUsers), typeof(bool));
            ExpiredUsers = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => ExpiredUsers), typeof(bool));
            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => LockedUsers), LockedUsers);
            si.AddValue(ReflectionUtility.GetMemberName(() => DisabledUsers), DisabledUsers);
            si.AddValue(ReflectionUtility.GetMemberName(() => ExpiredUsers), ExpiredUsers);
            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
        }

        /// <summary>
        /// Passes the current checkbox values to the editor under the ViewDataKey names declared on
        /// the properties.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
          
            base.InitializeAdditionalViewData(data);

            // The cast to a nullable DatePeriodType stores a boxed nullable, which limits the
            // Period editor to a user-defined range.
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, (DatePeriodType?)DatePeriodType.UserDefinedPeriod);            
            data.Add("LockedUser", LockedUsers);
            data.Add("DisabledUser", DisabledUsers);
            data.Add("ExpiredUser", ExpiredUsers);        
        }

        /// <summary>
        /// Fetches rows by generation date only; Period plays no part in which users are returned.
        /// </summary>
        private List<StatusUser> _getReportData(DateTime generateDate)
        {
            return AccessManagerStorage.GetInstance().GetStatusesUsers(generateDate);
        }

        public IReportSource GetReportSource(DateTime generateDate)
        {
          var currentDate = DateTime.Now;
          // Period bounds are resolved relative to generateDate and used only as template
          // parameters.
          var statrtPeriodDate = Period.GetFrom(generateDate);
          var endPeriodDate = Period.GetTo(generateDate);

          var data = _getReportData(generateDate);

          // A list for an unchecked status is empty rather than filtered, so its template section
          // has no rows. A user with two status fields at 1 appears in both lists. NoData looks at
          // the unfiltered rows, so it stays false when rows exist but none match a checked
          // status.
          var reportArguments = new Dictionary<string, object>
            {
              {"MainData", new
              {
                lockedUserList = LockedUsers 
                  ? data.Where(q => q.is_locked == 1).ToList() 
                  : new List<StatusUser>(),
                disabledUserList = DisabledUsers
                  ? data.Where(q => q.flags == 1).ToList()
                  : new List<StatusUser>(),
                expiredUserList = ExpiredUsers 
                  ? data.Where(q => q.expired == 1).ToList()
                  : new List<StatusUser>()
              }},
              {"VersionData", new
              {
                ProductVersion = GetProductVersion(),
              }},
              {"Parameters", new TemplateParameters
              {
                CurrentDate = currentDate,
                StartDate = statrtPeriodDate,
                EndDate = endPeriodDate,
                NoData = data.Count == 0
              }}
            };

          var doc = LocalizationHelper.GetTemplateContent(TEMPLATE);

          using (var documentRenderer = new ReportDocumentRenderer())
          {
            var source = documentRenderer.RenderDocument(doc, reportArguments);
            // The document name is set before returning, so exported files carry the report title.
            source.Document.Name = this.getDocumentTitle();

            return source;
          }
        }

      protected override IEnumerable<IReportFormat> GetAvailableFormats()
      {
        return new[] { ReportFormat.Xlsx, ReportFormat.Pdf };
      }

      /// <summary>
      /// Excel formats skip template rendering and are written cell by cell; every other format
      /// goes through the template and ReportExporter under the format's name.
      /// </summary>
      public override void Generate(System.IO.Stream stream, IReportFormat reportFormat,
                                      System.DateTime generateDate)
      {
        if (reportFormat == ReportFormat.Xlsx || reportFormat == ReportFormat.Excel97)
        {
          generateReportXlsxTable(stream, generateDate);
          return;
        }

        var source = this.GetReportSource(generateDate);
        var documentExporter = new ReportExporter();
        documentExporter.Export(source.Document, stream, reportFormat.Name);
      }

      /// <summary>
      /// Three widths, one for each column: user ID, full name and expiry date.
      /// </summary>
      public List<int> getColumnWidth()
      {
        return new List<int>() { 25, 35, 35 };
      }

      protected void generateReportXlsxTable(System.IO.Stream stream, DateTime generateDate)
      {
        var data = this._getReportData(generateDate);
        var columntWidth = this.getColumnWidth();


        // The creator is disposed when the block ends, so all rows must be added inside it.
        using (OpenXmlCreator creator = new OpenXmlCreator(stream, T("GridColumn", "Data"), columntWidth))
        {
          // Passed with every data cell and toggled after each row between 11 and 10. It is not
          // reset between sections, so the alternation carries across them.
          int someVar = 11;
          int someInt;

          creator.OpenRow();
          // The title row merges its cell across the three columns before the title is added.
          creator.addMergeCellElement(1, 0, 3);
          creator.AddHeaderCell(T("Menu", REPORT_NAME), 12, 1);
          creator.CloseRow();
          creator.OpenRow();
          creator.AddHeaderCell(Resources.UserId, 9, 1);
          creator.AddHeaderCell(Resources.FullName, 9, 1);
          creator.AddHeaderCell(Resources.ExpiryDate, 9, 1);
          creator.CloseRow();


          // When no checkbox is set, the sheet holds only the title and column header rows.
          if (LockedUsers) //if checkBox is checked 
          {
            creator.OpenRow();
            creator.AddHeaderCell(Resources.locked_users, 14, 3);
            creator.CloseRow();
            
            var lockedUserList = data.Where(q => q.is_locked == 1).ToList();

            foreach (var item in lockedUserList)
            {
              creator.OpenRow();

              // IDs that parse as integers are written as numbers and others as text; for example
              // "0042" becomes the number 42.
              if (int.TryParse(item.tabnum, out someInt))
                creator.AddCell(someInt, someVar, 1);
              else
                creator.AddCell(item.tabnum, someVar, 1);

              creator.AddCell(item.person, someVar, 1);
              creator.AddCell(item.expired_date, someVar, 1);
              creator.CloseRow();

              someVar = someVar == 11 ? 10 : 11;
            }
          }

          if (DisabledUsers) //if checkBox is checked 
          {
            creator.OpenRow();
            creator.AddHeaderCell(Resources.disabled_users, 14, 3);
            creator.CloseRow();

            var disabledUserList = data.Where(q => q.flags == 1).ToList();

            foreach (var item in disabledUserList)
            {
              creator.OpenRow();

              if (int.TryParse(item.tabnum, out someInt))
                creator.AddCell(someInt, someVar, 1);
              else
                creator.AddCell(item.tabnum, someVar, 1);

              creator.AddCell(item.person, someVar, 1);
              creator.AddCell(item.expired_date, someVar, 1);
              creator.CloseRow();

              someVar = someVar == 11 ? 10 : 11;
            }
          }
         
          // Expired rows use the same three-column layout as the other sections and continue the
          // same alternation.
          if (ExpiredUsers) //if checkBox is checked 
          {
            creator.OpenRow();
            creator.AddHeaderCell(Resources.expired_users, 14, 3);
            creator.CloseRow();

            var expiredUserList = data.Where(q => q.expired == 1).ToList();

            foreach (var item in expiredUserList)
            {
              creator.OpenRow();

              if (int.TryParse(item.tabnum, out someInt))
                creator.AddCell(someInt, someVar, 1);
              else
                creator.AddCell(item.tabnum, someVar, 1);

              creator.AddCell(item.person, someVar, 1);
              creator.AddCell(item.expired_date, someVar, 1);
              creator.CloseRow();

              someVar = someVar == 11 ? 10 : 11;
            }
          }
        }
      }
  }

}
