namespace DRAREREX.LanriNix.SupportTool.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Reflection.ObfuscationAttribute(Exclude=true, ApplyToMembers=true)]
    public class StringResources {
        private static global::System.Resources.ResourceManager resourceManager;
        private static object internalSyncObject;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        ///   Initializes a new instance of the <see cref="StringResources" /> class.
        /// </summary>
        public StringResources() {
        }
        /// <summary>
        ///   Gets the internal lock object.
        /// </summary>
        public static object InternalSyncObject {
            get {
                if ((internalSyncObject == null)) {
                    global::System.Threading.Interlocked.CompareExchange(ref internalSyncObject, new object(), null);
                }
                return internalSyncObject;
            }
        }
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceManager == null)) {
                    global::System.Threading.Monitor.Enter(StringResources.InternalSyncObject);
                    try {
                        if ((resourceManager == null)) {
                            global::System.Threading.Interlocked.Exchange(ref resourceManager, new global::System.Resources.ResourceManager("DRAREREX.LanriNix.SupportTool.Resources.StringResources", typeof(StringResources).Assembly));
                        }
                    }
                    finally {
                        global::System.Threading.Monitor.Exit(StringResources.InternalSyncObject);
                    }
                }
                return resourceManager;
            }
        }
        /// <summary>
        ///   Overrides the current thread's CurrentCulture property for all
        ///   resource lookups using this strongly typed resource class.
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
        
        public static string CollectChipsetInfoOperation_Desc {
            get {
                return ResourceManager.GetString("CollectChipsetInfoOperation_Desc", resourceCulture);
            }
        }
        
        public static string CollectDefragInfoOperation_Desc {
            get {
                return ResourceManager.GetString("CollectDefragInfoOperation_Desc", resourceCulture);
            }
        }
        
        public static string CollectDxDiagInfoOperation_Desc {
            get {
                return ResourceManager.GetString("CollectDxDiagInfoOperation_Desc", resourceCulture);
            }
        }
        
        public static string CollectHKCUReestrSectionOperation_Desc {
            get {
                return ResourceManager.GetString("CollectHKCUReestrSectionOperation_Desc", resourceCulture);
            }
        }
        
        public static string CollectHKLMReestrSectionOperation_Desc {
            get {
                return ResourceManager.GetString("CollectHKLMReestrSectionOperation_Desc", resourceCulture);
            }
        }
        
        public static string CollectingLogsPage_Header {
            get {
                return ResourceManager.GetString("CollectingLogsPage_Header", resourceCulture);
            }
        }
        
        public static string CollectingLogsPage_ProgressTable_Complete {
            get {
                return ResourceManager.GetString("CollectingLogsPage_ProgressTable_Complete", resourceCulture);
            }
        }
        
        public static string CollectingLogsPage_ProgressTable_Failed {
            get {
                return ResourceManager.GetString("CollectingLogsPage_ProgressTable_Failed", resourceCulture);
            }
        }
        
        public static string CollectingLogsPage_ProgressTable_Starting {
            get {
                return ResourceManager.GetString("CollectingLogsPage_ProgressTable_Starting", resourceCulture);
            }
        }
        
        public static string CollectingLogsPage_ProgressTable_StatusHeader {
            get {
                return ResourceManager.GetString("CollectingLogsPage_ProgressTable_StatusHeader", resourceCulture);
            }
        }
        
        public static string CollectingLogsPage_ProgressTable_StepHeader {
            get {
                return ResourceManager.GetString("CollectingLogsPage_ProgressTable_StepHeader", resourceCulture);
            }
        }
        
        public static string CollectNetworkPortOperation_Desc {
            get {
                return ResourceManager.GetString("CollectNetworkPortOperation_Desc", resourceCulture);
            }
        }
        
        public static string CollectOpenGLVersion_Desc {
            get {
                return ResourceManager.GetString("CollectOpenGLVersion_Desc", resourceCulture);
            }
        }
        
        public static string CollectPSQLReestrSectionOperation_Desc {
            get {
                return ResourceManager.GetString("CollectPSQLReestrSectionOperation_Desc", resourceCulture);
            }
        }
        
        public static string CollectServiceReestrSectionOperation_Desc {
            get {
                return ResourceManager.GetString("CollectServiceReestrSectionOperation_Desc", resourceCulture);
            }
        }
        
        public static string CollectTaoReestrSectionOperation_Desc {
            get {
                return ResourceManager.GetString("CollectTaoReestrSectionOperation_Desc", resourceCulture);
            }
        }
        
        public static string CollectVC8RedistReestrSectionOperation_Desc {
            get {
                return ResourceManager.GetString("CollectVC8RedistReestrSectionOperation_Desc", resourceCulture);
            }
        }
        
        public static string Compress7ZResultOperation_Desc {
            get {
                return ResourceManager.GetString("Compress7ZResultOperation_Desc", resourceCulture);
            }
        }
        
        public static string CopyConfigFileOperation_Desc {
            get {
                return ResourceManager.GetString("CopyConfigFileOperation_Desc", resourceCulture);
            }
        }
        
        public static string CopyLogAndDumpFilesOperation_Desc {
            get {
                return ResourceManager.GetString("CopyLogAndDumpFilesOperation_Desc", resourceCulture);
            }
        }
        
        public static string CreateObvetixProcessDumpsOperation_Desc {
            get {
                return ResourceManager.GetString("CreateObvetixProcessDumpsOperation_Desc", resourceCulture);
            }
        }
        
        public static string DeleteTempFilesOperation_Desc {
            get {
                return ResourceManager.GetString("DeleteTempFilesOperation_Desc", resourceCulture);
            }
        }
        
        public static string FinishPage_Description {
            get {
                return ResourceManager.GetString("FinishPage_Description", resourceCulture);
            }
        }
        
        public static string FinishPage_DescriptionWithError {
            get {
                return ResourceManager.GetString("FinishPage_DescriptionWithError", resourceCulture);
            }
        }
        
        public static string FinishPage_Header {
            get {
                return ResourceManager.GetString("FinishPage_Header", resourceCulture);
            }
        }
        
        public static string FinishPage_OpenArchiveButton {
            get {
                return ResourceManager.GetString("FinishPage_OpenArchiveButton", resourceCulture);
            }
        }
        
        public static string FinishPage_OpenLogButton {
            get {
                return ResourceManager.GetString("FinishPage_OpenLogButton", resourceCulture);
            }
        }
        
        public static string GetGuardantInfoOperation_AllDonglesFound {
            get {
                return ResourceManager.GetString("GetGuardantInfoOperation_AllDonglesFound", resourceCulture);
            }
        }
        
        public static string GetGuardantInfoOperation_Desc {
            get {
                return ResourceManager.GetString("GetGuardantInfoOperation_Desc", resourceCulture);
            }
        }
        
        public static string GetGuardantInfoOperation_DongleInfo {
            get {
                return ResourceManager.GetString("GetGuardantInfoOperation_DongleInfo", resourceCulture);
            }
        }
        
        public static string GetGuardantInfoOperation_DonglesNotFound {
            get {
                return ResourceManager.GetString("GetGuardantInfoOperation_DonglesNotFound", resourceCulture);
            }
        }
        
        public static string GetInstalledProgramsInfoOperation_Desc {
            get {
                return ResourceManager.GetString("GetInstalledProgramsInfoOperation_Desc", resourceCulture);
            }
        }
        
        public static string GetModulesInfoOperation_Desc {
            get {
                return ResourceManager.GetString("GetModulesInfoOperation_Desc", resourceCulture);
            }
        }
        
        public static string Global_BackButton {
            get {
                return ResourceManager.GetString("Global_BackButton", resourceCulture);
            }
        }
        
        public static string Global_CancelButton {
            get {
                return ResourceManager.GetString("Global_CancelButton", resourceCulture);
            }
        }
        
        public static string Global_DateFormat {
            get {
                return ResourceManager.GetString("Global_DateFormat", resourceCulture);
            }
        }
        
        public static string Global_FinishButton {
            get {
                return ResourceManager.GetString("Global_FinishButton", resourceCulture);
            }
        }
        
        public static string Global_MonthDayFormat {
            get {
                return ResourceManager.GetString("Global_MonthDayFormat", resourceCulture);
            }
        }
        
        public static string Global_NextButton {
            get {
                return ResourceManager.GetString("Global_NextButton", resourceCulture);
            }
        }
        
        public static string Global_TimeFormat {
            get {
                return ResourceManager.GetString("Global_TimeFormat", resourceCulture);
            }
        }
        
        public static string ProcessListView_Header {
            get {
                return ResourceManager.GetString("ProcessListView_Header", resourceCulture);
            }
        }
        
        public static string ProcessListView_ProcessId {
            get {
                return ResourceManager.GetString("ProcessListView_ProcessId", resourceCulture);
            }
        }
        
        public static string ProcessListView_ProcessName {
            get {
                return ResourceManager.GetString("ProcessListView_ProcessName", resourceCulture);
            }
        }
        
        public static string ProcessListView_ProcessorWorkload {
            get {
                return ResourceManager.GetString("ProcessListView_ProcessorWorkload", resourceCulture);
            }
        }
        
        public static string ProcessListView_ProcessOwnerName {
            get {
                return ResourceManager.GetString("ProcessListView_ProcessOwnerName", resourceCulture);
            }
        }
        
        public static string ProcessListView_ReadTransferCount {
            get {
                return ResourceManager.GetString("ProcessListView_ReadTransferCount", resourceCulture);
            }
        }
        
        public static string ProcessListView_ShowAllProcess {
            get {
                return ResourceManager.GetString("ProcessListView_ShowAllProcess", resourceCulture);
            }
        }
        
        public static string ProcessListView_VirtualSize {
            get {
                return ResourceManager.GetString("ProcessListView_VirtualSize", resourceCulture);
            }
        }
        
        public static string ProcessListView_WorkingSetChange {
            get {
                return ResourceManager.GetString("ProcessListView_WorkingSetChange", resourceCulture);
            }
        }
        
        public static string ProcessListView_WorkingSetSize {
            get {
                return ResourceManager.GetString("ProcessListView_WorkingSetSize", resourceCulture);
            }
        }
        
        public static string ProcessListView_WriteTransferCount {
            get {
                return ResourceManager.GetString("ProcessListView_WriteTransferCount", resourceCulture);
            }
        }
        
        public static string SaveObvetixSystemEventLogOperation_Desc {
            get {
                return ResourceManager.GetString("SaveObvetixSystemEventLogOperation_Desc", resourceCulture);
            }
        }
        
        public static string SaveSelfAnalyzeOperation_Desc {
            get {
                return ResourceManager.GetString("SaveSelfAnalyzeOperation_Desc", resourceCulture);
            }
        }
        
        public static string SaveSysInfoOperation_Desc {
            get {
                return ResourceManager.GetString("SaveSysInfoOperation_Desc", resourceCulture);
            }
        }
        
        public static string SaveWindowsEventLogOperation_Desc {
            get {
                return ResourceManager.GetString("SaveWindowsEventLogOperation_Desc", resourceCulture);
            }
        }
        
        public static string SystemInformationPage_AllowCollectEventDatabase {
            get {
                return ResourceManager.GetString("SystemInformationPage_AllowCollectEventDatabase", resourceCulture);
            }
        }
        
        public static string SystemInformationPage_AllowDumps {
            get {
                return ResourceManager.GetString("SystemInformationPage_AllowDumps", resourceCulture);
            }
        }
        
        public static string SystemInformationPage_AllowLogs {
            get {
                return ResourceManager.GetString("SystemInformationPage_AllowLogs", resourceCulture);
            }
        }
        
        public static string SystemInformationPage_AllowSelfAnalyze {
            get {
                return ResourceManager.GetString("SystemInformationPage_AllowSelfAnalyze", resourceCulture);
            }
        }
        
        public static string SystemInformationPage_Detectors {
            get {
                return ResourceManager.GetString("SystemInformationPage_Detectors", resourceCulture);
            }
        }
        
        public static string SystemInformationPage_DriverVersion {
            get {
                return ResourceManager.GetString("SystemInformationPage_DriverVersion", resourceCulture);
            }
        }
        
        public static string SystemInformationPage_Header {
            get {
                return ResourceManager.GetString("SystemInformationPage_Header", resourceCulture);
            }
        }
        
        public static string SystemInformationPage_Modules {
            get {
                return ResourceManager.GetString("SystemInformationPage_Modules", resourceCulture);
            }
        }
        
        public static string SystemInformationPage_ProcessTool_Description {
            get {
                return ResourceManager.GetString("SystemInformationPage_ProcessTool_Description", resourceCulture);
            }
        }
        
        public static string SystemInformationPage_ProcessTool_Starter {
            get {
                return ResourceManager.GetString("SystemInformationPage_ProcessTool_Starter", resourceCulture);
            }
        }
        
        public static string SystemInformationPage_SmartVersion {
            get {
                return ResourceManager.GetString("SystemInformationPage_SmartVersion", resourceCulture);
            }
        }
        
        public static string SystemInformationPage_SupportInformation {
            get {
                return ResourceManager.GetString("SystemInformationPage_SupportInformation", resourceCulture);
            }
        }
        
        public static string Utility_Header {
            get {
                return ResourceManager.GetString("Utility_Header", resourceCulture);
            }
        }
        
        public static string WizardView_ClosingMessage {
            get {
                return ResourceManager.GetString("WizardView_ClosingMessage", resourceCulture);
            }
        }
        public static string CollectingLogsPage_ProgressTable_CompleteFormat(object arg0) {
            return string.Format(resourceCulture, CollectingLogsPage_ProgressTable_Complete, arg0);
        }
        
        public static string FinishPage_DescriptionFormat(object arg0, object arg1) {
            return string.Format(resourceCulture, FinishPage_Description, arg0, arg1);
        }
        
        public static string FinishPage_DescriptionWithErrorFormat(object arg0) {
            return string.Format(resourceCulture, FinishPage_DescriptionWithError, arg0);
        }
        
        public static string GetGuardantInfoOperation_AllDonglesFoundFormat(object arg0) {
            return string.Format(resourceCulture, GetGuardantInfoOperation_AllDonglesFound, arg0);
        }
        
        public static string GetGuardantInfoOperation_DongleInfoFormat(object arg0, object arg1, object arg2, object arg3) {
            return string.Format(resourceCulture, GetGuardantInfoOperation_DongleInfo, arg0, arg1, arg2, arg3);
        }
        
        public static string SaveObvetixSystemEventLogOperation_DescFormat(object arg0) {
            return string.Format(resourceCulture, SaveObvetixSystemEventLogOperation_Desc, arg0);
        }
        
        public static string SystemInformationPage_AllowDumpsFormat(object arg0) {
            return string.Format(resourceCulture, SystemInformationPage_AllowDumps, arg0);
        }
        
        public static string SystemInformationPage_DetectorsFormat(object arg0) {
            return string.Format(resourceCulture, SystemInformationPage_Detectors, arg0);
        }
        
        public static string SystemInformationPage_DriverVersionFormat(object arg0) {
            return string.Format(resourceCulture, SystemInformationPage_DriverVersion, arg0);
        }
        
        public static string SystemInformationPage_SmartVersionFormat(object arg0, object arg1) {
            return string.Format(resourceCulture, SystemInformationPage_SmartVersion, arg0, arg1);
        }
        
        public static string SystemInformationPage_SupportInformationFormat(object arg0, object arg1) {
            return string.Format(resourceCulture, SystemInformationPage_SupportInformation, arg0, arg1);
        }
        
        /// <summary>
        ///   Contain a constant string name for each property of StronglyTypedResourceBuilder
        /// </summary>
        public class ResourceNames {
            public const string CollectChipsetInfoOperation_Desc = "CollectChipsetInfoOperation_Desc";
            public const string CollectDefragInfoOperation_Desc = "CollectDefragInfoOperation_Desc";
            public const string CollectDxDiagInfoOperation_Desc = "CollectDxDiagInfoOperation_Desc";
            public const string CollectHKCUReestrSectionOperation_Desc = "CollectHKCUReestrSectionOperation_Desc";
            public const string CollectHKLMReestrSectionOperation_Desc = "CollectHKLMReestrSectionOperation_Desc";
            public const string CollectingLogsPage_Header = "CollectingLogsPage_Header";
            public const string CollectingLogsPage_ProgressTable_Complete = "CollectingLogsPage_ProgressTable_Complete";
            public const string CollectingLogsPage_ProgressTable_Failed = "CollectingLogsPage_ProgressTable_Failed";
            public const string CollectingLogsPage_ProgressTable_Starting = "CollectingLogsPage_ProgressTable_Starting";
            public const string CollectingLogsPage_ProgressTable_StatusHeader = "CollectingLogsPage_ProgressTable_StatusHeader";
            public const string CollectingLogsPage_ProgressTable_StepHeader = "CollectingLogsPage_ProgressTable_StepHeader";
            public const string CollectNetworkPortOperation_Desc = "CollectNetworkPortOperation_Desc";
            public const string CollectOpenGLVersion_Desc = "CollectOpenGLVersion_Desc";
            public const string CollectPSQLReestrSectionOperation_Desc = "CollectPSQLReestrSectionOperation_Desc";
            public const string CollectServiceReestrSectionOperation_Desc = "CollectServiceReestrSectionOperation_Desc";
            public const string CollectTaoReestrSectionOperation_Desc = "CollectTaoReestrSectionOperation_Desc";
            public const string CollectVC8RedistReestrSectionOperation_Desc = "CollectVC8RedistReestrSectionOperation_Desc";
            public const string Compress7ZResultOperation_Desc = "Compress7ZResultOperation_Desc";
            public const string CopyConfigFileOperation_Desc = "CopyConfigFileOperation_Desc";
            public const string CopyLogAndDumpFilesOperation_Desc = "CopyLogAndDumpFilesOperation_Desc";
            public const string CreateObvetixProcessDumpsOperation_Desc = "CreateObvetixProcessDumpsOperation_Desc";
            public const string DeleteTempFilesOperation_Desc = "DeleteTempFilesOperation_Desc";
            public const string FinishPage_Description = "FinishPage_Description";
            public const string FinishPage_DescriptionWithError = "FinishPage_DescriptionWithError";
            public const string FinishPage_Header = "FinishPage_Header";
            public const string FinishPage_OpenArchiveButton = "FinishPage_OpenArchiveButton";
            public const string FinishPage_OpenLogButton = "FinishPage_OpenLogButton";
            public const string GetGuardantInfoOperation_AllDonglesFound = "GetGuardantInfoOperation_AllDonglesFound";
            public const string GetGuardantInfoOperation_Desc = "GetGuardantInfoOperation_Desc";
            public const string GetGuardantInfoOperation_DongleInfo = "GetGuardantInfoOperation_DongleInfo";
            public const string GetGuardantInfoOperation_DonglesNotFound = "GetGuardantInfoOperation_DonglesNotFound";
            public const string GetInstalledProgramsInfoOperation_Desc = "GetInstalledProgramsInfoOperation_Desc";
            public const string GetModulesInfoOperation_Desc = "GetModulesInfoOperation_Desc";
            public const string Global_BackButton = "Global_BackButton";
            public const string Global_CancelButton = "Global_CancelButton";
            public const string Global_DateFormat = "Global_DateFormat";
            public const string Global_FinishButton = "Global_FinishButton";
            public const string Global_MonthDayFormat = "Global_MonthDayFormat";
            public const string Global_NextButton = "Global_NextButton";
            public const string Global_TimeFormat = "Global_TimeFormat";
            public const string ProcessListView_Header = "ProcessListView_Header";
            public const string ProcessListView_ProcessId = "ProcessListView_ProcessId";
            public const string ProcessListView_ProcessName = "ProcessListView_ProcessName";
            public const string ProcessListView_ProcessorWorkload = "ProcessListView_ProcessorWorkload";
            public const string ProcessListView_ProcessOwnerName = "ProcessListView_ProcessOwnerName";
            public const string ProcessListView_ReadTransferCount = "ProcessListView_ReadTransferCount";
            public const string ProcessListView_ShowAllProcess = "ProcessListView_ShowAllProcess";
            public const string ProcessListView_VirtualSize = "ProcessListView_VirtualSize";
            public const string ProcessListView_WorkingSetChange = "ProcessListView_WorkingSetChange";
            public const string ProcessListView_WorkingSetSize = "ProcessListView_WorkingSetSize";
            public const string ProcessListView_WriteTransferCount = "ProcessListView_WriteTransferCount";
            public const string SaveObvetixSystemEventLogOperation_Desc = "SaveObvetixSystemEventLogOperation_Desc";
            public const string SaveSelfAnalyzeOperation_Desc = "SaveSelfAnalyzeOperation_Desc";
            public const string SaveSysInfoOperation_Desc = "SaveSysInfoOperation_Desc";
            public const string SaveWindowsEventLogOperation_Desc = "SaveWindowsEventLogOperation_Desc";
            public const string SystemInformationPage_AllowCollectEventDatabase = "SystemInformationPage_AllowCollectEventDatabase";
            public const string SystemInformationPage_AllowDumps = "SystemInformationPage_AllowDumps";
            public const string SystemInformationPage_AllowLogs = "SystemInformationPage_AllowLogs";
            public const string SystemInformationPage_AllowSelfAnalyze = "SystemInformationPage_AllowSelfAnalyze";
            public const string SystemInformationPage_Detectors = "SystemInformationPage_Detectors";
            public const string SystemInformationPage_DriverVersion = "SystemInformationPage_DriverVersion";
            public const string SystemInformationPage_Header = "SystemInformationPage_Header";
            public const string SystemInformationPage_Modules = "SystemInformationPage_Modules";
            public const string SystemInformationPage_ProcessTool_Description = "SystemInformationPage_ProcessTool_Description";
            public const string SystemInformationPage_ProcessTool_Starter = "SystemInformationPage_ProcessTool_Starter";
            public const string SystemInformationPage_SmartVersion = "SystemInformationPage_SmartVersion";
            public const string SystemInformationPage_SupportInformation = "SystemInformationPage_SupportInformation";
            public const string Utility_Header = "Utility_Header";
            public const string WizardView_ClosingMessage = "WizardView_ClosingMessage";
        }
    }
}
