namespace DRAREREX.Intellect.Pos {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически с помощью StronglyTypedResourceBuilder
    // класс с помощью таких средств, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DRAREREX.Intellect.Pos.Resources", typeof(Resources).Assembly);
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
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string replace_function_1001 {
            get {
                return ResourceManager.GetString("replace_function_1001", resourceCulture);
            }
        }
        
        internal static string replace_function_1003 {
            get {
                return ResourceManager.GetString("replace_function_1003", resourceCulture);
            }
        }
        
        internal static string replace_function_2000 {
            get {
                return ResourceManager.GetString("replace_function_2000", resourceCulture);
            }
        }
        
        internal static string replace_function_2001 {
            get {
                return ResourceManager.GetString("replace_function_2001", resourceCulture);
            }
        }
        
        internal static string replace_function_2002 {
            get {
                return ResourceManager.GetString("replace_function_2002", resourceCulture);
            }
        }
        
        internal static string replace_function_2003 {
            get {
                return ResourceManager.GetString("replace_function_2003", resourceCulture);
            }
        }
        
        internal static string replace_function_2004 {
            get {
                return ResourceManager.GetString("replace_function_2004", resourceCulture);
            }
        }
        
        internal static string replace_function_2005 {
            get {
                return ResourceManager.GetString("replace_function_2005", resourceCulture);
            }
        }
        
        internal static string replace_function_2006 {
            get {
                return ResourceManager.GetString("replace_function_2006", resourceCulture);
            }
        }
        
        internal static string replace_function_2009 {
            get {
                return ResourceManager.GetString("replace_function_2009", resourceCulture);
            }
        }
        
        internal static string replace_function_2012 {
            get {
                return ResourceManager.GetString("replace_function_2012", resourceCulture);
            }
        }
        
        internal static string replace_function_2015 {
            get {
                return ResourceManager.GetString("replace_function_2015", resourceCulture);
            }
        }
        
        internal static string replace_function_2016 {
            get {
                return ResourceManager.GetString("replace_function_2016", resourceCulture);
            }
        }
        
        internal static string replace_function_6019 {
            get {
                return ResourceManager.GetString("replace_function_6019", resourceCulture);
            }
        }
        
        internal static string replace_function_6027 {
            get {
                return ResourceManager.GetString("replace_function_6027", resourceCulture);
            }
        }
        
        internal static string Scenario10algorithm {
            get {
                return ResourceManager.GetString("Scenario10algorithm", resourceCulture);
            }
        }
        
        internal static string Scenario10description {
            get {
                return ResourceManager.GetString("Scenario10description", resourceCulture);
            }
        }
        
        internal static string Scenario10title_perezagruzka_kassy_kassirom {
            get {
                return ResourceManager.GetString("Scenario10title_perezagruzka_kassy_kassirom", resourceCulture);
            }
        }
        
        internal static string Scenario11algorithm {
            get {
                return ResourceManager.GetString("Scenario11algorithm", resourceCulture);
            }
        }
        
        internal static string Scenario11description {
            get {
                return ResourceManager.GetString("Scenario11description", resourceCulture);
            }
        }
        
        internal static string Scenario11title_nevydacha_cheka_pokupatelyu {
            get {
                return ResourceManager.GetString("Scenario11title_nevydacha_cheka_pokupatelyu", resourceCulture);
            }
        }
        
        internal static string Scenario12algorithm {
            get {
                return ResourceManager.GetString("Scenario12algorithm", resourceCulture);
            }
        }
        
        internal static string Scenario12description {
            get {
                return ResourceManager.GetString("Scenario12description", resourceCulture);
            }
        }
        
        internal static string Scenario12title_pereschet_kassy {
            get {
                return ResourceManager.GetString("Scenario12title_pereschet_kassy", resourceCulture);
            }
        }
        
        internal static string Scenario13algorithm {
            get {
                return ResourceManager.GetString("Scenario13algorithm", resourceCulture);
            }
        }
        
        internal static string Scenario13description {
            get {
                return ResourceManager.GetString("Scenario13description", resourceCulture);
            }
        }
        
        internal static string Scenario13title_prednamerennoe_umenshenie_kol_va_tovarov {
            get {
                return ResourceManager.GetString("Scenario13title_prednamerennoe_umenshenie_kol_va_tovarov", resourceCulture);
            }
        }
        
