namespace DRAREREX.Reporting.AccessManager
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;
    
    
    /// <summary>
    ///   Класс ресурсов со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс был автоматически создан средством StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить одно из своих имен в файл, выполните ResGen с параметром
    // /str=cs либо перестройте свой проект VS.
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode()]
    public class Resources
    {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DRAREREX.Reporting.AccessManager.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурсов со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Файл с разграничением доступа.
        /// </summary>
        public static string access_levels_users {
            get {
                return ResourceManager.GetString("access_levels_users", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на D:\AccessManager\.
        /// </summary>
        public static string access_levels_users_file_path {
            get {
                return ResourceManager.GetString("access_levels_users_file_path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Точки доступа.
        /// </summary>
        public static string Access_String {
            get {
                return ResourceManager.GetString("Access_String", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Доступ.
        /// </summary>
        public static string AccessLevel {
            get {
                return ResourceManager.GetString("AccessLevel", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Генератор отчетов ActiveDataStore.
        /// </summary>
        public static string AccessManagerReports {
            get {
                return ResourceManager.GetString("AccessManagerReports", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Результат отчета.
        /// </summary>
        public static string AccessManagerReportsResult {
            get {
                return ResourceManager.GetString("AccessManagerReportsResult", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Предоставляет возможность выполнения отчетов AccessManager..
        /// </summary>
        public static string AccessManagerRoles_AccessManagerOperator_Description {
            get {
                return ResourceManager.GetString("AccessManagerRoles_AccessManagerOperator_Description", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отчеты AccessManager.
        /// </summary>
        public static string AccessManagerRoles_AccessManagerOperator_DisplayName {
            get {
                return ResourceManager.GetString("AccessManagerRoles_AccessManagerOperator_DisplayName", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Точки доступа.
        /// </summary>
        public static string AccessPoints {
            get {
                return ResourceManager.GetString("AccessPoints", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Администратор.
        /// </summary>
        public static string Admin {
            get {
                return ResourceManager.GetString("Admin", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Все элементы списка.
        /// </summary>
        public static string AllListItems {
            get {
                return ResourceManager.GetString("AllListItems", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Время прихода - ухода.
        /// </summary>
        public static string ArrivalLeavingTime {
            get {
                return ResourceManager.GetString("ArrivalLeavingTime", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вернуться.
        /// </summary>
        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на По доступу.
        /// </summary>
        public static string ByAccess {
            get {
                return ResourceManager.GetString("ByAccess", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на По контроллерам и считывателям.
        /// </summary>
        public static string ByReaders {
            get {
                return ResourceManager.GetString("ByReaders", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Карточка.
        /// </summary>
        public static string Card {
            get {
                return ResourceManager.GetString("Card", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дата.
        /// </summary>
        public static string CardDate {
            get {
                return ResourceManager.GetString("CardDate", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Компактный.
        /// </summary>
        public static string compressed_report {
            get {
                return ResourceManager.GetString("compressed_report", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Рабочая станция.
        /// </summary>
        public static string Computer {
            get {
                return ResourceManager.GetString("Computer", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сегодня.
        /// </summary>
        public static string current_date {
            get {
                return ResourceManager.GetString("current_date", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отчет не содержит данных.
        /// </summary>
        public static string DataSourceError {
            get {
                return ResourceManager.GetString("DataSourceError", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дата.
        /// </summary>
        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Интервал с {0} по {1}.
        /// </summary>
        public static string DateIntervalFromTo {
            get {
                return ResourceManager.GetString("DateIntervalFromTo", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дата выдачи.
        /// </summary>
        public static string DateOfIssue {
            get {
                return ResourceManager.GetString("DateOfIssue", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Прошло дней.
        /// </summary>
        public static string days_ago {
            get {
                return ResourceManager.GetString("days_ago", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подразделение.
        /// </summary>
        public static string department_id {
            get {
                return ResourceManager.GetString("department_id", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Категория подразделения.
        /// </summary>
        public static string DepartmentPass {
            get {
                return ResourceManager.GetString("DepartmentPass", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подразделения сотрудников.
        /// </summary>
        public static string departments_persons_id {
            get {
                return ResourceManager.GetString("departments_persons_id", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отключённые учётные записи.
        /// </summary>
        public static string disabled_users {
            get {
                return ResourceManager.GetString("disabled_users", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сотрудников на работе.
        /// </summary>
        public static string EmployeeCountAtWork {
            get {
                return ResourceManager.GetString("EmployeeCountAtWork", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сотрудников на работе в %.
        /// </summary>
        public static string EmployeeCountAtWorkPercent {
            get {
                return ResourceManager.GetString("EmployeeCountAtWorkPercent", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Всего сотрудников в подразделении.
        /// </summary>
        public static string EmployeeCountInDepartment {
            get {
                return ResourceManager.GetString("EmployeeCountInDepartment", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Табельный номер.
        /// </summary>
        public static string EmployeeNumber {
            get {
                return ResourceManager.GetString("EmployeeNumber", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расширенный.
        /// </summary>
        public static string enlarged_report {
            get {
                return ResourceManager.GetString("enlarged_report", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Файл для расширенного варианта отчёта:.
        /// </summary>
        public static string enlarged_where_are_walking_person_file_path {
            get {
                return ResourceManager.GetString("enlarged_where_are_walking_person_file_path", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Список событий.
        /// </summary>
        public static string EventsList {
            get {
                return ResourceManager.GetString("EventsList", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на ID события.
        /// </summary>
        public static string EventsReacts_id {
            get {
                return ResourceManager.GetString("EventsReacts_id", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнить.
        /// </summary>
        public static string Execute {
            get {
                return ResourceManager.GetString("Execute", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Просроченные учётные записи.
        /// </summary>
        public static string expired_users {
            get {
                return ResourceManager.GetString("expired_users", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дата окончания действия.
        /// </summary>
        public static string ExpiryDate {
            get {
                return ResourceManager.GetString("ExpiryDate", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Файл для отчёта "Начало и конец рабочего дня":.
        /// </summary>
        public static string first_and_last_file_path {
            get {
                return ResourceManager.GetString("first_and_last_file_path", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Файл для отчeта "Начало и конец рабочего дня за неделю, месяц":.
        /// </summary>
        public static string first_and_last_file_path_month {
            get {
                return ResourceManager.GetString("first_and_last_file_path_month", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало и конец рабочего дня.
        /// </summary>
        public static string first_and_last_pass {
            get {
                return ResourceManager.GetString("first_and_last_pass", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало и конец рабочего дня.
        /// </summary>
        public static string first_last_card {
            get {
                return ResourceManager.GetString("first_last_card", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Полный доступ.
        /// </summary>
        public static string FullAccess {
            get {
                return ResourceManager.GetString("FullAccess", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фамилия, имя, отчество.
        /// </summary>
        public static string FullName {
            get {
                return ResourceManager.GetString("FullName", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Общий.
        /// </summary>
        public static string general_report {
            get {
                return ResourceManager.GetString("general_report", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Общий расширенный.
        /// </summary>
        public static string general_report_detailed {
            get {
                return ResourceManager.GetString("general_report_detailed", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Прошло времени.
        /// </summary>
        public static string HowLongAgo {
            get {
                return ResourceManager.GetString("HowLongAgo", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Кем выдана.
        /// </summary>
        public static string IssuedBy {
            get {
                return ResourceManager.GetString("IssuedBy", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Кому выдана.
        /// </summary>
        public static string IssuedTo {
            get {
                return ResourceManager.GetString("IssuedTo", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Последняя прошедшая.
        /// </summary>
        public static string LastCome {
            get {
                return ResourceManager.GetString("LastCome", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Последнее устройство.
        /// </summary>
        public static string LastDevice {
            get {
                return ResourceManager.GetString("LastDevice", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Заблокированные учётные записи.
        /// </summary>
        public static string locked_users {
            get {
                return ResourceManager.GetString("locked_users", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Управление отчётами.
        /// </summary>
        public static string ManageReports {
            get {
                return ResourceManager.GetString("ManageReports", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Управление пользователями.
        /// </summary>
        public static string ManageUsers {
            get {
                return ResourceManager.GetString("ManageUsers", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Учётные записи.
        /// </summary>
        public static string MembershipUsers {
            get {
                return ResourceManager.GetString("MembershipUsers", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Имя.
        /// </summary>
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        public static string no_comme_employees {
            get {
                return ResourceManager.GetString("no_comme_employees", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на D:\AccessManager\station_class_typerporterds_file.rdlc.
        /// </summary>
        public static string no_comme_employees_report_file_path {
            get {
                return ResourceManager.GetString("no_comme_employees_report_file_path", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Доступ отсутствует.
        /// </summary>
        public static string NoAccess {
            get {
                return ResourceManager.GetString("NoAccess", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не задан.
        /// </summary>
        public static string NoPeriod {
            get {
                return ResourceManager.GetString("NoPeriod", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Всех.
        /// </summary>
        public static string NoReaders {
            get {
                return ResourceManager.GetString("NoReaders", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Оператор AccessServer.
        /// </summary>
        public static string Operator {
            get {
                return ResourceManager.GetString("Operator", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Реакция.
        /// </summary>
        public static string OperatorReact {
            get {
                return ResourceManager.GetString("OperatorReact", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Операторы.
        /// </summary>
        public static string Operators_id {
            get {
                return ResourceManager.GetString("Operators_id", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Прохождения по видам.
        /// </summary>
        public static string passkind_file_path {
            get {
                return ResourceManager.GetString("passkind_file_path", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Прохождения по видам.
        /// </summary>
        public static string PasskindReport {
            get {
                return ResourceManager.GetString("PasskindReport", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пароль.
        /// </summary>
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Период.
        /// </summary>
        public static string Period {
            get {
                return ResourceManager.GetString("Period", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Категория с {0} по {1}.
        /// </summary>
        public static string PeriodPass {
            get {
                return ResourceManager.GetString("PeriodPass", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сотрудник.
        /// </summary>
        public static string person_id {
            get {
                return ResourceManager.GetString("person_id", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Телефон.
        /// </summary>
        public static string Phone {
            get {
                return ResourceManager.GetString("Phone", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фотоидентификационные события.
        /// </summary>
        public static string photoidentification_events {
            get {
                return ResourceManager.GetString("photoidentification_events", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на D:\AccessManager\.
        /// </summary>
        public static string photoidentification_events_file_path {
            get {
                return ResourceManager.GetString("photoidentification_events_file_path", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Точка прохода.
        /// </summary>
        public static string PointOfPassage {
            get {
                return ResourceManager.GetString("PointOfPassage", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Должность.
        /// </summary>
        public static string Position {
            get {
                return ResourceManager.GetString("Position", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Список реакций.
        /// </summary>
        public static string ReactsList {
            get {
                return ResourceManager.GetString("ReactsList", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Точки прохода.
        /// </summary>
        public static string Readers_String {
            get {
                return ResourceManager.GetString("Readers_String", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Регион.
        /// </summary>
        public static string region_id {
            get {
                return ResourceManager.GetString("region_id", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вид отчета.
        /// </summary>
        public static string Report_Type {
            get {
                return ResourceManager.GetString("Report_Type", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сохранить.
        /// </summary>
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбор столбцов.
        /// </summary>
        public static string SelectColumns {
            get {
                return ResourceManager.GetString("SelectColumns", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Объекты.
        /// </summary>
        public static string Slaves_id {
            get {
                return ResourceManager.GetString("Slaves_id", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Формирование отчетов.
        /// </summary>
        public static string Tasks {
            get {
                return ResourceManager.GetString("Tasks", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Всего.
        /// </summary>
        public static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вид прохода.
        /// </summary>
        public static string TypePasskind {
            get {
                return ResourceManager.GetString("TypePasskind", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Состояние пользователя.
        /// </summary>
        public static string user_status {
            get {
                return ResourceManager.GetString("user_status", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Файл для отчёта о состоянии пользователей:.
        /// </summary>
        public static string user_status_report_file_path {
            get {
                return ResourceManager.GetString("user_status_report_file_path", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Идентификатор пользователя.
        /// </summary>
        public static string UserId {
            get {
                return ResourceManager.GetString("UserId", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Логин.
        /// </summary>
        public static string Username {
            get {
                return ResourceManager.GetString("Username", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пользователи с разграничением доступа.
        /// </summary>
        public static string users_of_access_levels {
            get {
                return ResourceManager.GetString("users_of_access_levels", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на D:\AccessManager\.
        /// </summary>
        public static string users_of_access_levels_file_path {
            get {
                return ResourceManager.GetString("users_of_access_levels_file_path", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подразделения.
        /// </summary>
        public static string UsersDepartments {
            get {
                return ResourceManager.GetString("UsersDepartments", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отчеты пользователя.
        /// </summary>
        public static string UsersReports {
            get {
                return ResourceManager.GetString("UsersReports", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Где сейчас сотрудник.
        /// </summary>
        public static string where_are_walking_person {
            get {
                return ResourceManager.GetString("where_are_walking_person", resourceCulture);
            }
        }
        /// <summary>
        ///   Ищет локализованную строку, похожую на Файл для отчёта "Where are walking person":.
        /// </summary>
        public static string where_are_walking_person_file_path {
            get {
                return ResourceManager.GetString("where_are_walking_person_file_path", resourceCulture);
            }
        }
    }
}
