namespace DRAREREX.Reporting.AutoPlugin {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически с помощью StronglyTypedResourceBuilder
    // класс с помощью таких средств, как ResGen или Visual Studio.
    // Для добавления или удаления члена измените файл .ResX и снова запустите ResGen
    // с параметром /str, или перестройте свой проект VS.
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DRAREREX.Reporting.AutoPlugin.Resources", typeof(Resources).Assembly);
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
        ///   Ищет локализованную строку, похожую на Авто рапорты.
        /// </summary>
        public static string AutoReports {
            get {
                return ResourceManager.GetString("AutoReports", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Результат поиска в авто базах.
        /// </summary>
        public static string AutoReportsResult {
            get {
                return ResourceManager.GetString("AutoReportsResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Оператор авто базы (может просматривать все авто отчеты).
        /// </summary>
        public static string AutoRoles_AutoOperator_Description {
            get {
                return ResourceManager.GetString("AutoRoles_AutoOperator_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Оператор авто базы.
        /// </summary>
        public static string AutoRoles_AutoOperator_DisplayName {
            get {
                return ResourceManager.GetString("AutoRoles_AutoOperator_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Средняя скорость.
        /// </summary>
        public static string ChartViewAverageSpeed {
            get {
                return ResourceManager.GetString("ChartViewAverageSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Количество.
        /// </summary>
        public static string ChartViewCount {
            get {
                return ResourceManager.GetString("ChartViewCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Плотность потока.
        /// </summary>
        public static string ChartViewDensity {
            get {
                return ResourceManager.GetString("ChartViewDensity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Занятость полосы движения.
        /// </summary>
        public static string ChartViewOccupancy {
            get {
                return ResourceManager.GetString("ChartViewOccupancy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Количество.
        /// </summary>
        public static string ColumnTitleCount {
            get {
                return ResourceManager.GetString("ColumnTitleCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Плотность потока, N&lt;sub&gt;движ.&lt;/sub&gt;/км&lt;sub&gt;полосы&lt;/sub&gt;.
        /// </summary>
        public static string ColumnTitleDensity {
            get {
                return ResourceManager.GetString("ColumnTitleDensity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Занятость полосы движения, % .
        /// </summary>
        public static string ColumnTitleOccupancy {
            get {
                return ResourceManager.GetString("ColumnTitleOccupancy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Средняя скорость, км/ч.
        /// </summary>
        public static string ColumnTitleSpeed {
            get {
                return ResourceManager.GetString("ColumnTitleSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на C {0} по {1}.
        /// </summary>
        public static string DateIntervalFromTo {
            get {
                return ResourceManager.GetString("DateIntervalFromTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Время входа.
        /// </summary>
        public static string EntranceTime {
            get {
                return ResourceManager.GetString("EntranceTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Интервал на карте мал, либо ошибка построения графика.
        /// </summary>
        public static string ErrorIntervalTooSmall {
            get {
                return ResourceManager.GetString("ErrorIntervalTooSmall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выбраны данные для получения отчета.
        /// </summary>
        public static string ErrorNoResultDataSelected {
            get {
                return ResourceManager.GetString("ErrorNoResultDataSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось отправить, ошибка при работе с карточкой.
        /// </summary>
        public static string ErrorSaveToPDF {
            get {
                return ResourceManager.GetString("ErrorSaveToPDF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Время выхода.
        /// </summary>
        public static string ExitTime {
            get {
                return ResourceManager.GetString("ExitTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Поиск по номеру.
        /// </summary>
        public static string FindNumber {
            get {
                return ResourceManager.GetString("FindNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дата и время.
        /// </summary>
        public static string GridColumnDate {
            get {
                return ResourceManager.GetString("GridColumnDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Детектор.
        /// </summary>
        public static string GridColumnDetectorNname {
            get {
                return ResourceManager.GetString("GridColumnDetectorNname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Гос. номер.
        /// </summary>
        public static string GridColumnNumber {
            get {
                return ResourceManager.GetString("GridColumnNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую наGолове&lt;BR&gt;&lt;span&gt;нство&lt;/span&gt;.
        /// </summary>
        public static string GridColumnValidity {
            get {
                return ResourceManager.GetString("GridColumnValidity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на интервал.
        /// </summary>
        public static string Interval {
            get {
                return ResourceManager.GetString("Interval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Все данные за интервал {0} c {1} по {2}.
        /// </summary>
        public static string IntervalDateTimeData {
            get {
                return ResourceManager.GetString("IntervalDateTimeData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Полоса.
        /// </summary>
        public static string LanePrefix {
            get {
                return ResourceManager.GetString("LanePrefix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Полосы.
        /// </summary>
        public static string Lanes {
            get {
                return ResourceManager.GetString("Lanes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Карта не настроена.
        /// </summary>
        public static string MapIsNotConfigured {
            get {
                return ResourceManager.GetString("MapIsNotConfigured", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно построить таблицу, так как для расчета понадобилось бы слишком много сэмплов, попробуйте уменьшить параметр &quot;Время анализа&quot;.
        /// </summary>
        public static string MaxSamplesOfTrafficReportByTimeException {
            get {
                return ResourceManager.GetString("MaxSamplesOfTrafficReportByTimeException", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Момент времени.
        /// </summary>
        public static string PointOfTime {
            get {
                return ResourceManager.GetString("PointOfTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Распознаватели.
        /// </summary>
        public static string Recognizers {
            get {
                return ResourceManager.GetString("Recognizers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Распознаватели.
        /// </summary>
        public static string RecognizersReport {
            get {
                return ResourceManager.GetString("RecognizersReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Распознаватели (правые части мобильных устройств).
        /// </summary>
        public static string RecognizersReport_Description {
            get {
                return ResourceManager.GetString("RecognizersReport_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Источник данных.
        /// </summary>
        public static string Source {
            get {
                return ResourceManager.GetString("Source", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TrafficData.
        /// </summary>
        public static string SourceDescriptor {
            get {
                return ResourceManager.GetString("SourceDescriptor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TrafficData.&quot;&quot;.
        /// </summary>
        public static string SourceDescriptorList {
            get {
                return ResourceManager.GetString("SourceDescriptorList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Время в зоне.
        /// </summary>
        public static string TimeInArea {
            get {
                return ResourceManager.GetString("TimeInArea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Время в зоне меньше порога.
        /// </summary>
        public static string TimeInZoneLessThanThreshold {
            get {
                return ResourceManager.GetString("TimeInZoneLessThanThreshold", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Время в зоне больше порога.
        /// </summary>
        public static string TimeInZoneMoreThanThreshold {
            get {
                return ResourceManager.GetString("TimeInZoneMoreThanThreshold", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Auto.
        /// </summary>
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сводный (Виды транспортных средств).
        /// </summary>
        public static string TrafficReportByGroup {
            get {
                return ResourceManager.GetString("TrafficReportByGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сводный по условию (группы ТС).
        /// </summary>
        public static string TrafficReportByGroup_Description {
            get {
                return ResourceManager.GetString("TrafficReportByGroup_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сводный по условию (типы ТС по длине).
        /// </summary>
        public static string TrafficReportByTime {
            get {
                return ResourceManager.GetString("TrafficReportByTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сводный по условию (типы ТС по длине).
        /// </summary>
        public static string TrafficReportByTime_Description {
            get {
                return ResourceManager.GetString("TrafficReportByTime_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отчет по типам ТС.
        /// </summary>
        public static string TrafficStatsReportByClass {
            get {
                return ResourceManager.GetString("TrafficStatsReportByClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отчет по видам ТС (левая часть мобильных устройств).
        /// </summary>
        public static string TrafficStatsReportByClass_Description {
            get {
                return ResourceManager.GetString("TrafficStatsReportByClass_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отчет по группам ТС.
        /// </summary>
        public static string TrafficStatsReportByGroup {
            get {
                return ResourceManager.GetString("TrafficStatsReportByGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отчет по группам ТС (левая часть мобильных устройств).
        /// </summary>
        public static string TrafficStatsReportByGroup_Description {
            get {
                return ResourceManager.GetString("TrafficStatsReportByGroup_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Занятость.
        /// </summary>
        public static string TrafficStatsVisibleData_AverageOccupancy {
            get {
                return ResourceManager.GetString("TrafficStatsVisibleData_AverageOccupancy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Средняя скорость.
        /// </summary>
        public static string TrafficStatsVisibleData_AverageSpeed {
            get {
                return ResourceManager.GetString("TrafficStatsVisibleData_AverageSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Всего ТС.
        /// </summary>
        public static string TrafficStatsVisibleData_Count {
            get {
                return ResourceManager.GetString("TrafficStatsVisibleData_Count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметр.
        /// </summary>
        public static string TrafficStatsVisibleData_Name {
            get {
                return ResourceManager.GetString("TrafficStatsVisibleData_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Кол-во ТС с превышением скорости.
        /// </summary>
        public static string TrafficStatsVisibleData_OverspeedViolationCount {
            get {
                return ResourceManager.GetString("TrafficStatsVisibleData_OverspeedViolationCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Кол-во остановившихся ТС.
        /// </summary>
        public static string TrafficStatsVisibleData_StoppedCount {
            get {
                return ResourceManager.GetString("TrafficStatsVisibleData_StoppedCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пробка.
        /// </summary>
        public static string TrafficStatsVisibleData_TrafficJam {
            get {
                return ResourceManager.GetString("TrafficStatsVisibleData_TrafficJam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Кол-во нарушений.
        /// </summary>
        public static string TrafficStatsVisibleData_ViolationCount {
            get {
                return ResourceManager.GetString("TrafficStatsVisibleData_ViolationCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Кол-во ТС, выехавших на встречную полосу.
        /// </summary>
        public static string TrafficStatsVisibleData_WrongSideViolationCount {
            get {
                return ResourceManager.GetString("TrafficStatsVisibleData_WrongSideViolationCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Действительность.
        /// </summary>
        public static string Validity {
            get {
                return ResourceManager.GetString("Validity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Детекторы.
        /// </summary>
        public static string VehicleDetector {
            get {
                return ResourceManager.GetString("VehicleDetector", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на L.
        /// </summary>
        public static string VehicleGroupType_L {
            get {
                return ResourceManager.GetString("VehicleGroupType_L", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на M.
        /// </summary>
        public static string VehicleGroupType_M {
            get {
                return ResourceManager.GetString("VehicleGroupType_M", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на S.
        /// </summary>
        public static string VehicleGroupType_S {
            get {
                return ResourceManager.GetString("VehicleGroupType_S", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Группы ТС.
        /// </summary>
        public static string VehicleGroupTypes {
            get {
                return ResourceManager.GetString("VehicleGroupTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Автобус.
        /// </summary>
        public static string VehicleType_Bus {
            get {
                return ResourceManager.GetString("VehicleType_Bus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Легковые.
        /// </summary>
        public static string VehicleType_Car {
            get {
                return ResourceManager.GetString("VehicleType_Car", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Длинный грузовик.
        /// </summary>
        public static string VehicleType_LongTruck {
            get {
                return ResourceManager.GetString("VehicleType_LongTruck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Мотоцикл.
        /// </summary>
        public static string VehicleType_Motorcycle {
            get {
                return ResourceManager.GetString("VehicleType_Motorcycle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Грузовик.
        /// </summary>
        public static string VehicleType_Truck {
            get {
                return ResourceManager.GetString("VehicleType_Truck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Типы ТС.
        /// </summary>
        public static string VehicleTypes {
            get {
                return ResourceManager.GetString("VehicleTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на График.
        /// </summary>
        public static string ViewStyleChart {
            get {
                return ResourceManager.GetString("ViewStyleChart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на График и таблица.
        /// </summary>
        public static string ViewStyleChartAndTable {
            get {
                return ResourceManager.GetString("ViewStyleChartAndTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вид представления.
        /// </summary>
        public static string ViewStyleDropDown {
            get {
                return ResourceManager.GetString("ViewStyleDropDown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Таблица.
        /// </summary>
        public static string ViewStyleTable {
            get {
                return ResourceManager.GetString("ViewStyleTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выводимые данные.
        /// </summary>
        public static string VisibleData {
            get {
                return ResourceManager.GetString("VisibleData", resourceCulture);
            }
        }
    }
}
