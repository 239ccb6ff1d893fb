namespace DRAREREX.DbUtility {
    using System.Reflection;
    
    
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан программным средством StronglyTypedResourceBuilder
    // путем системного средства, например ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class DbResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal DbResources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DRAREREX.DbUtility.DbResources", typeof(DbResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Переопределяет свойство CurrentUICulture текущего потока для всех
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
        ///   Ищет локализованную строку, похожую на отчет.
        /// </summary>
        public static string Repeat {
            get {
                return ResourceManager.GetString("Repeat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Повтор каждый {0}-й день календарного месяца (с 1 по 31).
        /// </summary>
        public static string RepeatEveryNthDayInMonthString {
            get {
                return ResourceManager.GetString("RepeatEveryNthDayInMonthString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Повтор каждый {0} день {1}.
        /// </summary>
        public static string RepeatEveryNthDayOfMonthInYearString {
            get {
                return ResourceManager.GetString("RepeatEveryNthDayOfMonthInYearString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Повтор каждый {0}-й день.
        /// </summary>
        public static string RepeatEveryNthDayString {
            get {
                return ResourceManager.GetString("RepeatEveryNthDayString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Повтор каждый {0} {1} календарного месяца.
        /// </summary>
        public static string RepeatEveryNthWeekDayInMonthString {
            get {
                return ResourceManager.GetString("RepeatEveryNthWeekDayInMonthString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Повтор каждый {0} {1} {2}.
        /// </summary>
        public static string RepeatEveryNthWeekDayInYearString {
            get {
                return ResourceManager.GetString("RepeatEveryNthWeekDayInYearString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Повтор каждую в {0}.
        /// </summary>
        public static string RepeatEveryWeekAtDaysBegin {
            get {
                return ResourceManager.GetString("RepeatEveryWeekAtDaysBegin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на и {0}.
        /// </summary>
        public static string RepeatEveryWeekAtDaysEnd {
            get {
                return ResourceManager.GetString("RepeatEveryWeekAtDaysEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Повтор каждую {0} неделю в {1}.
        /// </summary>
        public static string RepeatEveryWeekString {
            get {
                return ResourceManager.GetString("RepeatEveryWeekString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Повтор каждый рабочий день.
        /// </summary>
        public static string RepeatEveryWorkDayString {
            get {
                return ResourceManager.GetString("RepeatEveryWorkDayString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Повтор в начале каждого {0}.
        /// </summary>
        public static string RepeatInEveryMonthBegin {
            get {
                return ResourceManager.GetString("RepeatInEveryMonthBegin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на  в конце каждого {0}.
        /// </summary>
        public static string RepeatInEveryMonthEnd {
            get {
                return ResourceManager.GetString("RepeatInEveryMonthEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на  в середине каждого {0}.
        /// </summary>
        public static string RepeatInEveryMonthMiddle {
            get {
                return ResourceManager.GetString("RepeatInEveryMonthMiddle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Без повтора.
        /// </summary>
        public static string RepeatNoneString {
            get {
                return ResourceManager.GetString("RepeatNoneString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Частота.
        /// </summary>
        public static string RepeatPeriod {
            get {
                return ResourceManager.GetString("RepeatPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на День в месяц.
        /// </summary>
        public static string RepeatPeriodDay {
            get {
                return ResourceManager.GetString("RepeatPeriodDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на месяц.
        /// </summary>
        public static string RepeatPeriodMonth {
            get {
                return ResourceManager.GetString("RepeatPeriodMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на неделя.
        /// </summary>
        public static string RepeatPeriodWeek {
            get {
                return ResourceManager.GetString("RepeatPeriodWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на год.
        /// </summary>
        public static string RepeatPeriodYear {
            get {
                return ResourceManager.GetString("RepeatPeriodYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Повторять каждый ({0}) день.
        /// </summary>
        public static string RepeatStrategy {
            get {
                return ResourceManager.GetString("RepeatStrategy", resourceCulture);
            }
        }
    }
}