        internal static string Scenario14algorithm {
            get {
                return ResourceManager.GetString("Scenario14algorithm", resourceCulture);
            }
        }
        
        internal static string Scenario14description {
            get {
                return ResourceManager.GetString("Scenario14description", resourceCulture);
            }
        }
        
        internal static string Scenario14title_annulirovanie_cheka_v_otsutstvii_administratora {
            get {
                return ResourceManager.GetString("Scenario14title_annulirovanie_cheka_v_otsutstvii_administratora", resourceCulture);
            }
        }
        
        internal static string Scenario15algorithm {
            get {
                return ResourceManager.GetString("Scenario15algorithm", resourceCulture);
            }
        }
        
        internal static string Scenario15description {
            get {
                return ResourceManager.GetString("Scenario15description", resourceCulture);
            }
        }
        
        internal static string Scenario15title_prednamerennyj_propusk_tovara_s_ispolzovaniem_knopki_informaciya_o_tovare {
            get {
                return ResourceManager.GetString("Scenario15title_prednamerennyj_propusk_tovara_s_ispolzovaniem_knopki_informaciya_o_tovare", resourceCulture);
            }
        }
        
        internal static string Scenario16algorithm {
            get {
                return ResourceManager.GetString("Scenario16algorithm", resourceCulture);
            }
        }
        
        internal static string Scenario16description {
            get {
                return ResourceManager.GetString("Scenario16description", resourceCulture);
            }
        }
        
        internal static string Scenario16title_otmena_checka_and_open_kassa {
            get {
                return ResourceManager.GetString("Scenario16title_otmena_checka_and_open_kassa", resourceCulture);
            }
        }
        
        internal static string Scenario1algorithm {
            get {
                return ResourceManager.GetString("Scenario1algorithm", resourceCulture);
            }
        }
        
        internal static string Scenario1description {
            get {
                return ResourceManager.GetString("Scenario1description", resourceCulture);
            }
        }
        
        internal static string Scenario1title_otmena_vsekh_tovarov_v_cheke_s_posleduyushchim_dobavleniem_pozicij_v_ehtot_zhe_chek {
            get {
                return ResourceManager.GetString("Scenario1title_otmena_vsekh_tovarov_v_cheke_s_posleduyushchim_dobavleniem_pozicij_v_ehto" +
                        "t_zhe_chek", resourceCulture);
            }
        }
        
        internal static string Scenario2algorithm {
            get {
                return ResourceManager.GetString("Scenario2algorithm", resourceCulture);
            }
        }
        
        internal static string Scenario2description {
            get {
                return ResourceManager.GetString("Scenario2description", resourceCulture);
            }
        }
        
        internal static string Scenario2title_nesankcionirovannoe_umenshenie_ceny_tovara {
            get {
                return ResourceManager.GetString("Scenario2title_nesankcionirovannoe_umenshenie_ceny_tovara", resourceCulture);
            }
        }
        
        internal static string Scenario3algorithm {
            get {
                return ResourceManager.GetString("Scenario3algorithm", resourceCulture);
            }
        }
        
        internal static string Scenario3description {
            get {
                return ResourceManager.GetString("Scenario3description", resourceCulture);
            }
        }
        
        internal static string Scenario3title_nesankcionirovannoe_uvelichenie_ceny_tovara {
            get {
                return ResourceManager.GetString("Scenario3title_nesankcionirovannoe_uvelichenie_ceny_tovara", resourceCulture);
            }
        }
        
        internal static string Scenario4algorithm {
            get {
                return ResourceManager.GetString("Scenario4algorithm", resourceCulture);
            }
        }
        
        internal static string Scenario4description {
            get {
                return ResourceManager.GetString("Scenario4description", resourceCulture);
            }
        }
        
        internal static string Scenario4title_umyshlennyj_propusk_tovara {
            get {
                return ResourceManager.GetString("Scenario4title_umyshlennyj_propusk_tovara", resourceCulture);
            }
        }
        
        internal static string Scenario5algorithm {
            get {
                return ResourceManager.GetString("Scenario5algorithm", resourceCulture);
            }
        }
        
        internal static string Scenario5description {
            get {
                return ResourceManager.GetString("Scenario5description", resourceCulture);
            }
        }
        
        internal static string Scenario5title_prednamerennoe_izmenenie_vida_tovara {
            get {
                return ResourceManager.GetString("Scenario5title_prednamerennoe_izmenenie_vida_tovara", resourceCulture);
            }
        }
        
