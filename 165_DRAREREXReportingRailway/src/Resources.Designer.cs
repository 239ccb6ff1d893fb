namespace DRAREREX.Reporting.Railway {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DRAREREX.Reporting.Railway.Resources", typeof(Resources).Assembly);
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
        
        /// <summary>
        ///   Looks up a localized string similar to контроллеры доступа.
        /// </summary>
        public static string Access_String {
            get {
                return ResourceManager.GetString("Access_String", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to дата.
        /// </summary>
        public static string CardDate {
            get {
                return ResourceManager.GetString("CardDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}.{1}.{2}.
        /// </summary>
        public static string ClientMonthFormat {
            get {
                return ResourceManager.GetString("ClientMonthFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {2}.
        /// </summary>
        public static string ClientYearFormat {
            get {
                return ResourceManager.GetString("ClientYearFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _compressed.
        /// </summary>
        public static string compressed_report {
            get {
                return ResourceManager.GetString("compressed_report", resourceCulture);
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
        
        /// <summary>
        ///   Looks up a localized string similar to Join of multiple tables are not supported..
        /// </summary>
        public static string DataSourceError {
            get {
                return ResourceManager.GetString("DataSourceError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Дата.
        /// </summary>
        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;h5&gt; Параметр &lt;code&gt;{0}&lt;/code&gt; должен быть непустым. &lt;/ h5&gt; &lt;p&gt; Параметр отвечает за начало периода формирования отчета, в следующем формате: «yyyy-MM-dd». &lt;/ P&gt;.
        /// </summary>
        public static string date_error_1 {
            get {
                return ResourceManager.GetString("date_error_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;h5&gt; Параметр &lt;code&gt;{0}&lt;/code&gt; должен быть непустым. &lt;/ h5&gt; &lt;p&gt; Параметр отвечает за конец периода формирования отчета, в следующем формате: «yyyy-MM-dd». &lt;/ P&gt;.
        /// </summary>
        public static string date_error_2 {
            get {
                return ResourceManager.GetString("date_error_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Выбрана дата с {0} по {1}.
        /// </summary>
        public static string DateIntervalFromTo {
            get {
                return ResourceManager.GetString("DateIntervalFromTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to целочисленный идентификатор департамента.
        /// </summary>
        public static string department_id {
            get {
                return ResourceManager.GetString("department_id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;h5&gt; Параметр &lt;code&gt;{0}&lt;/code&gt; должен быть целым положительным числом. &lt;/ h5&gt; &lt;p&gt; Параметр отвечает за идентификатор департамента. &lt;/ P&gt;.
        /// </summary>
        public static string department_id_error_1 {
            get {
                return ResourceManager.GetString("department_id_error_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;h5&gt; Параметр &lt;code&gt;{0}&lt;/code&gt; должен быть непустым. &lt;/ h5&gt; &lt;p&gt; Параметр отвечает за идентификатор департамента. &lt;/ P&gt;.
        /// </summary>
        public static string department_id_error_2 {
            get {
                return ResourceManager.GetString("department_id_error_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;h5&gt; Департамент с таким идентификатором не найден. &lt;/ h5&gt; .
        /// </summary>
        public static string department_id_error_3 {
            get {
                return ResourceManager.GetString("department_id_error_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;h5&gt; Пользователи, связанные с данным департаментом не найдены. &lt;/ h5&gt; .
        /// </summary>
        public static string department_id_error_4 {
            get {
                return ResourceManager.GetString("department_id_error_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to id_персоны.
        /// </summary>
        public static string departments_persons_id {
            get {
                return ResourceManager.GetString("departments_persons_id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Railway/DirectionLargeReport.rdlc.
        /// </summary>
        public static string direction_enlarged_report_file_path {
            get {
                return ResourceManager.GetString("direction_enlarged_report_file_path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Direction для департамента.
        /// </summary>
        public static string direction_report {
            get {
                return ResourceManager.GetString("direction_report", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Railway/DirectionReport.rdlc.
        /// </summary>
        public static string direction_report_file_path {
            get {
                return ResourceManager.GetString("direction_report_file_path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to длительность.
        /// </summary>
        public static string Duration {
            get {
                return ResourceManager.GetString("Duration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ⌀ На работе.
        /// </summary>
        public static string EmployeeCountAtWork {
            get {
                return ResourceManager.GetString("EmployeeCountAtWork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ⌀ % На работе.
        /// </summary>
        public static string EmployeeCountAtWorkPercent {
            get {
                return ResourceManager.GetString("EmployeeCountAtWorkPercent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ⌀ Сотрудников.
        /// </summary>
        public static string EmployeeCountInDepartment {
            get {
                return ResourceManager.GetString("EmployeeCountInDepartment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (Big).
        /// </summary>
        public static string enlarged_report {
            get {
                return ResourceManager.GetString("enlarged_report", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка.
        /// </summary>
        public static string ErrorMessage {
            get {
                return ResourceManager.GetString("ErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип ошибки.
        /// </summary>
        public static string ErrorType {
            get {
                return ResourceManager.GetString("ErrorType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Полный доступ.
        /// </summary>
        public static string FullAccess {
            get {
                return ResourceManager.GetString("FullAccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ф.И.О.
        /// </summary>
        public static string FullName {
            get {
                return ResourceManager.GetString("FullName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General Report.
        /// </summary>
        public static string general_report {
            get {
                return ResourceManager.GetString("general_report", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Borders на заголовках групп.
        /// </summary>
        public static string general_report_detailed {
            get {
                return ResourceManager.GetString("general_report_detailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Railway/GeneralDetailedReport.rdlc.
        /// </summary>
        public static string general_report_detailed_file_path {
            get {
                return ResourceManager.GetString("general_report_detailed_file_path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Railway/GeneralReport.rdlc.
        /// </summary>
        public static string general_report_file_path {
            get {
                return ResourceManager.GetString("general_report_file_path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Праздники.
        /// </summary>
        public static string Holidays {
            get {
                return ResourceManager.GetString("Holidays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Пользователи системы.
        /// </summary>
        public static string MembershipUsers {
            get {
                return ResourceManager.GetString("MembershipUsers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Имя.
        /// </summary>
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to примечание.
        /// </summary>
        public static string Note {
            get {
                return ResourceManager.GetString("Note", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to дней.
        /// </summary>
        public static string ofDays {
            get {
                return ResourceManager.GetString("ofDays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Пароль.
        /// </summary>
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to целочисленный идентификатор персоны.
        /// </summary>
        public static string person_id {
            get {
                return ResourceManager.GetString("person_id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;h5&gt; Параметр &lt;code&gt;{0}&lt;/code&gt; должен быть целым положительным числом. &lt;/ h5&gt; &lt;p&gt; Параметр отвечает за идентификатор персоны. &lt;/ P&gt;.
        /// </summary>
        public static string person_id_error_1 {
            get {
                return ResourceManager.GetString("person_id_error_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;h5&gt; Параметр &lt;code&gt;{0}&lt;/code&gt; должен быть непустым. &lt;/ h5&gt; &lt;p&gt; Параметр отвечает за идентификатор персоны. &lt;/ P&gt;.
        /// </summary>
        public static string person_id_error_2 {
            get {
                return ResourceManager.GetString("person_id_error_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;h5&gt; Персона с таким идентификатором не найдена. &lt;/ h5&gt; .
        /// </summary>
        public static string person_id_error_4 {
            get {
                return ResourceManager.GetString("person_id_error_4", resourceCulture);
            }
        }
        
        public static string PointOfPassage {
            get {
                return ResourceManager.GetString("PointOfPassage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Отчеты для железной дороги.
        /// </summary>
        public static string RailwayReports {
            get {
                return ResourceManager.GetString("RailwayReports", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to считыватели.
        /// </summary>
        public static string Readers_String {
            get {
                return ResourceManager.GetString("Readers_String", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to целочисленный идентификатор регионов.
        /// </summary>
        public static string region_id {
            get {
                return ResourceManager.GetString("region_id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;h5&gt; Параметр &lt;code&gt;{0}&lt;/code&gt; должен быть целым положительным числом. &lt;/ h5&gt; &lt;p&gt; Параметр отвечает за идентификатор региона. &lt;/ P&gt;.
        /// </summary>
        public static string region_id_error_1 {
            get {
                return ResourceManager.GetString("region_id_error_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;h5&gt; Параметр &lt;code&gt;{0}&lt;/code&gt; должен быть непустым. &lt;/ h5&gt; &lt;p&gt; Параметр отвечает за идентификатор региона. &lt;/ P&gt;.
        /// </summary>
        public static string region_id_error_2 {
            get {
                return ResourceManager.GetString("region_id_error_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;h5&gt; Пользователи, связанные с данным регионом не найдены. &lt;/ h5&gt; .
        /// </summary>
        public static string region_id_error_4 {
            get {
                return ResourceManager.GetString("region_id_error_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип отчета.
        /// </summary>
        public static string Report_Type {
            get {
                return ResourceManager.GetString("Report_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to result.
        /// </summary>
        public static string ReportResult {
            get {
                return ResourceManager.GetString("ReportResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Сохранить.
        /// </summary>
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}.{1}.{2}.
        /// </summary>
        public static string ServerMonthFormat {
            get {
                return ResourceManager.GetString("ServerMonthFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}.
        /// </summary>
        public static string ServerYearFormat {
            get {
                return ResourceManager.GetString("ServerYearFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Варианты работ.
        /// </summary>
        public static string Tasks {
            get {
                return ResourceManager.GetString("Tasks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to время.
        /// </summary>
        public static string Time {
            get {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to время начала.
        /// </summary>
        public static string TimeBegin {
            get {
                return ResourceManager.GetString("TimeBegin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;h5&gt; Отчет содержит {0} записей. Эта модель отчета может данную запись. Пожалуйста, выберите меньший диапазон дат. &lt;/ h5&gt; .
        /// </summary>
        public static string TooManyResultsError {
            get {
                return ResourceManager.GetString("TooManyResultsError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to итог.
        /// </summary>
        public static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Всего за день.
        /// </summary>
        public static string TotalForDay {
            get {
                return ResourceManager.GetString("TotalForDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Всего за месяц.
        /// </summary>
        public static string TotalForMonth {
            get {
                return ResourceManager.GetString("TotalForMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Выбран пользовательский период.
        /// </summary>
        public static string UserDefinedPeriod {
            get {
                return ResourceManager.GetString("UserDefinedPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ID.
        /// </summary>
        public static string UserId {
            get {
                return ResourceManager.GetString("UserId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Департаменты.
        /// </summary>
        public static string UsersDepartments {
            get {
                return ResourceManager.GetString("UsersDepartments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Отчеты.
        /// </summary>
        public static string UsersReports {
            get {
                return ResourceManager.GetString("UsersReports", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Рабочее время.
        /// </summary>
        public static string WorkingTime {
            get {
                return ResourceManager.GetString("WorkingTime", resourceCulture);
            }
        }
    }
}
