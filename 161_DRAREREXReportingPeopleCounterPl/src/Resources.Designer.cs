namespace DRAREREX.Reporting.PeopleCounterPlugin {
    using System;
    
    
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DRAREREX.Reporting.PeopleCounterPlugin.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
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
        ///   Ищет локализованную строку, похожую на Действие.
        /// </summary>
        public static string Action {
            get {
                return ResourceManager.GetString("Action", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отчет построен по датчикам действий [{0}] кол-во вхождений {1}.
        /// </summary>
        public static string ActionCounterReport_Description {
            get {
                return ResourceManager.GetString("ActionCounterReport_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Заход.
        /// </summary>
        public static string ActionCounterReportIn {
            get {
                return ResourceManager.GetString("ActionCounterReportIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выход.
        /// </summary>
        public static string ActionCounterReportOut {
            get {
                return ResourceManager.GetString("ActionCounterReportOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные систем Учета Световой индикации и чековых технологий.
        /// </summary>
        public static string ActionCounterReportWithPosSubtitle {
            get {
                return ResourceManager.GetString("ActionCounterReportWithPosSubtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отчет построен по датчикам действий.
        /// </summary>
        public static string ActionCounterSubtitle {
            get {
                return ResourceManager.GetString("ActionCounterSubtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вход.
        /// </summary>
        public static string ActionIn {
            get {
                return ResourceManager.GetString("ActionIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выход.
        /// </summary>
        public static string ActionOut {
            get {
                return ResourceManager.GetString("ActionOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Датчики индикации.
        /// </summary>
        public static string ActionsDetectors {
            get {
                return ResourceManager.GetString("ActionsDetectors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Возрастной диапазон.
        /// </summary>
        public static string Age_range {
            get {
                return ResourceManager.GetString("Age_range", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбрать все.
        /// </summary>
        public static string AllListItems {
            get {
                return ResourceManager.GetString("AllListItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Учитывать часовые пояса для серверов.
        /// </summary>
        public static string ApplyTimeZone {
            get {
                return ResourceManager.GetString("ApplyTimeZone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Границы.
        /// </summary>
        public static string Border {
            get {
                return ResourceManager.GetString("Border", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Камеры.
        /// </summary>
        public static string CamsList {
            get {
                return ResourceManager.GetString("CamsList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вывести данные таблицей.
        /// </summary>
        public static string ChartView {
            get {
                return ResourceManager.GetString("ChartView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Количество чеков.
        /// </summary>
        public static string ChecksCount {
            get {
                return ResourceManager.GetString("ChecksCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Количество.
        /// </summary>
        public static string Count {
            get {
                return ResourceManager.GetString("Count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Даты [&quot;с&quot; {0} &quot;по&quot; {1} ].
        /// </summary>
        public static string DateIntervalFromTo {
            get {
                return ResourceManager.GetString("DateIntervalFromTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Статистика по камере.
        /// </summary>
        public static string FaceCounterByCameraReport {
            get {
                return ResourceManager.GetString("FaceCounterByCameraReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Статистика по лицам.
        /// </summary>
        public static string FaceCounterByFaceCaptureReport {
            get {
                return ResourceManager.GetString("FaceCounterByFaceCaptureReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сводный отчет по лицам.
        /// </summary>
        public static string FaceCounterReport {
            get {
                return ResourceManager.GetString("FaceCounterReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отчет построен по данным Распознавания лиц Группы отчетов событий.
        /// </summary>
        public static string FaceCounterReport_Description {
            get {
                return ResourceManager.GetString("FaceCounterReport_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные Распознавания лиц Группы отчетов событий.
        /// </summary>
        public static string FaceCounterSubtitle {
            get {
                return ResourceManager.GetString("FaceCounterSubtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Статистика по обнаружениям.
        /// </summary>
        public static string FaceCounterSummaryReport {
            get {
                return ResourceManager.GetString("FaceCounterSummaryReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Женские.
        /// </summary>
        public static string Female {
            get {
                return ResourceManager.GetString("Female", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на FirServers.
        /// </summary>
        public static string Firservers {
            get {
                return ResourceManager.GetString("Firservers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Аналитика лиц.
        /// </summary>
        public static string GenderAnalyticsReport {
            get {
                return ResourceManager.GetString("GenderAnalyticsReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Посещаемость.
        /// </summary>
        public static string Interval {
            get {
                return ResourceManager.GetString("Interval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &lt;b&gt;Интервал &quot;с&quot; {0} &quot;по&quot; {1}, подробность {2}&lt;/b&gt;.
        /// </summary>
        public static string IntervalDateTimeData {
            get {
                return ResourceManager.GetString("IntervalDateTimeData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Мужские.
        /// </summary>
        public static string Male {
            get {
                return ResourceManager.GetString("Male", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Управление отчетами.
        /// </summary>
        public static string ManageReports {
            get {
                return ResourceManager.GetString("ManageReports", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Максимальное значение.
        /// </summary>
        public static string MaxValue {
            get {
                return ResourceManager.GetString("MaxValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Максималное значение за весь период.
        /// </summary>
        public static string MaxValueByAllPeriod {
            get {
                return ResourceManager.GetString("MaxValueByAllPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пользователи.
        /// </summary>
        public static string MembershipUsers {
            get {
                return ResourceManager.GetString("MembershipUsers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет данных.
        /// </summary>
        public static string NoData {
            get {
                return ResourceManager.GetString("NoData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на по дням.
        /// </summary>
        public static string OnDays {
            get {
                return ResourceManager.GetString("OnDays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на по часам.
        /// </summary>
        public static string OnHours {
            get {
                return ResourceManager.GetString("OnHours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на по месяцам.
        /// </summary>
        public static string OnMonth {
            get {
                return ResourceManager.GetString("OnMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на по годам.
        /// </summary>
        public static string OnYears {
            get {
                return ResourceManager.GetString("OnYears", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Количество вошедших.
        /// </summary>
        public static string PeopleCount {
            get {
                return ResourceManager.GetString("PeopleCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Посещаемость тепловым датчиком.
        /// </summary>
        public static string PeopleCounterReport {
            get {
                return ResourceManager.GetString("PeopleCounterReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отчет построен по датчикам индикации Обнаружения движущихся объектов.
        /// </summary>
        public static string PeopleCounterReport_Description {
            get {
                return ResourceManager.GetString("PeopleCounterReport_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отчеты о данных Обнаружения движущихся объектов.
        /// </summary>
        public static string PeopleCounterReports {
            get {
                return ResourceManager.GetString("PeopleCounterReports", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отчет об обнаружении людей.
        /// </summary>
        public static string PeopleCounterReportsResult {
            get {
                return ResourceManager.GetString("PeopleCounterReportsResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Число человек в зоне.
        /// </summary>
        public static string PeopleCounterReportWithPos {
            get {
                return ResourceManager.GetString("PeopleCounterReportWithPos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Права для управления отчетами.
        /// </summary>
        public static string PeopleCounterRoles_PeopleCounterOperator_Description {
            get {
                return ResourceManager.GetString("PeopleCounterRoles_PeopleCounterOperator_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Управление отчетами.
        /// </summary>
        public static string PeopleCounterRoles_PeopleCounterOperator_DisplayName {
            get {
                return ResourceManager.GetString("PeopleCounterRoles_PeopleCounterOperator_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные Обнаружения движущихся объектов.
        /// </summary>
        public static string PeopleCounterSubtitle {
            get {
                return ResourceManager.GetString("PeopleCounterSubtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Кол-во.
        /// </summary>
        public static string PeopleCountShort {
            get {
                return ResourceManager.GetString("PeopleCountShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Интервал.
        /// </summary>
        public static string Period {
            get {
                return ResourceManager.GetString("Period", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на выводить только итог.
        /// </summary>
        public static string ShowOnlyTotal {
            get {
                return ResourceManager.GetString("ShowOnlyTotal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Показывать итог.
        /// </summary>
        public static string ShowTotal {
            get {
                return ResourceManager.GetString("ShowTotal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Источники.
        /// </summary>
        public static string Source {
            get {
                return ResourceManager.GetString("Source", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите источники { 0}.
        /// </summary>
        public static string SourceDescriptorList {
            get {
                return ResourceManager.GetString("SourceDescriptorList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Описание серверов Обнаружения движущихся объектов.
        /// </summary>
        public static string SourceProtocolSourceTypeCaption {
            get {
                return ResourceManager.GetString("SourceProtocolSourceTypeCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сумма чеков.
        /// </summary>
        public static string SumChecks {
            get {
                return ResourceManager.GetString("SumChecks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбрано источников { 0}.
        /// </summary>
        public static string SumSelectedSources {
            get {
                return ResourceManager.GetString("SumSelectedSources", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Время.
        /// </summary>
        public static string Time {
            get {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Интервал.
        /// </summary>
        public static string TimeRange {
            get {
                return ResourceManager.GetString("TimeRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Z.
        /// </summary>
        public static string timezone {
            get {
                return ResourceManager.GetString("timezone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Итого.
        /// </summary>
        public static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Общие данные.
        /// </summary>
        public static string TotalData {
            get {
                return ResourceManager.GetString("TotalData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не определен.
        /// </summary>
        public static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Легенда.
        /// </summary>
        public static string UsersReports {
            get {
                return ResourceManager.GetString("UsersReports", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up the name of the action counter report (the name its metadata and title read).
        /// </summary>
        public static string ActionCounterReport {
            get {
                return ResourceManager.GetString("ActionCounterReport", resourceCulture);
            }
        }
    }
}
