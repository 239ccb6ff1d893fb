namespace DRAREREX.Reporting.QueueLengthPlugin {
    /// <summary>
    ///   Класс ресурсов со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        static global::System.Resources.ResourceManager resourceMan;
        static global::System.Globalization.CultureInfo resourceCulture;
        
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DRAREREX.Reporting.QueueLengthPlugin.Resources", typeof(Resources).Assembly);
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
        
        public static string ApplyTimeZone {
            get {
                return ResourceManager.GetString("ApplyTimeZone", resourceCulture);
            }
        }
        
        public static string AverageQueueLengthReport {
            get {
                return ResourceManager.GetString("AverageQueueLengthReport", resourceCulture);
            }
        }
        
        public static string AverageQueueLengthReport_Description {
            get {
                return ResourceManager.GetString("AverageQueueLengthReport_Description", resourceCulture);
            }
        }
        
        public static string ChartView {
            get {
                return ResourceManager.GetString("ChartView", resourceCulture);
            }
        }
        
        public static string CountColumnText {
            get {
                return ResourceManager.GetString("CountColumnText", resourceCulture);
            }
        }
        
        public static string CountPeople {
            get {
                return ResourceManager.GetString("CountPeople", resourceCulture);
            }
        }
        
        public static string DateColumnText {
            get {
                return ResourceManager.GetString("DateColumnText", resourceCulture);
            }
        }
        
        public static string Interval {
            get {
                return ResourceManager.GetString("Interval", resourceCulture);
            }
        }
        
        public static string Limit {
            get {
                return ResourceManager.GetString("Limit", resourceCulture);
            }
        }
        
        public static string LimitOverflowReport {
            get {
                return ResourceManager.GetString("LimitOverflowReport", resourceCulture);
            }
        }
        
        public static string LimitOverflowReport_Description {
            get {
                return ResourceManager.GetString("LimitOverflowReport_Description", resourceCulture);
            }
        }
        
        public static string LoadReport {
            get {
                return ResourceManager.GetString("LoadReport", resourceCulture);
            }
        }
        
        public static string LoadReport_Description {
            get {
                return ResourceManager.GetString("LoadReport_Description", resourceCulture);
            }
        }
        
        public static string Period {
            get {
                return ResourceManager.GetString("Period", resourceCulture);
            }
        }
        
        public static string QueueLengthReports {
            get {
                return ResourceManager.GetString("QueueLengthReports", resourceCulture);
            }
        }
        
        public static string QueueLengthReportsResult {
            get {
                return ResourceManager.GetString("QueueLengthReportsResult", resourceCulture);
            }
        }
        
        public static string QueueLengthRoles_QueueLengthOperator_Description {
            get {
                return ResourceManager.GetString("QueueLengthRoles_QueueLengthOperator_Description", resourceCulture);
            }
        }
        
        public static string QueueLengthRoles_QueueLengthOperator_DisplayName {
            get {
                return ResourceManager.GetString("QueueLengthRoles_QueueLengthOperator_DisplayName", resourceCulture);
            }
        }
        
        public static string QueueValueColumnText {
            get {
                return ResourceManager.GetString("QueueValueColumnText", resourceCulture);
            }
        }
        
        public static string ReportWorkload {
            get {
                return ResourceManager.GetString("ReportWorkload", resourceCulture);
            }
        }
        
        public static string SourceDescriptorList {
            get {
                return ResourceManager.GetString("SourceDescriptorList", resourceCulture);
            }
        }
        
        public static string SourceProtocolSourceTypeCaption {
            get {
                return ResourceManager.GetString("SourceProtocolSourceTypeCaption", resourceCulture);
            }
        }
        
        public static string SourcesCaptionText {
            get {
                return ResourceManager.GetString("SourcesCaptionText", resourceCulture);
            }
        }
        
        public static string SourcesColumnText {
            get {
                return ResourceManager.GetString("SourcesColumnText", resourceCulture);
            }
        }
        
        public static string stepType {
            get {
                return ResourceManager.GetString("stepType", resourceCulture);
            }
        }
        
        public static string Threshold {
            get {
                return ResourceManager.GetString("Threshold", resourceCulture);
            }
        }
        
        public static string TimeColumnText {
            get {
                return ResourceManager.GetString("TimeColumnText", resourceCulture);
            }
        }
        
        public static string timezone {
            get {
                return ResourceManager.GetString("timezone", resourceCulture);
            }
        }
        
        public static string Workload {
            get {
                return ResourceManager.GetString("Workload", resourceCulture);
            }
        }
    }
}
