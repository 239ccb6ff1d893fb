namespace RemoteProtocolConnector.Resources {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RemoteProtocolConnector.Resources.Resources", typeof(Resources).Assembly);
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
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string chkCreateProtocolDB {
            get {
                return ResourceManager.GetString("chkCreateProtocolDB", resourceCulture);
            }
        }
        
        internal static string chkDropOldProtocol {
            get {
                return ResourceManager.GetString("chkDropOldProtocol", resourceCulture);
            }
        }
        
        internal static string chkMoveEvents {
            get {
                return ResourceManager.GetString("chkMoveEvents", resourceCulture);
            }
        }
        
        internal static string chkReversConn {
            get {
                return ResourceManager.GetString("chkReversConn", resourceCulture);
            }
        }
        
        internal static string chkWTSynonyms {
            get {
                return ResourceManager.GetString("chkWTSynonyms", resourceCulture);
            }
        }
        
        internal static string Config {
            get {
                return ResourceManager.GetString("Config", resourceCulture);
            }
        }
        
        internal static string Connection_ok {
            get {
                return ResourceManager.GetString("Connection_ok", resourceCulture);
            }
        }
        
        internal static string ConnectNoRequired {
            get {
                return ResourceManager.GetString("ConnectNoRequired", resourceCulture);
            }
        }
        
        internal static string CreateDB_Ok {
            get {
                return ResourceManager.GetString("CreateDB_Ok", resourceCulture);
            }
        }
        
        internal static string CreateNewSynonymsInIntellect_ok {
            get {
                return ResourceManager.GetString("CreateNewSynonymsInIntellect_ok", resourceCulture);
            }
        }
        
        internal static string CreateNewSynonymsInProtocol_ok {
            get {
                return ResourceManager.GetString("CreateNewSynonymsInProtocol_ok", resourceCulture);
            }
        }
        
        internal static string CreateProtocolTable_NoScript {
            get {
                return ResourceManager.GetString("CreateProtocolTable_NoScript", resourceCulture);
            }
        }
        
        internal static string CreateProtocolTable_Ok {
            get {
                return ResourceManager.GetString("CreateProtocolTable_Ok", resourceCulture);
            }
        }
        
        internal static string CreateTriggerInProtocol_ok {
            get {
                return ResourceManager.GetString("CreateTriggerInProtocol_ok", resourceCulture);
            }
        }
        
        internal static string DropOldIntellectSynonyms_ok {
            get {
                return ResourceManager.GetString("DropOldIntellectSynonyms_ok", resourceCulture);
            }
        }
        
        internal static string DropOldProtocolSynonyms_ok {
            get {
                return ResourceManager.GetString("DropOldProtocolSynonyms_ok", resourceCulture);
            }
        }
        
        internal static string DropOldProtocolTable {
            get {
                return ResourceManager.GetString("DropOldProtocolTable", resourceCulture);
            }
        }
        
        internal static string Finish {
            get {
                return ResourceManager.GetString("Finish", resourceCulture);
            }
        }
        
        internal static string gpbMain {
            get {
                return ResourceManager.GetString("gpbMain", resourceCulture);
            }
        }
        
        internal static string gpbWTConfig {
            get {
                return ResourceManager.GetString("gpbWTConfig", resourceCulture);
            }
        }
        
        internal static string IntellectTrigersNotFound {
            get {
                return ResourceManager.GetString("IntellectTrigersNotFound", resourceCulture);
            }
        }
        
        internal static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        internal static string lblIntellectCS {
            get {
                return ResourceManager.GetString("lblIntellectCS", resourceCulture);
            }
        }
        
        internal static string lblProtocolCS {
            get {
                return ResourceManager.GetString("lblProtocolCS", resourceCulture);
            }
        }
        
        internal static string lblSetCommandTimeOut {
            get {
                return ResourceManager.GetString("lblSetCommandTimeOut", resourceCulture);
            }
        }
        
        internal static string MovieEvents {
            get {
                return ResourceManager.GetString("MovieEvents", resourceCulture);
            }
        }
        
        internal static string RuchkCreateProtocolDB {
            get {
                return ResourceManager.GetString("RuchkCreateProtocolDB", resourceCulture);
            }
        }
        
        internal static string RuchkDropOldProtocol {
            get {
                return ResourceManager.GetString("RuchkDropOldProtocol", resourceCulture);
            }
        }
        
        internal static string RuchkMoveEvents {
            get {
                return ResourceManager.GetString("RuchkMoveEvents", resourceCulture);
            }
        }
        
        internal static string RuchkReversConn {
            get {
                return ResourceManager.GetString("RuchkReversConn", resourceCulture);
            }
        }
        
        internal static string RuchkWTSynonyms {
            get {
                return ResourceManager.GetString("RuchkWTSynonyms", resourceCulture);
            }
        }
        
        internal static string RuConfig {
            get {
                return ResourceManager.GetString("RuConfig", resourceCulture);
            }
        }
        
        internal static string RuConnection_ok {
            get {
                return ResourceManager.GetString("RuConnection_ok", resourceCulture);
            }
        }
        
        internal static string RuConnectNoRequired {
            get {
                return ResourceManager.GetString("RuConnectNoRequired", resourceCulture);
            }
        }
        
        internal static string RuCreateDB_Ok {
            get {
                return ResourceManager.GetString("RuCreateDB_Ok", resourceCulture);
            }
        }
        
        internal static string RuCreateNewSynonymsInIntellect_ok {
            get {
                return ResourceManager.GetString("RuCreateNewSynonymsInIntellect_ok", resourceCulture);
            }
        }
        
        internal static string RuCreateNewSynonymsInProtocol_ok {
            get {
                return ResourceManager.GetString("RuCreateNewSynonymsInProtocol_ok", resourceCulture);
            }
        }
        
        internal static string RuCreateProtocolTable_NoScript {
            get {
                return ResourceManager.GetString("RuCreateProtocolTable_NoScript", resourceCulture);
            }
        }
        
        internal static string RuCreateProtocolTable_Ok {
            get {
                return ResourceManager.GetString("RuCreateProtocolTable_Ok", resourceCulture);
            }
        }
        
        internal static string RuCreateTriggerInProtocol_ok {
            get {
                return ResourceManager.GetString("RuCreateTriggerInProtocol_ok", resourceCulture);
            }
        }
        
        internal static string RuDropOldIntellectSynonyms_ok {
            get {
                return ResourceManager.GetString("RuDropOldIntellectSynonyms_ok", resourceCulture);
            }
        }
        
        internal static string RuDropOldProtocolSynonyms_ok {
            get {
                return ResourceManager.GetString("RuDropOldProtocolSynonyms_ok", resourceCulture);
            }
        }
        
        internal static string RuDropOldProtocolTable {
            get {
                return ResourceManager.GetString("RuDropOldProtocolTable", resourceCulture);
            }
        }
        
        internal static string RuFinish {
            get {
                return ResourceManager.GetString("RuFinish", resourceCulture);
            }
        }
        
        internal static string RugpbMain {
            get {
                return ResourceManager.GetString("RugpbMain", resourceCulture);
            }
        }
        
        internal static string RugpbWTConfig {
            get {
                return ResourceManager.GetString("RugpbWTConfig", resourceCulture);
            }
        }
        
        internal static string RuIntellectTrigersNotFound {
            get {
                return ResourceManager.GetString("RuIntellectTrigersNotFound", resourceCulture);
            }
        }
        
        internal static string RuLanguage {
            get {
                return ResourceManager.GetString("RuLanguage", resourceCulture);
            }
        }
        
        internal static string RulblIntellectCS {
            get {
                return ResourceManager.GetString("RulblIntellectCS", resourceCulture);
            }
        }
        
        internal static string RulblProtocolCS {
            get {
                return ResourceManager.GetString("RulblProtocolCS", resourceCulture);
            }
        }
        
        internal static string RulblSetCommandTimeOut {
            get {
                return ResourceManager.GetString("RulblSetCommandTimeOut", resourceCulture);
            }
        }
        
        internal static string RuMovieEvents {
            get {
                return ResourceManager.GetString("RuMovieEvents", resourceCulture);
            }
        }
        
        internal static string RuServConnFail_ConnStringEmpty {
            get {
                return ResourceManager.GetString("RuServConnFail_ConnStringEmpty", resourceCulture);
            }
        }
        
        internal static string RuStart {
            get {
                return ResourceManager.GetString("RuStart", resourceCulture);
            }
        }
        
        internal static string RuTriggerActivate {
            get {
                return ResourceManager.GetString("RuTriggerActivate", resourceCulture);
            }
        }
        
        internal static string RuTriggerDeactivate {
            get {
                return ResourceManager.GetString("RuTriggerDeactivate", resourceCulture);
            }
        }
        
        internal static string ServConnFail_ConnStringEmpty {
            get {
                return ResourceManager.GetString("ServConnFail_ConnStringEmpty", resourceCulture);
            }
        }
        
        internal static string Start {
            get {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }
        
        internal static string TriggerActivate {
            get {
                return ResourceManager.GetString("TriggerActivate", resourceCulture);
            }
        }
        
        internal static string TriggerDeactivate {
            get {
                return ResourceManager.GetString("TriggerDeactivate", resourceCulture);
            }
        }
    }
}
