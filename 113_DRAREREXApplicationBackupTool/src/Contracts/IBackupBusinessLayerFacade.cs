namespace DRAREREX.Application.BackupTool.Contracts
{
    using System;
    using System.Collections.Generic;

    using DRAREREX.Application.BackupTool.Restore;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.Security;

    /// <summary>
    /// Provides an interface for communication with database server to perform different backup procedures (insert, update, delete or search) for different backup models.
    /// </summary>
    internal interface IBackupBusinessLayerFacade : IDisposable
    {
        /// <summary>
        /// Gets the current logged-in domain name.
        /// </summary>
        string DomainName
        {
            // Meaningful only after a successful Login.
            get;
        }

        /// <summary>
        /// Gets the current host names.
        /// </summary>
        IList<string> HostNames
        {
            // Names of hosts for the current connection; callers should expect an empty list
            // before connecting.
            get;
        }

        /// <summary>
        /// Performs the user login.
        /// </summary>
        /// <param name="userName">
        /// The user name.
        /// </param>
        /// <param name="password">
        /// The password.
        /// </param>
        /// <returns>The <see cref="AuthenticationResult"/> indicating the result of the authentication.</returns>
        AuthenticationResult Login(string userName, string password);

        /// <summary>
        /// Performs the logout process. 
        /// </summary>
        void Logout();

        /// <summary>
        /// Performs the after login initialization.
        /// </summary>
        void AfterLoginInitialization();

        /// <summary>
        /// Gets a value indicating whether is connected.
        /// </summary>
        bool IsConnected
        {
            // Connection-dependent members such as CorbaEndpoints and MainSecurityManager need
            // this to be true.
            get;
        }

        /// <summary>
        /// Gets the current CORBA endpoints.
        /// </summary>
        string CorbaEndpoints
        {
            get;
        }

        /// <summary>
        /// Gets the type of the product.
        /// </summary>
        ProductType ProductType { get; }

        /// <summary>
        /// Gets the localized string of ProductType.
        /// </summary>
        string CurrentHostProductTypeLocalizedString { get; }

        /// <summary>
        /// Gets the main security manager.
        /// </summary>
        ISecurityManager MainSecurityManager { get; }

        /// <summary>
        /// The create backup processor.
        /// </summary>
        /// <param name="backupParameters">
        /// The backup parameters.
        /// </param>
        /// <returns>
        /// The <see cref="IBackupProcessor"/>.
        /// </returns>
        IBackupProcessor CreateBackupProcessor(BackupParameters backupParameters);

        /// <summary>
        /// The create restore processor.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        /// <returns>
        /// The <see cref="IRestoreProcessor"/>.
        /// </returns>
        IRestoreProcessor CreateRestoreProcessor(RestoreParameters parameters);
    }
}
