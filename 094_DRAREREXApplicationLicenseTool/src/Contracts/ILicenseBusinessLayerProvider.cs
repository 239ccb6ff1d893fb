/*
 * Declares the contract between the license tool and the licensing back end. It covers logging in
 * through a login page and out, connection and product state, reading domain restrictions and
 * status, and building and saving activation requests. It also covers distributing, reading,
 * saving or deleting activation keys, and renaming or leaving the domain. It is disposable, and
 * callers can subscribe to an event raised when the link to the sponsor host breaks.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Application.LicenseTool.Pages;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;

namespace DRAREREX.Application.LicenseTool.Contracts
{
    internal interface ILicenseBusinessLayerProvider : IDisposable
    {
        ILicenseRootContainer MainRoot { get; }

        event EventHandler ConnectionToSponsorHostBroken;

        AuthenticationResult Login(LoginPage loginPage);

        void Logout();

        bool IsConnected { get; }

        bool IsSystemUpgrade { get; }

        bool IsNoKey { get; }

        ProductType ProductType { get; }

        string CurrentHostProductTypeLocalizedString { get; }

        IBaseSecurityManager MainSecurityManager { get; }

        string ProductId { get; }

        bool TryGetDomainInfo();

        IEnumerable<IDomainRestriction> GetDomainRestrictionsByDomainRestrictions();

        /// <summary>
        /// Takes the enabled host restrictions and the product id explicitly; ignoreAllRestrictions
        /// is false when omitted.
        /// </summary>
        string GetActivationRequest(IEnumerable<IDomainRestriction> enabledHostRestrictions, string productId, bool ignoreAllRestrictions = false);

        string GetActivationRequest();

        IEnumerable<NodeLicenseStatus> GetDomainStatus();

        void DistributeActivationKey(string activationKey);

        string GetActivationKey();

        bool DeleteActivationKey();

        void RenameDomain(string newDomainName);

        void ExcludeFromDomain();

        string DomainName { get; }

        string GetActivationKeyDataFromFile(string path);

        void SaveActivationKey(string activationKey, string pathToSaveFile);

        void SaveActivationRequest(string activationRequest, string pathToSaveFile);

        bool IsSaveableLicenseServiceStatus();
        void UpdateLicense();
    }
}