        internal static string Scenario6algorithm {
            get {
                return ResourceManager.GetString("Scenario6algorithm", resourceCulture);
            }
        }
        
        internal static string Scenario6description {
            get {
                return ResourceManager.GetString("Scenario6description", resourceCulture);
            }
        }
        
        internal static string Scenario6title_oshibochnoe_dvojnoe_skanirovanie {
            get {
                return ResourceManager.GetString("Scenario6title_oshibochnoe_dvojnoe_skanirovanie", resourceCulture);
            }
        }
        
        internal static string Scenario7algorithm {
            get {
                return ResourceManager.GetString("Scenario7algorithm", resourceCulture);
            }
        }
        
        internal static string Scenario7description {
            get {
                return ResourceManager.GetString("Scenario7description", resourceCulture);
            }
        }
        
        internal static string Scenario7title_neprednamerennoe_izmenenie_vida_tovara {
            get {
                return ResourceManager.GetString("Scenario7title_neprednamerennoe_izmenenie_vida_tovara", resourceCulture);
            }
        }
        
        internal static string Scenario8algorithm {
            get {
                return ResourceManager.GetString("Scenario8algorithm", resourceCulture);
            }
        }
        
        internal static string Scenario8description {
            get {
                return ResourceManager.GetString("Scenario8description", resourceCulture);
            }
        }
        
        internal static string Scenario8title_propusk_tovara_pri_skanirovanii {
            get {
                return ResourceManager.GetString("Scenario8title_propusk_tovara_pri_skanirovanii", resourceCulture);
            }
        }
        
        internal static string Scenario9algorithm {
            get {
                return ResourceManager.GetString("Scenario9algorithm", resourceCulture);
            }
        }
        
        internal static string Scenario9description {
            get {
                return ResourceManager.GetString("Scenario9description", resourceCulture);
            }
        }
        
        internal static string Scenario9title_oshibki_pri_otmene_kolichestva_tovara {
            get {
                return ResourceManager.GetString("Scenario9title_oshibki_pri_otmene_kolichestva_tovara", resourceCulture);
            }
        }
        
        internal static string sp_PosCashierTimeListDetailEx2Result {
            get {
                return ResourceManager.GetString("sp_PosCashierTimeListDetailEx2Result", resourceCulture);
            }
        }
        
        internal static string sp_PosCashierTimeListDetailExResult {
            get {
                return ResourceManager.GetString("sp_PosCashierTimeListDetailExResult", resourceCulture);
            }
        }
        
        internal static string sp_scenarioResult {
            get {
                return ResourceManager.GetString("sp_scenarioResult", resourceCulture);
            }
        }
        
        internal static string StatsAnnulatedItems {
            get {
                return ResourceManager.GetString("StatsAnnulatedItems", resourceCulture);
            }
        }
        
        internal static string StatsAnnulatedItemsPercent {
            get {
                return ResourceManager.GetString("StatsAnnulatedItemsPercent", resourceCulture);
            }
        }
        
        internal static string StatsAverageCheck {
            get {
                return ResourceManager.GetString("StatsAverageCheck", resourceCulture);
            }
        }
        
        internal static string StatsCheckAnnulated {
            get {
                return ResourceManager.GetString("StatsCheckAnnulated", resourceCulture);
            }
        }
        
        internal static string StatsCheckAnnulatedPercent {
            get {
                return ResourceManager.GetString("StatsCheckAnnulatedPercent", resourceCulture);
            }
        }
        
        internal static string StatsCheckCount {
            get {
                return ResourceManager.GetString("StatsCheckCount", resourceCulture);
            }
        }
        
        internal static string StatsSoldItemsCount {
            get {
                return ResourceManager.GetString("StatsSoldItemsCount", resourceCulture);
            }
        }
        
        internal static string StatsSum {
            get {
                return ResourceManager.GetString("StatsSum", resourceCulture);
            }
        }
        
        internal static string StatsTimePerSoldItem {
            get {
                return ResourceManager.GetString("StatsTimePerSoldItem", resourceCulture);
            }
        }
        
        internal static string StatsWorkTimeDuration {
            get {
                return ResourceManager.GetString("StatsWorkTimeDuration", resourceCulture);
            }
        }
        
        internal static string Timeout {
            get {
                return ResourceManager.GetString("Timeout", resourceCulture);
            }
        }
    }
}
