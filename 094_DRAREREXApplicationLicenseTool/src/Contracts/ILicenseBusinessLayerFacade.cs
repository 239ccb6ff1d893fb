/*
 * Declares the business-layer operations the license tool's pages use. Login takes the login page
 * and returns an AuthenticationResult; AfterLoginInitialization and Logout sit around the session.
 * Other members cover host and product queries, activation request building, and activation key
 * distribution, retrieval, deletion and file saving. There are also domain rename and exclusion,
 * plus license updates. A ConnectionToSponsorHostBroken event reports loss of the sponsor host
 * connection, and IDisposable lets the holder release the facade.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Application.LicenseTool.Pages;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Application.LicenseTool.Contracts
{
    public interface ILicenseBusinessLayerFacade : IDisposable
    {
        event EventHandler ConnectionToSponsorHostBroken;

        AuthenticationResult Login(LoginPage loginPage);
        void Logout();

        void AfterLoginInitialization();

        bool IsConnected { get; }
        bool IsSystemUpgrade { get; }
        bool IsNoKey { get; }

        ProductType ProductType { get; }
        string CurrentHostProductTypeLocalizedString { get; }
        ISecurityManager MainSecurityManager { get; }

        string GetCurrentProductId();
        IHost GetCurrentHost();

        IEnumerable<IDomainRestriction> GetDomainRestrictionsByDomainRestrictions();
        /// <summary>
        /// ignoreAllRestrictions is optional and false when omitted; the restrictions, product id
        /// and auto-generation flag must always be supplied.
        /// </summary>
        string GetActivationRequest(IEnumerable<IDomainRestriction> enabledHostRestrictions, string productId, bool isAutoGeneration, bool ignoreAllRestrictions = false);
        string GetActivationRequestForObvetixStartActivation();

        bool IsVmdaRecordingAvailable();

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
