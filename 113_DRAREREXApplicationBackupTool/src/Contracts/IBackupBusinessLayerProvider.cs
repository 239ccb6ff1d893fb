namespace DRAREREX.Application.BackupTool.Contracts
{
    using DRAREREX.Application.BackupTool.Restore;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.Security;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Содержит тот минимум бизнес-уровня и домена, с которым работает бэкапный тул
    /// </summary>
    internal interface IBackupBusinessLayerProvider : IDisposable
    {
        /// <summary>
        /// Главный рут для бэкапного тула.
        /// </summary>
        IBackupRootContainer MainRoot { get; }

        /// <summary>
        /// Имя домена, с которым работает система. (Каждый вендор реализует свой домен)
        /// </summary>
        string DomainName { get; }

        /// <summary>
        /// Названия хоста,  известных домену
        /// </summary>
        IList<string> HostNames { get; }

        /// <summary>
        /// Аутентификация
        /// </summary>
        /// <returns>Какие роли есть у пользователя на этом хосте</returns>
        AuthenticationResult Login(string userName, string password, IWin32Window owner);

        /// <summary>
        /// Возвращает признак, подключены мы или нет к хосту.
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// Строка для подключения 
        /// </summary>
        string CorbaEndpoints { get; }

        /// <summary>
        /// Возвращает тип хоста к которому мы подключены 
        /// </summary>
        ProductType ProductType { get; }

        /// <summary>
        /// Возвращает локализованную строку о типе хоста, к которому подключились
        /// </summary>
        string CurrentHostProductTypeLocalizedString { get; }

        /// <summary>
        /// Возвращает <see cref="IBaseSecurityManager"/>
        /// </summary>
        IBaseSecurityManager MainSecurityManager { get; }

        /// <summary>
        /// Создает <see cref="IBackupProcessor"/>
        /// </summary>
        /// <param name="backupParameters">Параметры для создания бэкапа</param>
        /// <returns>Созданный <see cref="IBackupProcessor"/></returns>
        IBackupProcessor CreateBackupProcessor(BackupParameters backupParameters);

        /// <summary>
        /// Создает <see cref="IRestoreProcessor"/>
        /// </summary>
        /// <param name="parameters">Параметры для восстановления</param>
        /// <returns>Созданный <see cref="IRestoreProcessor"/></returns>
        IRestoreProcessor CreateRestoreProcessor(RestoreParameters parameters);
    }
}
