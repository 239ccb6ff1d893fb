using System;

namespace GuiClient
{
    /// <summary>
    /// Расширение класса ConfigManager
    /// </summary>
    public class ConfigManagerNew : garvito.ru.InfraServer.ConfigManager, Ch.Elca.Iiop.Idl.IIdlEntity
    {
        /// <summary>
        /// Безопасный объект для подключение к серверу конфигурации
        /// </summary>
        private garvito.ngp.Common.Robust<garvito.ru.InfraServer.ConfigManager> _configManager;
        /// <summary>
        /// Расширенный репозиторий
        /// </summary>
        private ConfigRepoNew _configRepoNew;

        /// <summary>
        /// Конструктор
        /// </summary>
        public ConfigManagerNew(garvito.ngp.Application.IContainer container, string hostName)
        {
            string managerStr = "ConfigManagement/Manager";
            if (!String.IsNullOrEmpty(hostName))
                managerStr = string.Format("hosts/{0}/{1}", hostName, managerStr);

            // The factory is passed rather than a resolved reference so Robust can resolve the
            // name again when needed.
            _configManager = new garvito.ngp.Common.Robust<garvito.ru.InfraServer.ConfigManager>(() => container.RootNamingContext.resolve_str(managerStr) as garvito.ru.InfraServer.ConfigManager);
            // The repository wrapper is created once here; if this call does not run the delegate,
            // _configRepoNew stays null.
            _configManager.ExecuteMethod(manager => { _configRepoNew = new ConfigRepoNew(container, manager.ConfigRepository()); });
        }

        /// <summary>
        /// Расширенный репозиторий
        /// </summary>
        public IJunkRepositoryExpander JunkRepositoryExpander
        {
            get { return _configRepoNew; }
        }

        /// <summary>
        /// Получить репозиторий
        /// </summary>
        /// <returns></returns>
        public garvito.ru.InfraServer.ConfigRepository GetConfigRepository()
        {
            return _configRepoNew;
        }

        /// <summary>
        /// Получить репозиторий
        /// </summary>
        public garvito.ru.InfraServer._New.ConfigRepository ConfigRepository()
        {
            garvito.ru.InfraServer._New.ConfigRepository result = null;
            // Each call calls the remote manager again; result stays null if the delegate is
            // not run.
            _configManager.ExecuteMethod(manager => { result = manager.ConfigRepository(); });
            return result;
        }

        /// <summary>
        /// Резервная копия конфигурации сервера
        /// </summary>
        public garvito.ru.InfraServer.BlobIterator Backup()
        {
            garvito.ru.InfraServer.BlobIterator result = null;
            _configManager.ExecuteMethod(manager => { result = manager.Backup(); }, e => { throw e; });
            return result;
        }

        /// <summary>
        /// Восстановить конфигурацию сервера из резервной копии
        /// </summary>
        public void Restore(garvito.ru.InfraServer.BlobIterator it)
        {
            _configManager.ExecuteMethod(manager => manager.Restore(it), e => { throw e; });
        }
    }
}
