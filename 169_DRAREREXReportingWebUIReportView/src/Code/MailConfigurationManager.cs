/*
 * Keeps the SMTP settings and two mail flags in a separate configuration file under App_Data/Mail,
 * seeded from the site's root web.config. The static UpdateMailConfigurationFile asks
 * configNeedToUpdate whether that file must be rebuilt and, if so, rewrites it from the root
 * settings. An instance opens the same file through its virtual path and exposes the mail section
 * and the two appSettings flags as properties. Changes reach the disk only when Save is called.
 * Instances rely on the file already holding both flag keys, so the update should run before any
 * instance is created.
 */
using System.Web;
using System.Web.Configuration;
using System.Configuration;
using System.Net.Configuration;
using DRAREREX.Logging;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Code
{
    /// <summary>
    /// Класс, отвечающий за управление конфигурацией почты
    /// </summary>
    public class MailConfigurationManager
    {
        private static string MAIL_SECTION_NAME = "system.net/mailSettings";
        /// <summary>
        /// Keys of the two appSettings entries that the Mail file keeps. EnableSSL and AddMailBody
        /// read them, and UpdateMailConfigurationFile adds them.
        /// </summary>
        private static string ENABLE_SSL_FLAG_NAME = "SMTPClient_EnableSSL";
        private static string ENABLE_MAIL_BODY = "AddMailBody";

        /// <summary>
        /// Opened once per instance. Property setters change its in-memory sections, and only Save
        /// writes them to disk.
        /// </summary>
        private Configuration _configurationFile;
        private MailSettingsSectionGroup _mailSettings;

        public MailConfigurationManager()
        {
            _configurationFile = WebConfigurationManager.OpenWebConfiguration(ConfigVirtualPath);
            // Email, UserName, UserPassword, Host, Port and DeliveryMethod all read and write
            // through this group.
            _mailSettings = _configurationFile.GetSectionGroup(MAIL_SECTION_NAME) as MailSettingsSectionGroup;
        }
     
        /// <summary>
        /// Путь к файлу конфигурации для почты
        /// </summary>
        static string ConfigFilePath
        {
            // Physical counterpart of ConfigVirtualPath. SaveAs needs a file path, while
            // OpenWebConfiguration needs the folder's virtual path.
            get { return HttpRuntime.AppDomainAppPath + "/App_Data/Mail/web.config"; }
        }

        /// <summary>
        /// Путь к файлу конфигурации для почты
        /// </summary>
        static string ConfigVirtualPath
        {
            // TrimEnd keeps the slash from doubling. A root application "/" gives
            // "/App_Data/Mail/", and "/reports" or "/reports/" gives "/reports/App_Data/Mail/".
            get { return HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/') + "/App_Data/Mail/"; }
        }

        /// <summary>
        /// Обновить данные о конфигурации почтового ящика в случае, если их нет
        /// </summary>
        public static void UpdateMailConfigurationFile()
        {
            // Without this check the file would be regenerated on every call, and values saved
            // from the web interface would be overwritten by the root settings.
            if(configNeedToUpdate())
            {
                Configuration rootWebConfig = WebConfigurationManager.OpenWebConfiguration("~/web.config");
                MailSettingsSectionGroup mailSettings = rootWebConfig.GetSectionGroup("system.net/mailSettings") as MailSettingsSectionGroup;

                // Defaults are filled in only when the root config yields no mail group, so the
                // copied file still gets a complete section.
                if (mailSettings == null)
                {
                    mailSettings = new MailSettingsSectionGroup();

                    mailSettings.Smtp.From = "user@domain.com";
                    mailSettings.Smtp.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
                    mailSettings.Smtp.Network.UserName = "user";
                    mailSettings.Smtp.Network.Password = "password";
                    mailSettings.Smtp.Network.Port = 25;
                    mailSettings.Smtp.Network.Host = "";
                }

                //это нужно чтобы создался новый тег
                mailSettings.Smtp.From = mailSettings.Smtp.From;

                // Full mode writes the whole root configuration, mail section included, into the
                // Mail folder. This must happen before the file is reopened below, because that
                // call reads the copy just written.
                rootWebConfig.SaveAs(ConfigFilePath, ConfigurationSaveMode.Full);

                Configuration configuration = WebConfigurationManager.OpenWebConfiguration(ConfigVirtualPath);

                // The copy also carries every root appSettings entry, so the list is cleared and
                // only the two mail flags are re-added. Each takes the root value, or "false" when
                // the root lacks the key.
                configuration.AppSettings.Settings.Clear();
                var enableSslValue = (rootWebConfig.AppSettings.Settings[ENABLE_SSL_FLAG_NAME] != null) ? rootWebConfig.AppSettings.Settings[ENABLE_SSL_FLAG_NAME].Value : "false";
                configuration.AppSettings.Settings.Add(ENABLE_SSL_FLAG_NAME, enableSslValue);
                var addMailBody = (rootWebConfig.AppSettings.Settings[ENABLE_MAIL_BODY] != null) ? rootWebConfig.AppSettings.Settings[ENABLE_MAIL_BODY].Value : "false";
                configuration.AppSettings.Settings.Add(ENABLE_MAIL_BODY, addMailBody);
                configuration.Save(ConfigurationSaveMode.Modified);
            }
        }

        /// <summary>
        /// Нужно ли обновить конфигурациюф
        /// </summary>
        /// <returns>true-да, false-нет</returns>
        static bool configNeedToUpdate()
        {
            // Any exception while reading either file is logged and counted as needing an update,
            // so a failed check leads to regeneration.
            try
            {
                string path = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "web.config");
                string webConfigPath = @"/";

                // With no root web.config in the application folder, the Mail file cannot have
                // been seeded from it.
                if (!System.IO.File.Exists(path))
                {
                    return true;
                }

                WebConfigurationFileMap fileMap = new WebConfigurationFileMap();
                // Maps "/" to the application's physical folder so that the root file is read
                // straight from disk.
                fileMap.VirtualDirectories.Add("/", new VirtualDirectoryMapping(System.AppDomain.CurrentDomain.BaseDirectory, true));
                Configuration configuration = WebConfigurationManager.OpenMappedWebConfiguration(fileMap, webConfigPath);

                MailSettingsSectionGroup mailSettings = configuration.GetSectionGroup("system.net/mailSettings") as MailSettingsSectionGroup;
                
                // The root has nothing to copy, so no update is requested.
                if (mailSettings == null)
                {
                    return false;
                }

                Configuration configurationVirtual = WebConfigurationManager.OpenWebConfiguration(ConfigVirtualPath);
                MailSettingsSectionGroup mailSettingsVirt = configurationVirtual.GetSectionGroup("system.net/mailSettings") as MailSettingsSectionGroup;

                // Regenerate when the Mail file lacks the mail group, when its host is empty while
                // the root's host is set, or (below) when it lacks the AddMailBody key. Otherwise
                // the file is left as it is.
                if (mailSettingsVirt == null)
                {
                    return true;
                }
                else if (string.IsNullOrEmpty(mailSettingsVirt.Smtp.Network.Host) && !string.IsNullOrEmpty(mailSettings.Smtp.Network.Host))
                {
                    //очень странный случай, судя по всему оба файла генерируют заново, конечный файл - пустой
                    return true;
                }

                KeyValueConfigurationElement enableEmailBodyKey = configurationVirtual.AppSettings.Settings[ENABLE_MAIL_BODY];

                return enableEmailBodyKey == null;
            }
            catch(System.Exception e)
            {
                Log.Error(e, "Ошибка при проверке конфигурации:");
                return true;
            }
        }

        /// <summary>
        /// Сохранить настройки
        /// </summary>
        public void Save()
        {
            //Запись настроек, которые устанавливаются непосредственно из веб интерфейса
            _configurationFile.Save(ConfigurationSaveMode.Full);
        }

        /// <summary>
        /// Адрес ящика, с которого электронные уведомления уходят
        /// </summary>
        public string Email
        {
            get { return _mailSettings.Smtp.From; }
            set { _mailSettings.Smtp.From = value; }
        }

        /// <summary>
        /// Имя пользователя
        /// </summary>
        public string UserName
        {
            get { return _mailSettings.Smtp.Network.UserName; }
            set { _mailSettings.Smtp.Network.UserName = value; }
        }

        /// <summary>
        /// Пароль
        /// </summary>
        public string UserPassword
        {
            get { return _mailSettings.Smtp.Network.Password; }
            set { _mailSettings.Smtp.Network.Password = value; }
        }

        /// <summary>
        /// Адрес хоста
        /// </summary>
        public string Host
        {
            get { return _mailSettings.Smtp.Network.Host; }
            set { _mailSettings.Smtp.Network.Host = value; }
        }

        /// <summary>
        /// Порт
        /// </summary>
        public int Port
        {
            get { return _mailSettings.Smtp.Network.Port; }
            set { _mailSettings.Smtp.Network.Port = value; }
        }

        /// <summary>
        /// Испльзовать или нет шифрование при передачи сообщений
        /// </summary>
        public bool EnableSSL
        {
            // bool.Parse accepts "True" or "False" in any case and throws on other text. The
            // indexer returns null for an absent key, so both accessors need the key that
            // UpdateMailConfigurationFile writes. The setter stores "True" or "False".
            get { return bool.Parse(_configurationFile.AppSettings.Settings[ENABLE_SSL_FLAG_NAME].Value); }
            set { _configurationFile.AppSettings.Settings[ENABLE_SSL_FLAG_NAME].Value = value.ToString(); }
        }

        /// <summary>
        /// Вкладывать документ в электронное письмо как тело письма
        /// </summary>
        public bool AddMailBody
        {
            get { return bool.Parse(_configurationFile.AppSettings.Settings[ENABLE_MAIL_BODY].Value); }
            set { _configurationFile.AppSettings.Settings[ENABLE_MAIL_BODY].Value = value.ToString(); }
        }

        /// <summary>
        /// Способ доставки электронных уведомлений (на сервер, файл, сетевой ящик)
        /// </summary>
        public System.Net.Mail.SmtpDeliveryMethod DeliveryMethod
        {
            // Read-only here, so the value comes only from the root copy or from the Network
            // default set during the update.
            get { return _mailSettings.Smtp.DeliveryMethod; }
        }
    }
}
