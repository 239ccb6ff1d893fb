namespace DRAREREX.Framework.UI.LocalizableResources
{
    using System.Globalization;
    using System.Reflection;
    using System.Resources;
    
    
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс был автоматически создан при помощи класса StronglyTypedResourceBuilder
    // с помощью таких средств, как ResGen или Visual Studio.
    // Чтобы добавить в этот класс или удалить его из него, укажите файл .ResX
    // и снова выполните ResGen с параметром /str или перестройте проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Reflection.ObfuscationAttribute(Exclude=true, ApplyToMembers=true)]
    public class InstallerStringResources
    {
        /// <summary>
        /// Имена ресурсов.
        /// </summary>
        public class ResourceNames
        {
            /// <summary>
            /// Ищет локализованную строку, похожую на Клиент для следующего видеонаблюдения.
            /// </summary>
            public const string ChooseClientServer_Client = "ChooseClientServer_Client";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Вести журнал отладки .
            /// </summary>
            public const string ChooseClientServer_IsDebugLoggingCheck = "ChooseClientServer_IsDebugLoggingCheck";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на NorviVio RAFT Server.
            /// </summary>
            public const string ChooseClientServer_Raft = "ChooseClientServer_Raft";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Сервер и клиент видеонаблюдения.
            /// </summary>
            public const string ChooseClientServer_Server_Client = "ChooseClientServer_Server_Client";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Установки видеонаблюдения.
            /// </summary>
            public const string ChooseClientServer_Title = "ChooseClientServer_Title";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Выберите устанавливаемые компоненты категории &quot;Установки видеонаблюдения&quot;.
            /// </summary>
            public const string ChooseClientServer_TitleDesciption = "ChooseClientServer_TitleDesciption";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на .
            /// </summary>
            public const string ChooseLanguage_Description = "ChooseLanguage_Description";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Устанавливает клиентскую часть следующего видеонаблюдения.
            /// </summary>
            public const string ClientDescription = "ClientDescription";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Страница Коллекция медианабора не была добавлена к операционной системе. Установка не может быть продолжена..
            /// </summary>
            public const string ErrorBadWinVer = "ErrorBadWinVer";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Страница Коллекция медианабора недоступна в системе Вашего компьютера..
            /// </summary>
            public const string ErrorFindMediaFeaturePackCaption = "ErrorFindMediaFeaturePackCaption";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Чтобы продолжить, установите страницу Коллекция медианабора из Программ и компонентов Windows..
            /// </summary>
            public const string ErrorFindMediaFeaturePackText = "ErrorFindMediaFeaturePackText";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Не найдены *.mst файлы..
            /// </summary>
            public const string ErrorFindMstFiles = "ErrorFindMstFiles";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Вы действительно хотите выйти из установки?.
            /// </summary>
            public const string ExitDialog_QueryLabel = "ExitDialog_QueryLabel";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на &Отмена.
            /// </summary>
            public const string Global_CancelButton = "Global_CancelButton";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на &Готово.
            /// </summary>
            public const string Global_FinishButton = "Global_FinishButton";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Устан&овить.
            /// </summary>
            public const string Global_Install = "Global_Install";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Мастер установки.
            /// </summary>
            public const string Global_InstallationWizard = "Global_InstallationWizard";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на &Далее.
            /// </summary>
            public const string Global_NextButton = "Global_NextButton";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Нет.
            /// </summary>
            public const string Global_No = "Global_No";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Ок.
            /// </summary>
            public const string Global_Ok = "Global_Ok";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Для продолжения установки требуется перезагрузка компьютера.
            ///Перезагрузить сейчас?.
            /// </summary>
            public const string Global_RebootRequest = "Global_RebootRequest";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на &Удаление.
            /// </summary>
            public const string Global_RemoveButtonCaption = "Global_RemoveButtonCaption";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Да.
            /// </summary>
            public const string Global_Yes = "Global_Yes";
    
            /// <summary>
            /// Ищет локализованную строку с текстом справки.
            /// </summary>
            public const string HelpDialog_HelpTextBox = "HelpDialog_HelpTextBox";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Компоненты.
            /// </summary>
            public const string InstallComponents_ComponentsColumn = "InstallComponents_ComponentsColumn";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Установлено.
            /// </summary>
            public const string InstallComponents_IsInstalledColumn = "InstallComponents_IsInstalledColumn";

            /// <summary>
            /// Ищет локализованную строку, похожую на Устанавливаемые компоненты.
            /// </summary>
            public const string InstallComponents_Title = "InstallComponents_Title";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Выберите компоненты, которые необходимо установить..
            /// </summary>
            public const string InstallComponents_TitleDescription = "InstallComponents_TitleDescription";

            /// <summary>
            /// Ищет локализованную строку, похожую на Obvetix_One Установлен.
            /// </summary>
            public const string Installer_DeleteObvetixNextToInstallObvetixOneCaption = "Installer_DeleteObvetixNextToInstallObvetixOneCaption";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Установите Obvetix_One вместо {}..
            /// </summary>
            public const string Installer_DeleteObvetixNextToInstallObvetixOneText = "Installer_DeleteObvetixNextToInstallObvetixOneText";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Ошибка при передаче параметров в сервер приложений.
            ///.
            /// </summary>
            public const string Installer_ErrorToClient = "Installer_ErrorToClient";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Для запуска установки требуется перезагрузка компьютера.
            ///Перезагрузить сейчас?.
            /// </summary>
            public const string Installer_RebootRequest = "Installer_RebootRequest";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Obvetix_Next.
            /// </summary>
            public const string Installer_VersionNotCompatibleCaption = "Installer_VersionNotCompatibleCaption";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Удалите Obvetix_Next вместо {}..
            /// </summary>
            public const string Installer_VersionNotCompatibleText = "Installer_VersionNotCompatibleText";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Неправильный ключ языка!.
            /// </summary>
            public const string InvalidLanguageParameter = "InvalidLanguageParameter";
    
            /// <summary>
            /// Ищет локализованную строку, похожую на Не требуется.
            /// </summary>
            public const string Prerequisite_Absent = "Prerequisite_Absent";
            
            /// <summary>
            /// Ищет локализованную строку, похожую на Acrobat Reader DC (x64).
            /// </summary>
            public const string Prerequisite_Acrobat = "Prerequisite_Acrobat";
            
            /// <summary>
            /// Ищет локализованную строку, похожую на MediaFramework Base.
            /// </summary>
            public const string Prerequisite_BaseProduct = "Prerequisite_BaseProduct";
            
            /// <summary>
            /// Ищет локализованную строку, похожую на Microsoft .NET Framework 4.5 и 4.5.2 (x64).
            /// </summary>
            public const string Prerequisite_Dotnet45 = "Prerequisite_Dotnet45";

            /// <summary>
            /// Ищет локализованную строку, похожую на Microsoft .NET Framework 4.6 (x64).
            /// </summary>
            public const string Prerequisite_Dotnet46 = "Prerequisite_Dotnet46";

            /// <summary>
            /// Ищет локализованную строку, похожую на Драйвера Guardant.
            /// </summary>
            public const string Prerequisite_Drivers = "Prerequisite_Drivers";

            /// <summary>
            /// Ищет локализованную строку, похожую на Драйвера защитного ключа ObvetixSofware (x64).
            /// </summary>
            public const string Prerequisite_Guardant_amd64 = "Prerequisite_Guardant_amd64";

            /// <summary>
            /// Ищет локализованную строку, похожую на Уже установлено.
            /// </summary>
            public const string Prerequisite_Installed = "Prerequisite_Installed";
            
            /// <summary>
            /// Ищет локализованную строку, похожую на Установка завершилась аварийно.
            /// </summary>
            public const string Prerequisite_InstallFailed = "Prerequisite_InstallFailed";
            
            /// <summary>
            /// Ищет локализованную строку, похожую на Установка завершена.
            /// </summary>
            public const string Prerequisite_InstallFinished = "Prerequisite_InstallFinished";
            
            /// <summary>
            /// Ищет локализованную строку, похожую на Устанавливается....
            /// </summary>
            public const string Prerequisite_Installing = "Prerequisite_Installing";

            /// <summary>
            /// Ищет локализованную строку, похожую на Успешно.
            /// </summary>
            public const string Prerequisite_InstallSuccess = "Prerequisite_InstallSuccess";
            
            /// <summary>
            /// Ищет локализованную строку, похожую на Компоненты\Название.
            /// </summary>
            public const string Prerequisite_IsToInstallTreeColumnHeaderText = "Prerequisite_IsToInstallTreeColumnHeaderText";
            
            /// <summary>
            /// Ищет локализованную строку, похожую на Требуется более новая версия.
            /// </summary>
            public const string Prerequisite_Newerversion = "Prerequisite_Newerversion";
            
            /// <summary>
            /// Ищет локализованную строку, похожую на Дистрибутива нет.
            /// </summary>
            public const string Prerequisite_Nodistr = "Prerequisite_Nodistr";

            /// <summary>
            /// Ищет локализованную строку, похожую на Notepad++ (x64).
            /// </summary>
            public const string Prerequisite_Notepad_x64 = "Prerequisite_Notepad_x64";

            /// <summary>
            /// Ищет локализованную строку, похожую на Устанавливается\Обновление....
            /// </summary>
            public const string Prerequisite_Oldversion = "Prerequisite_Oldversion";

            /// <summary>
            /// Ищет локализованную строку, похожую на PostGIS Plugin.
            /// </summary>
            public const string Prerequisite_PostGISPlugin = "Prerequisite_PostGISPlugin";
            
            /// <summary>
            /// Ищет локализованную строку, похожую на PostgreSQL.
            /// </summary>
            public const string Prerequisite_Postgres = "Prerequisite_Postgres";
            
            /// <summary>
            /// Ищет локализованную строку, похожую на Launcher.
            /// </summary>
            public const string Prerequisite_RaftLauncher_x64 = "Prerequisite_RaftLauncher_x64";

            /// <summary>
            /// Ищет локализованную строку, похожую на Распространяемый пакет Microsoft Visual C++ 2008 с пакетом обновления 1 (x64).
            /// </summary>
            public const string Prerequisite_Redist2008_x64 = "Prerequisite_Redist2008_x64";
            
            /// <summary>
            /// Ищет локализованную строку, похожую на Распространяемый пакет Microsoft Visual C++ 2010 с пакетом обновления 1 (х64).
            /// </summary>
            public const string Prerequisite_Redist2010_x64 = "Prerequisite_Redist2010_x64";
            
            /// <summary>
            /// Ищет локализованную строку, похожую на Переустановить.
            /// </summary>
            public const string Prerequisite_Reinstall = "Prerequisite_Reinstall";
            
            /// <summary>
            /// Ищет локализованную строку, похожую на Необходимые компоненты.
            /// </summary>
            public const string Prerequisite_Title = "Prerequisite_Title";
            
            /// <summary>
            /// Ищет локализованную строку, похожую на Распространяемый пакет Microsoft Visual C++ 2015 (x64).
            /// </summary>
            public const string Prerequisite_vcredist2013_x64 = "Prerequisite_vcredist2013_x64";
            /// <summary>
            /// This key has no description here. Its value comes only from the .resx entry with
            /// this exact name, so renaming either side breaks lookups that use this constant.
            /// </summary>
            public const string Prerequisite_vcredist2017_2026_x64 = "Prerequisite_vcredist2017_2026_x64";

            /// <summary>
            /// Ищет локализованную строку, похожую на Устанавливает NorviVio RAFT Server — сервис отказоустойчивости серверов видеонаблюдения Obvetix Next и Obvetix One.
            /// </summary>
            public const string RaftServerDescription = "RaftServerDescription";
            
            /// <summary>
            /// Ищет локализованную строку, похожую на Процесс {удаления | восстановления} системы видеонаблюдения успешно завершен.
            /// </summary>
            public const string RemoveFinished_Description = "RemoveFinished_Description";
            
            /// <summary>
            /// Ищет локализованную строку, похожую на {Установка | восстановление | удаление} завершено.
            /// </summary>
            public const string RemoveFinished_Title = "RemoveFinished_Title";
            
            /// <summary>
            /// Ищет локализованную строку, похожую на Obvetix_Next Запущен.
            /// </summary>
            public const string RemoveRepairDialog_ObvetixNextRunning = "RemoveRepairDialog_ObvetixNextRunning";
            
            /// <summary>
            /// Ищет локализованную строку, похожую на Выберите параметры {ремонта | удаления} системы видеонаблюдения.
            /// </summary>
            public const string RemoveRepairDialog_Description = "RemoveRepairDialog_Description";
            
            /// <summary>
            /// Ищет локализованную строку, похожую на Ремонт.
            /// </summary>
            public const string RemoveRepairDialog_Repair = "RemoveRepairDialog_Repair";
            
            /// <summary>
            /// Ищет локализованную строку, похожую на Сохранить конфигурацию Obvetix Next локально.
            /// </summary>
            public const string RemoveRepairDialog_SaveConfigCheck = "RemoveRepairDialog_SaveConfigCheck";
            
            /// <summary>
            /// Ищет локализованную строку, похожую на Ремонт и удаление.
            /// </summary>
            public const string RemoveRepairDialog_Title = "RemoveRepairDialog_Title";
            
            /// <summary>
            /// Ищет локализованную строку, похожую на &Подтвердите удаление программы.
            /// </summary>
            public const string RemoveRepairDialog_WindowLabel = "RemoveRepairDialog_WindowLabel";
            
            /// <summary>
            /// Ищет локализованную строку, похожую на Устанавливает сервер и клиент следующего видеонаблюдения.
            /// </summary>
            public const string ServerClientDescription = "ServerClientDescription";
            
            /// <summary>
            /// Ищет локализованную строку, похожую на Пожалуйста, подождите пока установится Mediaframework BASE.
            ///ВНИМАНИЕ! Не прерывайте процесс установки.
            ///Процесс может занять несколько минут..
            /// </summary>
            public const string WaitDialog_Text = "WaitDialog_Text";
        }
        
        /// <summary>
        ///   Форматирует локализованную строку HelpDialog_HelpTextBox.
        /// </summary>
        public static string HelpDialog_HelpTextBoxFormat(object arg0) {
            // The resource text is the format string. If the key has no value for the culture or
            // its fallbacks, the string is null and string.Format throws ArgumentNullException. A
            // placeholder index higher than the arguments supplied throws FormatException.
            return string.Format(_resourceCulture, HelpDialog_HelpTextBox, arg0);
        }
        
        /// <summary>
        ///   Форматирует локализованную строку Installer_DeleteObvetixNextToInstallObvetixOneText.
        /// </summary>
        public static string Installer_DeleteObvetixNextToInstallObvetixOneTextFormat(object arg0, object arg1) {
            // Two arguments are supplied, so the resource text may use {0} and {1}. A placeholder
            // index of 2 or more throws FormatException. The culture passed here also decides how
            // numbers and dates in the arguments are written.
            return string.Format(_resourceCulture, Installer_DeleteObvetixNextToInstallObvetixOneText, arg0, arg1);
        }
        
        /// <summary>
        ///   Форматирует локализованную строку Installer_RebootRequest.
        /// </summary>
        public static string Installer_RebootRequestFormat(object arg0) {
            // Reads Installer_RebootRequest through the property, so the Culture set above applies
            // to both the text and the formatting. A null arg0 is written as an empty string.
            return string.Format(_resourceCulture, Installer_RebootRequest, arg0);
        }

        /// <summary>
        ///   Форматирует локализованную строку RemoveRepairDialog_ObvetixNextRunning.
        /// </summary>
        public static string RemoveRepairDialog_ObvetixNextRunningFormat(object arg0) {
            // Only {0} can be filled. Literal braces in the translated text must be doubled, as {{
            // and }}, or string.Format throws FormatException.
            return string.Format(_resourceCulture, RemoveRepairDialog_ObvetixNextRunning, arg0);
        }

        /// <summary>
        /// Stays null until ResourceManager is first read. After that it is set once and never
        /// replaced.
        /// </summary>
        private static global::System.Resources.ResourceManager _resourceManager;
        
        /// <summary>
        /// Created lazily by InternalSyncObject, so no static constructor is needed.
        /// </summary>
        private static object _internalSyncObject;
        
        /// <summary>
        ///   Возвращает объект синхронизации, используемый при создании ResourceManager.
        /// </summary>
        public static object InternalSyncObject {
            // Any code that locks on this property shares the lock used to create ResourceManager.
            // Holding it for a long time delays the first string lookup in the process.
            get {
                // This check skips allocating a throwaway object once the field is set.
                // Correctness comes from the CompareExchange, not from this test.
                if ((_internalSyncObject == null)) {
                    // CompareExchange stores the new object only while the field is still null.
                    // When threads race, one object wins, the others are discarded, and all
                    // callers get back the same lock object.
                    global::System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
                }
                // Returns whatever the winning CompareExchange stored. It is never null once the
                // branch above has run.
                return _internalSyncObject;
            }
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, используемый данным классом.
        /// </summary>
        /// <remarks>
        /// Для дополнительных сведений см. http://go.microsoft.com/fwlink/?LinkId=121284.
        /// </remarks>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            // Every string property below goes through this getter, so the first string read pays
            // the creation cost. Later reads cost only a null check.
            get {
                // Unlocked fast path. Once the reference is set it is only read, never changed.
                if ((_resourceManager == null)) {
                    // The outer null check lets every read after the first one skip the lock. The
                    // check inside the lock then stops two threads that both saw null from each
                    // building their own ResourceManager.
                    global::System.Threading.Monitor.Enter(InternalSyncObject);
                    // The finally block releases the monitor even if the ResourceManager
                    // constructor throws. In that case _resourceManager stays null, and the next
                    // read tries again.
                    try 
                    {    
                        // This second check is what makes creation happen once. A thread that
                        // waited on the lock finds the instance already stored by the thread that
                        // held it.
                        if ((_resourceManager == null)) {
                            // Используем Interlocked, чтобы макс. сократить использование локов при чтении.
                            global::System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("DRAREREX.Framework.UI.LocalizableResources.InstallerStringResources", typeof(InstallerStringResources).Assembly));
                        }
                    }
                    finally { global::System.Threading.Monitor.Exit(InternalSyncObject); }
                }
                // The same instance is returned to every caller for the life of the process.
                return _resourceManager;
            }
        }
        
        /// <summary>
        /// Null by default. When ResourceManager.GetString receives a null culture, it uses the
        /// calling thread's CurrentUICulture. When string.Format receives a null provider, it uses
        /// the thread's current culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo _resourceCulture;
        
        /// <summary>
        ///   Переопределяет свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        /// <remarks>
        /// Для дополнительных сведений см. http://go.microsoft.com/fwlink/?LinkId=121284.
        /// </remarks>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            // Returns null unless a caller has set a culture. Null means "use the thread's UI
            // culture", not "no culture".
            get {
                return _resourceCulture;
            }
            set {
                // The field is static and set without a lock. A new value applies to every later
                // lookup on every thread, not just the caller's. Setting null goes back to each
                // thread's own UI culture.
                _resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Клиент для следующего видеонаблюдения.
        /// </summary>
        public static string ChooseClientServer_Client {
            get {
                // GetString looks in the chosen culture, then its parent cultures, then the
                // neutral resources. It returns null if the key exists nowhere, so callers may
                // receive null.
                return ResourceManager.GetString("ChooseClientServer_Client", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вести журнал отладки .
        /// </summary>
        public static string ChooseClientServer_IsDebugLoggingCheck {
            // Same fallback as the other lookups. The key text here must match the ResourceNames
            // constant and the .resx entry exactly, including case.
            get {
                return ResourceManager.GetString("ChooseClientServer_IsDebugLoggingCheck", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на NorviVio RAFT Server.
        /// </summary>
        public static string ChooseClientServer_Raft {
            get {
                return ResourceManager.GetString("ChooseClientServer_Raft", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сервер и клиент видеонаблюдения.
        /// </summary>
        public static string ChooseClientServer_Server_Client {
            get {
                return ResourceManager.GetString("ChooseClientServer_Server_Client", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Установки видеонаблюдения.
        /// </summary>
        public static string ChooseClientServer_Title {
            get {
                return ResourceManager.GetString("ChooseClientServer_Title", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите устанавливаемые компоненты категории &quot;Установки видеонаблюдения&quot;.
        /// </summary>
        public static string ChooseClientServer_TitleDesciption {
            get {
                return ResourceManager.GetString("ChooseClientServer_TitleDesciption", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на .
        /// </summary>
        public static string ChooseLanguage_Description {
            get {
                // This key may hold an empty string in some cultures. Callers get back "" rather
                // than null when the entry exists with no text.
                return ResourceManager.GetString("ChooseLanguage_Description", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Устанавливает клиентскую часть следующего видеонаблюдения.
        /// </summary>
        public static string ClientDescription {
            get {
                return ResourceManager.GetString("ClientDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Страница Коллекция медианабора не была добавлена к операционной системе. Установка не может быть продолжена..
        /// </summary>
        public static string ErrorBadWinVer {
            get {
                return ResourceManager.GetString("ErrorBadWinVer", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Страница Коллекция медианабора недоступна в системе Вашего компьютера..
        /// </summary>
        public static string ErrorFindMediaFeaturePackCaption {
            get {
                return ResourceManager.GetString("ErrorFindMediaFeaturePackCaption", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Чтобы продолжить, установите страницу Коллекция медианабора из Программ и компонентов Windows..
        /// </summary>
        public static string ErrorFindMediaFeaturePackText {
            get {
                return ResourceManager.GetString("ErrorFindMediaFeaturePackText", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найдены *.mst файлы..
        /// </summary>
        public static string ErrorFindMstFiles {
            get {
                return ResourceManager.GetString("ErrorFindMstFiles", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вы действительно хотите выйти из установки?.
        /// </summary>
        public static string ExitDialog_QueryLabel {
            get {
                return ResourceManager.GetString("ExitDialog_QueryLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &Отмена.
        /// </summary>
        public static string Global_CancelButton {
            get {
                // The ampersand in the translated text marks the access key for WinForms-style
                // controls. Removing it removes the keyboard shortcut, and a doubled ampersand
                // shows a literal "&".
                return ResourceManager.GetString("Global_CancelButton", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &Готово.
        /// </summary>
        public static string Global_FinishButton {
            get {
                return ResourceManager.GetString("Global_FinishButton", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Устан&овить.
        /// </summary>
        public static string Global_Install {
            get {
                // The ampersand sits in the middle of the word, so the access key is the letter
                // after it, not the first letter.
                return ResourceManager.GetString("Global_Install", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Мастер установки.
        /// </summary>
        public static string Global_InstallationWizard {
            get {
                return ResourceManager.GetString("Global_InstallationWizard", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &Далее.
        /// </summary>
        public static string Global_NextButton {
            get {
                return ResourceManager.GetString("Global_NextButton", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет.
        /// </summary>
        public static string Global_No {
            get {
                return ResourceManager.GetString("Global_No", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ок.
        /// </summary>
        public static string Global_Ok {
            get {
                return ResourceManager.GetString("Global_Ok", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для продолжения установки требуется перезагрузка компьютера.
        ///Перезагрузить сейчас?.
        /// </summary>
        public static string Global_RebootRequest {
            get {
                // The text can contain line breaks. Dialogs showing it must allow more than one
                // line.
                return ResourceManager.GetString("Global_RebootRequest", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &Удаление.
        /// </summary>
        public static string Global_RemoveButtonCaption {
            get {
                return ResourceManager.GetString("Global_RemoveButtonCaption", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Да.
        /// </summary>
        public static string Global_Yes {
            get {
                return ResourceManager.GetString("Global_Yes", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку с текстом справки.
        /// </summary>
        public static string HelpDialog_HelpTextBox {
            get {
                // This raw text is also the format string for HelpDialog_HelpTextBoxFormat. Read
                // it directly only when no placeholder needs filling.
                return ResourceManager.GetString("HelpDialog_HelpTextBox", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Компоненты.
        /// </summary>
        public static string InstallComponents_ComponentsColumn {
            get {
                return ResourceManager.GetString("InstallComponents_ComponentsColumn", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Установлено.
        /// </summary>
        public static string InstallComponents_IsInstalledColumn {
            get {
                return ResourceManager.GetString("InstallComponents_IsInstalledColumn", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Устанавливаемые компоненты.
        /// </summary>
        public static string InstallComponents_Title {
            get {
                return ResourceManager.GetString("InstallComponents_Title", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите компоненты, которые необходимо установить..
        /// </summary>
        public static string InstallComponents_TitleDescription {
            get {
                return ResourceManager.GetString("InstallComponents_TitleDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Obvetix_One Установлен.
        /// </summary>
        public static string Installer_DeleteObvetixNextToInstallObvetixOneCaption {
            get {
                return ResourceManager.GetString("Installer_DeleteObvetixNextToInstallObvetixOneCaption", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Установите Obvetix_One вместо {}..
        /// </summary>
        public static string Installer_DeleteObvetixNextToInstallObvetixOneText {
            get {
                // This is the format string used by
                // Installer_DeleteObvetixNextToInstallObvetixOneTextFormat. Any change to its
                // placeholders must stay within the two arguments that method supplies.
                return ResourceManager.GetString("Installer_DeleteObvetixNextToInstallObvetixOneText", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка при передаче параметров в сервер приложений.
        ///.
        /// </summary>
        public static string Installer_ErrorToClient {
            get {
                return ResourceManager.GetString("Installer_ErrorToClient", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для запуска установки требуется перезагрузка компьютера.
        ///Перезагрузить сейчас?.
        /// </summary>
        public static string Installer_RebootRequest {
            get {
                // This is the format string used by Installer_RebootRequestFormat, which supplies
                // one argument.
                return ResourceManager.GetString("Installer_RebootRequest", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Obvetix_Next.
        /// </summary>
        public static string Installer_VersionNotCompatibleCaption {
            get {
                return ResourceManager.GetString("Installer_VersionNotCompatibleCaption", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалите Obvetix_Next вместо {}..
        /// </summary>
        public static string Installer_VersionNotCompatibleText {
            get {
                return ResourceManager.GetString("Installer_VersionNotCompatibleText", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неправильный ключ языка!.
        /// </summary>
        public static string InvalidLanguageParameter {
            get {
                return ResourceManager.GetString("InvalidLanguageParameter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не требуется.
        /// </summary>
        public static string Prerequisite_Absent {
            get {
                return ResourceManager.GetString("Prerequisite_Absent", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Acrobat Reader DC (x64).
        /// </summary>
        public static string Prerequisite_Acrobat {
            get {
                return ResourceManager.GetString("Prerequisite_Acrobat", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на MediaFramework Base.
        /// </summary>
        public static string Prerequisite_BaseProduct {
            get {
                return ResourceManager.GetString("Prerequisite_BaseProduct", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Microsoft .NET Framework 4.5 и 4.5.2 (x64).
        /// </summary>
        public static string Prerequisite_Dotnet45 {
            get {
                return ResourceManager.GetString("Prerequisite_Dotnet45", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Microsoft .NET Framework 4.6 (x64).
        /// </summary>
        public static string Prerequisite_Dotnet46 {
            get {
                return ResourceManager.GetString("Prerequisite_Dotnet46", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Драйвера Guardant.
        /// </summary>
        public static string Prerequisite_Drivers {
            get {
                return ResourceManager.GetString("Prerequisite_Drivers", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Драйвера защитного ключа ObvetixSofware (x64).
        /// </summary>
        public static string Prerequisite_Guardant_amd64 {
            get {
                return ResourceManager.GetString("Prerequisite_Guardant_amd64", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Уже установлено.
        /// </summary>
        public static string Prerequisite_Installed {
            get {
                return ResourceManager.GetString("Prerequisite_Installed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Установка завершилась аварийно.
        /// </summary>
        public static string Prerequisite_InstallFailed {
            get {
                return ResourceManager.GetString("Prerequisite_InstallFailed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Установка завершена.
        /// </summary>
        public static string Prerequisite_InstallFinished {
            get {
                return ResourceManager.GetString("Prerequisite_InstallFinished", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Устанавливается....
        /// </summary>
        public static string Prerequisite_Installing {
            get {
                return ResourceManager.GetString("Prerequisite_Installing", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Успешно.
        /// </summary>
        public static string Prerequisite_InstallSuccess {
            get {
                return ResourceManager.GetString("Prerequisite_InstallSuccess", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Компоненты\Название.
        /// </summary>
        public static string Prerequisite_IsToInstallTreeColumnHeaderText {
            get {
                return ResourceManager.GetString("Prerequisite_IsToInstallTreeColumnHeaderText", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Требуется более новая версия.
        /// </summary>
        public static string Prerequisite_Newerversion {
            get {
                return ResourceManager.GetString("Prerequisite_Newerversion", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дистрибутива нет.
        /// </summary>
        public static string Prerequisite_Nodistr {
            get {
                return ResourceManager.GetString("Prerequisite_Nodistr", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Notepad++ (x64).
        /// </summary>
        public static string Prerequisite_Notepad_x64 {
            get {
                return ResourceManager.GetString("Prerequisite_Notepad_x64", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Устанавливается\Обновление....
        /// </summary>
        public static string Prerequisite_Oldversion {
            get {
                return ResourceManager.GetString("Prerequisite_Oldversion", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на PostGIS Plugin.
        /// </summary>
        public static string Prerequisite_PostGISPlugin {
            get {
                return ResourceManager.GetString("Prerequisite_PostGISPlugin", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на PostgreSQL.
        /// </summary>
        public static string Prerequisite_Postgres {
            get {
                return ResourceManager.GetString("Prerequisite_Postgres", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Launcher.
        /// </summary>
        public static string Prerequisite_RaftLauncher_x64 {
            get {
                return ResourceManager.GetString("Prerequisite_RaftLauncher_x64", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Распространяемый пакет Microsoft Visual C++ 2008 с пакетом обновления 1 (x64).
        /// </summary>
        public static string Prerequisite_Redist2008_x64 {
            get {
                return ResourceManager.GetString("Prerequisite_Redist2008_x64", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Распространяемый пакет Microsoft Visual C++ 2010 с пакетом обновления 1 (х64).
        /// </summary>
        public static string Prerequisite_Redist2010_x64 {
            get {
                return ResourceManager.GetString("Prerequisite_Redist2010_x64", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Переустановить.
        /// </summary>
        public static string Prerequisite_Reinstall {
            get {
                return ResourceManager.GetString("Prerequisite_Reinstall", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Необходимые компоненты.
        /// </summary>
        public static string Prerequisite_Title {
            get {
                return ResourceManager.GetString("Prerequisite_Title", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Распространяемый пакет Microsoft Visual C++ 2015 (x64).
        /// </summary>
        public static string Prerequisite_vcredist2013_x64 {
            get {
                // The key is looked up by this exact name, whatever product version the text
                // itself mentions.
                return ResourceManager.GetString("Prerequisite_vcredist2013_x64", _resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Распространяемый пакет Microsoft Visual C++ 2017 (x64).
        /// </summary>
        public static string Prerequisite_vcredist2017_2026_x64 {
            get {
                // The key name and the property name are separate literals. Both must change
                // together with the .resx entry, or this getter returns null.
                return ResourceManager.GetString("Prerequisite_vcredist2017_2026_x64", _resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Устанавливает NorviVio RAFT Server — сервис отказоустойчивости серверов видеонаблюдения Obvetix Next и Obvetix One.
        /// </summary>
        public static string RaftServerDescription {
            get {
                return ResourceManager.GetString("RaftServerDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс {удаления | восстановления} системы видеонаблюдения успешно завершен.
        /// </summary>
        public static string RemoveFinished_Description {
            get {
                // Braced alternatives such as {a | b} in this text are not numeric placeholders.
                // This getter returns them unchanged, and passing this text to string.Format would
                // throw FormatException.
                return ResourceManager.GetString("RemoveFinished_Description", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {Установка | восстановление | удаление} завершено.
        /// </summary>
        public static string RemoveFinished_Title {
            get {
                // Same as above: the braced choice list is returned as it stands, with no
                // formatting applied.
                return ResourceManager.GetString("RemoveFinished_Title", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Obvetix_Next Запущен.
        /// </summary>
        public static string RemoveRepairDialog_ObvetixNextRunning {
            get {
                // This is the format string used by RemoveRepairDialog_ObvetixNextRunningFormat,
                // which supplies one argument.
                return ResourceManager.GetString("RemoveRepairDialog_ObvetixNextRunning", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите параметры {ремонта | удаления} системы видеонаблюдения.
        /// </summary>
        public static string RemoveRepairDialog_Description {
            get {
                // This text holds a braced choice list too. It is read only through GetString,
                // never through string.Format.
                return ResourceManager.GetString("RemoveRepairDialog_Description", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ремонт.
        /// </summary>
        public static string RemoveRepairDialog_Repair {
            get {
                return ResourceManager.GetString("RemoveRepairDialog_Repair", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сохранить конфигурацию Obvetix Next локально.
        /// </summary>
        public static string RemoveRepairDialog_SaveConfigCheck {
            get {
                return ResourceManager.GetString("RemoveRepairDialog_SaveConfigCheck", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ремонт и удаление.
        /// </summary>
        public static string RemoveRepairDialog_Title {
            get {
                return ResourceManager.GetString("RemoveRepairDialog_Title", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &Подтвердите удаление программы.
        /// </summary>
        public static string RemoveRepairDialog_WindowLabel {
            get {
                // The leading ampersand makes the first letter the access key of the control that
                // shows this label.
                return ResourceManager.GetString("RemoveRepairDialog_WindowLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Устанавливает сервер и клиент следующего видеонаблюдения.
        /// </summary>
        public static string ServerClientDescription {
            get {
                return ResourceManager.GetString("ServerClientDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пожалуйста, подождите пока установится Mediaframework BASE.
        ///ВНИМАНИЕ! Не прерывайте процесс установки.
        ///Процесс может занять несколько минут..
        /// </summary>
        public static string WaitDialog_Text {
            get {
                return ResourceManager.GetString("WaitDialog_Text", _resourceCulture);
            }
        }
    }
}
