/*
 * Defines the storage contract behind work-time management: directory lookups, report queries, and
 * per-user rights assignment. Lookups return sequences of the read-only record interfaces or lists
 * of model classes. Most report queries return a DataSet and are filtered by id collections, a
 * period and per-report flags. Writes assign or remove department and report rights for batches of
 * user names, with parallel WT and AM sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.WorkTimeManagement.Models;

namespace DRAREREX.Intellect.WorkTimeManagement.Contracts
{
    public interface IWorkTimeStorage
    {
        /// <summary>
        /// login defaults to null, so callers may omit it; GetAllDepartments beside it takes no
        /// filter at all.
        /// </summary>
        IEnumerable<IDepartment> GetDepartments(String login = null);
        IEnumerable<IDepartment> GetAllDepartments();
        IEnumerable<IPerson> GetPersons(string departmentId);
        IEnumerable<IAccessLevels> GetAccessLevels();
        IEnumerable<IReadersOfAccess> GetReaders();
        IEnumerable<IPerson> GetIntellectUsers();
        IEnumerable<ISlave> GetSlaves();
        IEnumerable<IEvents> GetEvents();
        IEnumerable<IOperatorAction> GetReacts();
        IEnumerable<ISchedule> GetSchedules();
        IEnumerable<IRegion> GetRegions();

        /// <summary>
        /// These four return concrete List&lt;T&gt; of model classes rather than IEnumerable of the
        /// contract interfaces.
        /// </summary>
        List<PostPersonnel> GetPostPersonnel();
        List<CategoryPersonnel> GetCategoryPersonnel();
        List<SpecialtyPersonnel> GetSpecialtyPersonnel();
        List<CoursePersonnel> GetCoursePersonnel();

        Boolean CheckExistFiledOnPerson(String field);

        List<string> GetTypePasskind();
        DataSet GetLisPersonPasskind(IEnumerable<string> personalIds, string passkind,DateTime dateStart, DateTime dateEnd);

        /// <summary>
        /// Takes the same inputs as GetGeneralReportData, but compressed and scheduleId come in the
        /// opposite order, so positional callers must check which method they call.
        /// </summary>
        DataSet GetGeneralDetailedReportData(string region, DateTime current, IEnumerable<string> departments, bool compressed, string scheduleId);

        DataSet GetArrivalReportWithLatecomersData(IEnumerable<string> employees, DateTime from, DateTime to);

        DataSet GetCountPersonReportData(string region, DateTime from, DateTime to, IEnumerable<string> departments);

        DataSet GetGeneralReportData(string region, DateTime current, IEnumerable<string> departments, string scheduleId, bool compressed);

        DataSet GetRegViolationsReportData(IEnumerable<string> persons, DateTime from, DateTime to);

        DataSet GetHoursWorkedReportData(IEnumerable<string> persons, DateTime from, DateTime to, bool truantsOnly);

        DataSet GetArrivalLeavingWithScheduleReportData(IEnumerable<string> persons, DateTime from, DateTime to,
            string schedule_id);

        DataSet GetDocumentsReportData(IEnumerable<string> persons, DateTime from, DateTime to);

        DataSet GetErrorsReportData(IEnumerable<string> persons, DateTime from, DateTime to);

        DataSet GetLateReportData(IEnumerable<string> persons, DateTime from, DateTime to, bool isMonthly);

        DataSet GetPresenceReportData(IEnumerable<string> persons, string region, bool onlyWorkinRegion, DateTime from, DateTime to);

        /// <summary>
        /// The first twelve arguments, persons through patronymic, are required; the six trailing
        /// filters from tabnum to course default to null and can be passed by name.
        /// </summary>
        DataSet GetPresenceTotalReportData(IEnumerable<string> persons, TimeSpan timeStartBegin, TimeSpan timeStartEnd, TimeSpan timeEndBegin, TimeSpan timeEndEnd, DateTime periodFrom, DateTime periodTo, string condition, int seconds, string name, string surname, string patronymic, string tabnum = null, string contractNumber = null, string post = null, string specialty = null, string category = null, string course = null);

        /// <summary>
        /// Unlike GetPresenceReportData, region is a collection, the four TimeSpan windows are
        /// required, and condition and seconds are optional, with seconds a nullable Int32; the
        /// result is a typed list, not a DataSet.
        /// </summary>
        List<PresenceReportData> GetPresenceReportDataExtended(IEnumerable<string> persons, IEnumerable<string> region,
            bool onlyWorkinRegion, DateTime periodFrom, DateTime periodTo, TimeSpan timeStartBegin, TimeSpan timeStartEnd,
            TimeSpan timeEndBegin, TimeSpan timeEndEnd, string condition = null, Int32? seconds = null);

        DataSet GetArrivalReportData(IEnumerable<string> persons, DateTime from, DateTime to, bool isMonthly);

        DataSet WelvoNix12ReportData(string department, DateTime from, DateTime to);

        /// <summary>
        /// Takes only a start date, unlike WelvoNix12ReportData, which also takes an end date.
        /// </summary>
        DataSet WelvoNix13ReportData(string department, DateTime from);

        DataSet WelvoNix13_SimplifiedReportData(string department, DateTime from);

        DataSet GetSummaryReportData(string department, string person, DateTime from, DateTime to, bool compressed);

        DataSet GetDisciplineAndOvertimeReportData(IEnumerable<string> persons, DateTime from, DateTime to);

        DataSet GetSummarySimplifiedReportData(IEnumerable<string> persons, DateTime from, DateTime to);

        DataSet GetAccessLevelsUsersReportData(IEnumerable<string> personsIds, Boolean noReaders);

        DataSet GetUsersOfAccessReadersReportData(IEnumerable<string> access, IEnumerable<string> readers, Boolean type);

        DataSet GetWhereAreWalkingPersonReportData(IEnumerable<string> personsIds, IEnumerable<string> readers, DateTime from, DateTime to);

        DataSet GetFirstAndLastPassReportData(IEnumerable<string> persons, DateTime from, DateTime to);

        /// <summary>
        /// Returns a typed list and filters on five id collections plus the period.
        /// </summary>
        List<PhotoidentificationEventsData> GetPhotoidentificationEventsReportData(IEnumerable<string> persons, IEnumerable<string> operators, IEnumerable<string> slaves, IEnumerable<string> events, IEnumerable<string> react, DateTime from, DateTime to);

        DataSet GetUserStatusReportData(DateTime from, DateTime to);
        /// <summary>
        /// Takes a day count instead of a date range, together with department ids.
        /// </summary>
        DataSet GetNoCommeEmployeesReportData(int dayAgo, IEnumerable<string> departments);

        /// <summary>
        /// Takes user names and department ids as whole arrays, while the matching removal takes
        /// only user names.
        /// </summary>
        void AddWTDepartmentsToUsers(String[] usernames, String[] departments);
        void RemoveWTDepartmentsForUsers(String[] usernames);
        IEnumerable<string> GetWTUserReports(string username);
        void AddWTReportsToUsers(String[] usernames, String[] reports);
        /// <summary>
        /// The AM methods repeat the WT methods above in signature, from department lookup with an
        /// optional login to report assignment.
        /// </summary>
        IEnumerable<IDepartment> GetAMDepartments(String login = null);
        void AddAMDepartmentsToUsers(String[] usernames, String[] departments);
        void RemoveAMDepartmentsForUsers(String[] usernames);
        IEnumerable<string> GetAMUserReports(string username);
        void AddAMReportsToUsers(String[] usernames, String[] reports);

        Boolean UpdateDatabase();
        Boolean checkAvailableWT();
    }
}
