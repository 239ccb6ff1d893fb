namespace DRAREREX.Reporting.WorkTime {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DRAREREX.Reporting.WorkTime.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string AbsenceTime {
            get {
                return ResourceManager.GetString("AbsenceTime", resourceCulture);
            }
        }
        
        public static string access_levels_users {
            get {
                return ResourceManager.GetString("access_levels_users", resourceCulture);
            }
        }
        
        public static string access_levels_users_file_path {
            get {
                return ResourceManager.GetString("access_levels_users_file_path", resourceCulture);
            }
        }

        public static string Access_String {
            get {
                return ResourceManager.GetString("Access_String", resourceCulture);
            }
        }

        public static string AccessLevel {
            get {
                return ResourceManager.GetString("AccessLevel", resourceCulture);
            }
        }

        public static string AccessPoints {
            get {
                return ResourceManager.GetString("AccessPoints", resourceCulture);
            }
        }

        public static string ActualDateTime {
            get {
                return ResourceManager.GetString("ActualDateTime", resourceCulture);
            }
        }

        public static string Admin {
            get {
                return ResourceManager.GetString("Admin", resourceCulture);
            }
        }

        public static string AllListItems {
            get {
                return ResourceManager.GetString("AllListItems", resourceCulture);
            }
        }

        public static string AmountOfLeaving {
            get {
                return ResourceManager.GetString("AmountOfLeaving", resourceCulture);
            }
        }

        public static string Arrival {
            get {
                return ResourceManager.GetString("Arrival", resourceCulture);
            }
        }
        
        public static string arrival_file_path {
            get {
                return ResourceManager.GetString("arrival_file_path", resourceCulture);
            }
        }
        
        public static string arrival_file_path_month {
            get {
                return ResourceManager.GetString("arrival_file_path_month", resourceCulture);
            }
        }
        
        public static string arrival_report {
            get {
                return ResourceManager.GetString("arrival_report", resourceCulture);
            }
        }
        
        public static string arrival_with_late_report {
            get {
                return ResourceManager.GetString("arrival_with_late_report", resourceCulture);
            }
        }

        public static string ArrivalLeavingTime {
            get {
                return ResourceManager.GetString("ArrivalLeavingTime", resourceCulture);
            }
        }

        public static string ArrivalTime {
            get {
                return ResourceManager.GetString("ArrivalTime", resourceCulture);
            }
        }
        
        public static string ArrivalWithLate_report {
            get {
                return ResourceManager.GetString("ArrivalWithLate_report", resourceCulture);
            }
        }

        public static string Arrived {
            get {
                return ResourceManager.GetString("Arrived", resourceCulture);
            }
        }
        
        public static string Auto {
            get {
                return ResourceManager.GetString("Auto", resourceCulture);
            }
        }
        
        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }

        public static string BreachOfTimeLimit {
            get {
                return ResourceManager.GetString("BreachOfTimeLimit", resourceCulture);
            }
        }

        public static string BreachOfTimeLimitBalance {
            get {
                return ResourceManager.GetString("BreachOfTimeLimitBalance", resourceCulture);
            }
        }

        public static string ByAccess {
            get {
                return ResourceManager.GetString("ByAccess", resourceCulture);
            }
        }

        public static string ByReaders {
            get {
                return ResourceManager.GetString("ByReaders", resourceCulture);
            }
        }
        
        public static string Card {
            get {
                return ResourceManager.GetString("Card", resourceCulture);
            }
        }
        
        public static string CardDate {
            get {
                return ResourceManager.GetString("CardDate", resourceCulture);
            }
        }
        
        public static string Category {
            get {
                return ResourceManager.GetString("Category", resourceCulture);
            }
        }
        
        public static string ClearTimeOfPresence {
            get {
                return ResourceManager.GetString("ClearTimeOfPresence", resourceCulture);
            }
        }
        
        public static string ClientMonthFormat {
            get {
                return ResourceManager.GetString("ClientMonthFormat", resourceCulture);
            }
        }
        
        public static string ClientYearFormat {
            get {
                return ResourceManager.GetString("ClientYearFormat", resourceCulture);
            }
        }
        
        public static string Code {
            get {
                return ResourceManager.GetString("Code", resourceCulture);
            }
        }
        
        public static string ComingLate {
            get {
                return ResourceManager.GetString("ComingLate", resourceCulture);
            }
        }
        
        public static string Comment {
            get {
                return ResourceManager.GetString("Comment", resourceCulture);
            }
        }
        
        public static string CommentUse {
            get {
                return ResourceManager.GetString("CommentUse", resourceCulture);
            }
        }
        
        public static string compressed_report {
            get {
                return ResourceManager.GetString("compressed_report", resourceCulture);
            }
        }
        
        public static string Computer {
            get {
                return ResourceManager.GetString("Computer", resourceCulture);
            }
        }
        
        public static string ContractNumber {
            get {
                return ResourceManager.GetString("ContractNumber", resourceCulture);
            }
        }
        
        public static string countPerson_report {
            get {
                return ResourceManager.GetString("countPerson_report", resourceCulture);
            }
        }
        
        public static string countPerson_report_file_path {
            get {
                return ResourceManager.GetString("countPerson_report_file_path", resourceCulture);
            }
        }
        
        public static string Course {
            get {
                return ResourceManager.GetString("Course", resourceCulture);
            }
        }
        
        public static string current_date {
            get {
                return ResourceManager.GetString("current_date", resourceCulture);
            }
        }
        
        public static string current_date_error_1 {
            get {
                return ResourceManager.GetString("current_date_error_1", resourceCulture);
            }
        }
        
        public static string current_date_error_2 {
            get {
                return ResourceManager.GetString("current_date_error_2", resourceCulture);
            }
        }

        public static string CurrentDateAndTime {
            get {
                return ResourceManager.GetString("CurrentDateAndTime", resourceCulture);
            }
        }

        public static string CurrentDay {
            get {
                return ResourceManager.GetString("CurrentDay", resourceCulture);
            }
        }

        public static string CurrentMonth {
            get {
                return ResourceManager.GetString("CurrentMonth", resourceCulture);
            }
        }

        public static string CurrentWeek {
            get {
                return ResourceManager.GetString("CurrentWeek", resourceCulture);
            }
        }

        public static string CurrentYear {
            get {
                return ResourceManager.GetString("CurrentYear", resourceCulture);
            }
        }

        public static string DataSourceError {
            get {
                return ResourceManager.GetString("DataSourceError", resourceCulture);
            }
        }
        
        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        public static string date_error_1 {
            get {
                return ResourceManager.GetString("date_error_1", resourceCulture);
            }
        }
        
        public static string date_error_2 {
            get {
                return ResourceManager.GetString("date_error_2", resourceCulture);
            }
        }

        public static string DateIntervalFrom {
            get {
                return ResourceManager.GetString("DateIntervalFrom", resourceCulture);
            }
        }

        public static string DateIntervalFromTo {
            get {
                return ResourceManager.GetString("DateIntervalFromTo", resourceCulture);
            }
        }
        
        public static string DateOfIssue {
            get {
                return ResourceManager.GetString("DateOfIssue", resourceCulture);
            }
        }

        public static string DatePeriodType_CurrentDateAndTime {
            get {
                return ResourceManager.GetString("DatePeriodType.CurrentDateAndTime", resourceCulture);
            }
        }

        public static string DatePeriodType_CurrentDay {
            get {
                return ResourceManager.GetString("DatePeriodType.CurrentDay", resourceCulture);
            }
        }

        public static string DatePeriodType_CurrentMonth {
            get {
                return ResourceManager.GetString("DatePeriodType.CurrentMonth", resourceCulture);
            }
        }

        public static string DatePeriodType_CurrentYear {
            get {
                return ResourceManager.GetString("DatePeriodType.CurrentYear", resourceCulture);
            }
        }

        public static string DatePeriodType_LastDay {
            get {
                return ResourceManager.GetString("DatePeriodType.LastDay", resourceCulture);
            }
        }

        public static string DatePeriodType_LastMonth {
            get {
                return ResourceManager.GetString("DatePeriodType.LastMonth", resourceCulture);
            }
        }

        public static string DatePeriodType_LastWeek {
            get {
                return ResourceManager.GetString("DatePeriodType.LastWeek", resourceCulture);
            }
        }

        public static string DatePeriodType_LastYear {
            get {
                return ResourceManager.GetString("DatePeriodType.LastYear", resourceCulture);
            }
        }

        public static string DatePeriodType_NDaysAgo {
            get {
                return ResourceManager.GetString("DatePeriodType.NDaysAgo", resourceCulture);
            }
        }

        public static string DatePeriodType_OneWeek {
            get {
                return ResourceManager.GetString("DatePeriodType.OneWeek", resourceCulture);
            }
        }
        
        public static string Day {
            get {
                return ResourceManager.GetString("Day", resourceCulture);
            }
        }
        
        public static string days_ago {
            get {
                return ResourceManager.GetString("days_ago", resourceCulture);
            }
        }
        
        public static string Department {
            get {
                return ResourceManager.GetString("Department", resourceCulture);
            }
        }
        
        public static string department_id {
            get {
                return ResourceManager.GetString("department_id", resourceCulture);
            }
        }
        
        public static string department_id_error_1 {
            get {
                return ResourceManager.GetString("department_id_error_1", resourceCulture);
            }
        }
        
        public static string department_id_error_2 {
            get {
                return ResourceManager.GetString("department_id_error_2", resourceCulture);
            }
        }
        
        public static string department_id_error_3 {
            get {
                return ResourceManager.GetString("department_id_error_3", resourceCulture);
            }
        }
        
        public static string department_id_error_4 {
            get {
                return ResourceManager.GetString("department_id_error_4", resourceCulture);
            }
        }
        
        public static string DepartmentPass {
            get {
                return ResourceManager.GetString("DepartmentPass", resourceCulture);
            }
        }
        
        public static string departments_persons_id {
            get {
                return ResourceManager.GetString("departments_persons_id", resourceCulture);
            }
        }
        
        public static string disabled_users {
            get {
                return ResourceManager.GetString("disabled_users", resourceCulture);
            }
        }
        
        public static string Discipline_Overtime_file_path {
            get {
                return ResourceManager.GetString("Discipline_Overtime_file_path", resourceCulture);
            }
        }
        
        public static string Discipline_Overtime_Report {
            get {
                return ResourceManager.GetString("Discipline_Overtime_Report", resourceCulture);
            }
        }
        
        public static string display_enters_exits {
            get {
                return ResourceManager.GetString("display_enters_exits", resourceCulture);
            }
        }
        
        public static string document_report_file_path {
            get {
                return ResourceManager.GetString("document_report_file_path", resourceCulture);
            }
        }

        public static string DocumentCode {
            get {
                return ResourceManager.GetString("DocumentCode", resourceCulture);
            }
        }

        public static string DocumentDescription {
            get {
                return ResourceManager.GetString("DocumentDescription", resourceCulture);
            }
        }

        public static string DocumentIndex {
            get {
                return ResourceManager.GetString("DocumentIndex", resourceCulture);
            }
        }
        
        public static string documents_report {
            get {
                return ResourceManager.GetString("documents_report", resourceCulture);
            }
        }

        public static string Duration {
            get {
                return ResourceManager.GetString("Duration", resourceCulture);
            }
        }

        public static string DurationOfLeaving {
            get {
                return ResourceManager.GetString("DurationOfLeaving", resourceCulture);
            }
        }

        public static string EmployeeCountAtWork {
            get {
                return ResourceManager.GetString("EmployeeCountAtWork", resourceCulture);
            }
        }

        public static string EmployeeCountAtWorkPercent {
            get {
                return ResourceManager.GetString("EmployeeCountAtWorkPercent", resourceCulture);
            }
        }

        public static string EmployeeCountInDepartment {
            get {
                return ResourceManager.GetString("EmployeeCountInDepartment", resourceCulture);
            }
        }

        public static string EmployeeNumber {
            get {
                return ResourceManager.GetString("EmployeeNumber", resourceCulture);
            }
        }
        
        public static string enlarged_arrival_file_path {
            get {
                return ResourceManager.GetString("enlarged_arrival_file_path", resourceCulture);
            }
        }
        
        public static string enlarged_arrival_file_path_month {
            get {
                return ResourceManager.GetString("enlarged_arrival_file_path_month", resourceCulture);
            }
        }
        
        public static string enlarged_report {
            get {
                return ResourceManager.GetString("enlarged_report", resourceCulture);
            }
        }
        
        public static string enlarged_where_are_walking_person_file_path {
            get {
                return ResourceManager.GetString("enlarged_where_are_walking_person_file_path", resourceCulture);
            }
        }
        
        public static string Enter {
            get {
                return ResourceManager.GetString("Enter", resourceCulture);
            }
        }
        
        public static string EnterExit {
            get {
                return ResourceManager.GetString("EnterExit", resourceCulture);
            }
        }

        public static string EnterFormat {
            get {
                return ResourceManager.GetString("EnterFormat", resourceCulture);
            }
        }
        
        public static string ErrorMessage {
            get {
                return ResourceManager.GetString("ErrorMessage", resourceCulture);
            }
        }
        
        public static string errors_file_path {
            get {
                return ResourceManager.GetString("errors_file_path", resourceCulture);
            }
        }
        
        public static string errors_report {
            get {
                return ResourceManager.GetString("errors_report", resourceCulture);
            }
        }
        
        public static string ErrorType {
            get {
                return ResourceManager.GetString("ErrorType", resourceCulture);
            }
        }
        
        public static string evacuation_report {
            get {
                return ResourceManager.GetString("evacuation_report", resourceCulture);
            }
        }
        
        public static string evacuation_report_file_path {
            get {
                return ResourceManager.GetString("evacuation_report_file_path", resourceCulture);
            }
        }
        
        public static string evacuation_report_short_file_path {
            get {
                return ResourceManager.GetString("evacuation_report_short_file_path", resourceCulture);
            }
        }

        public static string EventsList {
            get {
                return ResourceManager.GetString("EventsList", resourceCulture);
            }
        }

        public static string EventsReacts_id {
            get {
                return ResourceManager.GetString("EventsReacts_id", resourceCulture);
            }
        }

        public static string Execute {
            get {
                return ResourceManager.GetString("Execute", resourceCulture);
            }
        }
        
        public static string Exit {
            get {
                return ResourceManager.GetString("Exit", resourceCulture);
            }
        }

        public static string ExitFormat {
            get {
                return ResourceManager.GetString("ExitFormat", resourceCulture);
            }
        }
        
        public static string expired_users {
            get {
                return ResourceManager.GetString("expired_users", resourceCulture);
            }
        }
        
        public static string ExpiryDate {
            get {
                return ResourceManager.GetString("ExpiryDate", resourceCulture);
            }
        }
        
        public static string first_and_last_file_path {
            get {
                return ResourceManager.GetString("first_and_last_file_path", resourceCulture);
            }
        }
        
        public static string first_and_last_file_path_month {
            get {
                return ResourceManager.GetString("first_and_last_file_path_month", resourceCulture);
            }
        }
        
        public static string first_and_last_pass {
            get {
                return ResourceManager.GetString("first_and_last_pass", resourceCulture);
            }
        }
        
        public static string FullAccess {
            get {
                return ResourceManager.GetString("FullAccess", resourceCulture);
            }
        }
        
        public static string FullName {
            get {
                return ResourceManager.GetString("FullName", resourceCulture);
            }
        }
        
        public static string general_report {
            get {
                return ResourceManager.GetString("general_report", resourceCulture);
            }
        }
        
        public static string general_report_detailed {
            get {
                return ResourceManager.GetString("general_report_detailed", resourceCulture);
            }
        }
        
        public static string general_report_detailed_file_path {
            get {
                return ResourceManager.GetString("general_report_detailed_file_path", resourceCulture);
            }
        }
        
        public static string general_report_file_path {
            get {
                return ResourceManager.GetString("general_report_file_path", resourceCulture);
            }
        }

        public static string hierarchy_output {
            get {
                return ResourceManager.GetString("hierarchy_output", resourceCulture);
            }
        }
        
        public static string Holidays {
            get {
                return ResourceManager.GetString("Holidays", resourceCulture);
            }
        }
        
        public static string hours_worked_file_path {
            get {
                return ResourceManager.GetString("hours_worked_file_path", resourceCulture);
            }
        }
        
        public static string hours_worked_report {
            get {
                return ResourceManager.GetString("hours_worked_report", resourceCulture);
            }
        }

        public static string HowLongAgo {
            get {
                return ResourceManager.GetString("HowLongAgo", resourceCulture);
            }
        }
        
        public static string IsGroupDepartment {
            get {
                return ResourceManager.GetString("IsGroupDepartment", resourceCulture);
            }
        }
        
        public static string IssuedBy {
            get {
                return ResourceManager.GetString("IssuedBy", resourceCulture);
            }
        }
        
        public static string IssuedTo {
            get {
                return ResourceManager.GetString("IssuedTo", resourceCulture);
            }
        }

        public static string LastCome {
            get {
                return ResourceManager.GetString("LastCome", resourceCulture);
            }
        }

        public static string LastDay {
            get {
                return ResourceManager.GetString("LastDay", resourceCulture);
            }
        }

        public static string LastDevice {
            get {
                return ResourceManager.GetString("LastDevice", resourceCulture);
            }
        }

        public static string LastMonth {
            get {
                return ResourceManager.GetString("LastMonth", resourceCulture);
            }
        }

        public static string LastWeek {
            get {
                return ResourceManager.GetString("LastWeek", resourceCulture);
            }
        }

        public static string LastYear {
            get {
                return ResourceManager.GetString("LastYear", resourceCulture);
            }
        }
        
        public static string late_file_path {
            get {
                return ResourceManager.GetString("late_file_path", resourceCulture);
            }
        }
        
        public static string late_file_path_month {
            get {
                return ResourceManager.GetString("late_file_path_month", resourceCulture);
            }
        }
        
        public static string late_report {
            get {
                return ResourceManager.GetString("late_report", resourceCulture);
            }
        }

        public static string LatenessTime {
            get {
                return ResourceManager.GetString("LatenessTime", resourceCulture);
            }
        }

        public static string Leaving {
            get {
                return ResourceManager.GetString("Leaving", resourceCulture);
            }
        }

        public static string Left {
            get {
                return ResourceManager.GetString("Left", resourceCulture);
            }
        }
        
        public static string locked_users {
            get {
                return ResourceManager.GetString("locked_users", resourceCulture);
            }
        }
        
        public static string ManageReports {
            get {
                return ResourceManager.GetString("ManageReports", resourceCulture);
            }
        }
        
        public static string ManageUsers {
            get {
                return ResourceManager.GetString("ManageUsers", resourceCulture);
            }
        }

        public static string MembershipUsers {
            get {
                return ResourceManager.GetString("MembershipUsers", resourceCulture);
            }
        }

        public static string MiddleTimeArena {
            get {
                return ResourceManager.GetString("MiddleTimeArena", resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }

        public static string NDaysAgo {
            get {
                return ResourceManager.GetString("NDaysAgo", resourceCulture);
            }
        }
        
        public static string NightWorkingTime {
            get {
                return ResourceManager.GetString("NightWorkingTime", resourceCulture);
            }
        }
        
        public static string no_comme_employees {
            get {
                return ResourceManager.GetString("no_comme_employees", resourceCulture);
            }
        }
        
        public static string no_comme_employees_report_file_path {
            get {
                return ResourceManager.GetString("no_comme_employees_report_file_path", resourceCulture);
            }
        }
        
        public static string NoAccess {
            get {
                return ResourceManager.GetString("NoAccess", resourceCulture);
            }
        }
        
        public static string NoExit {
            get {
                return ResourceManager.GetString("NoExit", resourceCulture);
            }
        }

        public static string NoPeriod {
            get {
                return ResourceManager.GetString("NoPeriod", resourceCulture);
            }
        }

        public static string NoReaders {
            get {
                return ResourceManager.GetString("NoReaders", resourceCulture);
            }
        }
        
        public static string Note {
            get {
                return ResourceManager.GetString("Note", resourceCulture);
            }
        }
        
        public static string NotWorkedTime {
            get {
                return ResourceManager.GetString("NotWorkedTime", resourceCulture);
            }
        }
        
        public static string ofDays {
            get {
                return ResourceManager.GetString("ofDays", resourceCulture);
            }
        }
        
        public static string OnlyEntry {
            get {
                return ResourceManager.GetString("OnlyEntry", resourceCulture);
            }
        }
        
        public static string OnlyLeaving {
            get {
                return ResourceManager.GetString("OnlyLeaving", resourceCulture);
            }
        }

        public static string Operator {
            get {
                return ResourceManager.GetString("Operator", resourceCulture);
            }
        }
        
        public static string OperatorReact {
            get {
                return ResourceManager.GetString("OperatorReact", resourceCulture);
            }
        }
        
        public static string Operators_id {
            get {
                return ResourceManager.GetString("Operators_id", resourceCulture);
            }
        }

        public static string Overtime {
            get {
                return ResourceManager.GetString("Overtime", resourceCulture);
            }
        }

        public static string OvertimeHour {
            get {
                return ResourceManager.GetString("OvertimeHour", resourceCulture);
            }
        }
        
        public static string passkind_file_path {
            get {
                return ResourceManager.GetString("passkind_file_path", resourceCulture);
            }
        }
        
        public static string PasskindReport {
            get {
                return ResourceManager.GetString("PasskindReport", resourceCulture);
            }
        }
        
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        public static string Patronymic {
            get {
                return ResourceManager.GetString("Patronymic", resourceCulture);
            }
        }
        
        public static string Period {
            get {
                return ResourceManager.GetString("Period", resourceCulture);
            }
        }
        
        public static string PeriodPass {
            get {
                return ResourceManager.GetString("PeriodPass", resourceCulture);
            }
        }
        
        public static string PeriodPresence {
            get {
                return ResourceManager.GetString("PeriodPresence", resourceCulture);
            }
        }
        
        public static string person_id {
            get {
                return ResourceManager.GetString("person_id", resourceCulture);
            }
        }
        
        public static string person_id_error_1 {
            get {
                return ResourceManager.GetString("person_id_error_1", resourceCulture);
            }
        }
        
        public static string person_id_error_2 {
            get {
                return ResourceManager.GetString("person_id_error_2", resourceCulture);
            }
        }
        
        public static string person_id_error_4 {
            get {
                return ResourceManager.GetString("person_id_error_4", resourceCulture);
            }
        }
        
        public static string person_presence_report {
            get {
                return ResourceManager.GetString("person_presence_report", resourceCulture);
            }
        }
        
        public static string Phone {
            get {
                return ResourceManager.GetString("Phone", resourceCulture);
            }
        }
        
        public static string photoidentification_events {
            get {
                return ResourceManager.GetString("photoidentification_events", resourceCulture);
            }
        }
        
        public static string photoidentification_events_file_path {
            get {
                return ResourceManager.GetString("photoidentification_events_file_path", resourceCulture);
            }
        }

        public static string PointOfPassage {
            get {
                return ResourceManager.GetString("PointOfPassage", resourceCulture);
            }
        }

        public static string Position {
            get {
                return ResourceManager.GetString("Position", resourceCulture);
            }
        }
        
        public static string presence_file_path {
            get {
                return ResourceManager.GetString("presence_file_path", resourceCulture);
            }
        }
        
        public static string presence_report {
            get {
                return ResourceManager.GetString("presence_report", resourceCulture);
            }
        }

        public static string presence_report_extend {
            get {
                return ResourceManager.GetString("presence_report_extend", resourceCulture);
            }
        }
        
        public static string presence2Extended_file_path {
            get {
                return ResourceManager.GetString("presence2Extended_file_path", resourceCulture);
            }
        }
        
        public static string presenceExtended_file_path {
            get {
                return ResourceManager.GetString("presenceExtended_file_path", resourceCulture);
            }
        }
        
        public static string presenceTotal_file_path {
            get {
                return ResourceManager.GetString("presenceTotal_file_path", resourceCulture);
            }
        }
        
        public static string presenceTotal_report {
            get {
                return ResourceManager.GetString("presenceTotal_report", resourceCulture);
            }
        }
        
        public static string presenceTotal2_file_path {
            get {
                return ResourceManager.GetString("presenceTotal2_file_path", resourceCulture);
            }
        }
        
        public static string PrintDepartmentsOnSeparateSheets {
            get {
                return ResourceManager.GetString("PrintDepartmentsOnSeparateSheets", resourceCulture);
            }
        }

        public static string ReactsList {
            get {
                return ResourceManager.GetString("ReactsList", resourceCulture);
            }
        }

        public static string Readers_String {
            get {
                return ResourceManager.GetString("Readers_String", resourceCulture);
            }
        }
        
        public static string region_id {
            get {
                return ResourceManager.GetString("region_id", resourceCulture);
            }
        }
        
        public static string region_id_error_1 {
            get {
                return ResourceManager.GetString("region_id_error_1", resourceCulture);
            }
        }
        
        public static string region_id_error_2 {
            get {
                return ResourceManager.GetString("region_id_error_2", resourceCulture);
            }
        }
        
        public static string region_id_error_4 {
            get {
                return ResourceManager.GetString("region_id_error_4", resourceCulture);
            }
        }

        public static string RegulationDateTime {
            get {
                return ResourceManager.GetString("RegulationDateTime", resourceCulture);
            }
        }

        public static string RegulationHours {
            get {
                return ResourceManager.GetString("RegulationHours", resourceCulture);
            }
        }
        
        public static string regulations_violations_file_path {
            get {
                return ResourceManager.GetString("regulations_violations_file_path", resourceCulture);
            }
        }
        
        public static string regulations_violations_report {
            get {
                return ResourceManager.GetString("regulations_violations_report", resourceCulture);
            }
        }
        
        public static string Report_Type {
            get {
                return ResourceManager.GetString("Report_Type", resourceCulture);
            }
        }
        
        public static string ReportView {
            get {
                return ResourceManager.GetString("ReportView", resourceCulture);
            }
        }
        
        public static string Saturday {
            get {
                return ResourceManager.GetString("Saturday", resourceCulture);
            }
        }
        
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        public static string Schedule {
            get {
                return ResourceManager.GetString("Schedule", resourceCulture);
            }
        }
        
        public static string SelectDate {
            get {
                return ResourceManager.GetString("SelectDate", resourceCulture);
            }
        }
        
        public static string SelectWeekDays {
            get {
                return ResourceManager.GetString("SelectWeekDays", resourceCulture);
            }
        }
        
        public static string ServerMonthFormat {
            get {
                return ResourceManager.GetString("ServerMonthFormat", resourceCulture);
            }
        }
        
        public static string ServerYearFormat {
            get {
                return ResourceManager.GetString("ServerYearFormat", resourceCulture);
            }
        }
        
        public static string ShowTotalForEveryPerson {
            get {
                return ResourceManager.GetString("ShowTotalForEveryPerson", resourceCulture);
            }
        }
        
        public static string Slaves_id {
            get {
                return ResourceManager.GetString("Slaves_id", resourceCulture);
            }
        }
        
        public static string Specialty {
            get {
                return ResourceManager.GetString("Specialty", resourceCulture);
            }
        }
        
        public static string subtotal_visible {
            get {
                return ResourceManager.GetString("subtotal_visible", resourceCulture);
            }
        }
        
        public static string summary_file_path {
            get {
                return ResourceManager.GetString("summary_file_path", resourceCulture);
            }
        }
        
        public static string summary_file_path_compressed {
            get {
                return ResourceManager.GetString("summary_file_path_compressed", resourceCulture);
            }
        }
        
        public static string summary_report {
            get {
                return ResourceManager.GetString("summary_report", resourceCulture);
            }
        }
        
        public static string Summary_Simplified_file_path {
            get {
                return ResourceManager.GetString("Summary_Simplified_file_path", resourceCulture);
            }
        }
        
        public static string Summary_Simplified_Report {
            get {
                return ResourceManager.GetString("Summary_Simplified_Report", resourceCulture);
            }
        }
        
        public static string Surname {
            get {
                return ResourceManager.GetString("Surname", resourceCulture);
            }
        }
        
        public static string t12_file_path {
            get {
                return ResourceManager.GetString("t12_file_path", resourceCulture);
            }
        }
        
        public static string t12_report {
            get {
                return ResourceManager.GetString("t12_report", resourceCulture);
            }
        }
        
        public static string t13_file_path {
            get {
                return ResourceManager.GetString("t13_file_path", resourceCulture);
            }
        }
        
        public static string t13_report {
            get {
                return ResourceManager.GetString("t13_report", resourceCulture);
            }
        }
        
        public static string Tabnum {
            get {
                return ResourceManager.GetString("Tabnum", resourceCulture);
            }
        }

        public static string Tasks {
            get {
                return ResourceManager.GetString("Tasks", resourceCulture);
            }
        }
        
        public static string Time {
            get {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }

        public static string TimeArena {
            get {
                return ResourceManager.GetString("TimeArena", resourceCulture);
            }
        }
        
        public static string TimeBegin {
            get {
                return ResourceManager.GetString("TimeBegin", resourceCulture);
            }
        }
        
        public static string TimeIn {
            get {
                return ResourceManager.GetString("TimeIn", resourceCulture);
            }
        }
        
        public static string TimeInterval {
            get {
                return ResourceManager.GetString("TimeInterval", resourceCulture);
            }
        }

        public static string TimeOfPresence {
            get {
                return ResourceManager.GetString("TimeOfPresence", resourceCulture);
            }
        }
        
        public static string TimeOut {
            get {
                return ResourceManager.GetString("TimeOut", resourceCulture);
            }
        }
        
        public static string TooManyResultsError {
            get {
                return ResourceManager.GetString("TooManyResultsError", resourceCulture);
            }
        }
        
        public static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }
        
        public static string TotalForDay {
            get {
                return ResourceManager.GetString("TotalForDay", resourceCulture);
            }
        }
        
        public static string TotalForMonth {
            get {
                return ResourceManager.GetString("TotalForMonth", resourceCulture);
            }
        }

        public static string Truancy {
            get {
                return ResourceManager.GetString("Truancy", resourceCulture);
            }
        }
        
        public static string truants_only {
            get {
                return ResourceManager.GetString("truants_only", resourceCulture);
            }
        }
        
        public static string TypePasskind {
            get {
                return ResourceManager.GetString("TypePasskind", resourceCulture);
            }
        }
        
        public static string UntimelyLeaving {
            get {
                return ResourceManager.GetString("UntimelyLeaving", resourceCulture);
            }
        }
        
        public static string user_status {
            get {
                return ResourceManager.GetString("user_status", resourceCulture);
            }
        }
        
        public static string user_status_report_file_path {
            get {
                return ResourceManager.GetString("user_status_report_file_path", resourceCulture);
            }
        }

        public static string UserDefinedPeriod {
            get {
                return ResourceManager.GetString("UserDefinedPeriod", resourceCulture);
            }
        }

        public static string UserId {
            get {
                return ResourceManager.GetString("UserId", resourceCulture);
            }
        }

        public static string Username {
            get {
                return ResourceManager.GetString("Username", resourceCulture);
            }
        }
        
        public static string users_of_access_levels {
            get {
                return ResourceManager.GetString("users_of_access_levels", resourceCulture);
            }
        }
        
        public static string users_of_access_levels_file_path {
            get {
                return ResourceManager.GetString("users_of_access_levels_file_path", resourceCulture);
            }
        }

        public static string UsersDepartments {
            get {
                return ResourceManager.GetString("UsersDepartments", resourceCulture);
            }
        }

        public static string UsersReports {
            get {
                return ResourceManager.GetString("UsersReports", resourceCulture);
            }
        }
        
        public static string ViolationType {
            get {
                return ResourceManager.GetString("ViolationType", resourceCulture);
            }
        }
        
        public static string VoucherCopy {
            get {
                return ResourceManager.GetString("VoucherCopy", resourceCulture);
            }
        }
        
        public static string where_are_walking_person {
            get {
                return ResourceManager.GetString("where_are_walking_person", resourceCulture);
            }
        }
        
        public static string where_are_walking_person_file_path {
            get {
                return ResourceManager.GetString("where_are_walking_person_file_path", resourceCulture);
            }
        }

        public static string WithLate {
            get {
                return ResourceManager.GetString("WithLate", resourceCulture);
            }
        }
        
        public static string WorkedHours {
            get {
                return ResourceManager.GetString("WorkedHours", resourceCulture);
            }
        }
        
        public static string WorkedTimeCodeAbsence {
            get {
                return ResourceManager.GetString("WorkedTimeCodeAbsence", resourceCulture);
            }
        }
        
        public static string WorkedTimeCodeDayOff {
            get {
                return ResourceManager.GetString("WorkedTimeCodeDayOff", resourceCulture);
            }
        }
        
        public static string WorkedTimeCodePresence {
            get {
                return ResourceManager.GetString("WorkedTimeCodePresence", resourceCulture);
            }
        }
        
        public static string working_region {
            get {
                return ResourceManager.GetString("working_region", resourceCulture);
            }
        }

        public static string WorkingTime {
            get {
                return ResourceManager.GetString("WorkingTime", resourceCulture);
            }
        }
        
        public static string WorktimeReports {
            get {
                return ResourceManager.GetString("WorktimeReports", resourceCulture);
            }
        }
        
        public static string WorktimeReportsResult {
            get {
                return ResourceManager.GetString("WorktimeReportsResult", resourceCulture);
            }
        }
        
        public static string WorkTimeRoles_WorktimeOperator_Description {
            get {
                return ResourceManager.GetString("WorkTimeRoles_WorktimeOperator_Description", resourceCulture);
            }
        }
        
        public static string WorkTimeRoles_WorktimeOperator_DisplayName {
            get {
                return ResourceManager.GetString("WorkTimeRoles_WorktimeOperator_DisplayName", resourceCulture);
            }
        }
        
        public static string zone_id {
            get {
                return ResourceManager.GetString("zone_id", resourceCulture);
            }
        }
    }
}
