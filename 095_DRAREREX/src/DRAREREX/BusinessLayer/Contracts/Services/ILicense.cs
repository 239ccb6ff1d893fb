/*
 * Disposable view of the license service that exposes status, key, validity period and end time,
 * product type, restrictions and serial number, plus flags for expiring, unavailable, demo and
 * viewer states. Asynchronous methods drop or distribute a key, build a license document and fetch
 * node or global constraints. Alongside Update, two events signal changes to restrictions and to
 * status.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Norvivio.Bl.License;
using DRAREREX.Framework.Utility;
using LicenseServiceStatus = Norvivio.Bl.License.LicenseServiceStatus;
using Constraints = Norvivio.Bl.License.Constraints;
using static Norvivio.Bl.Events.LicenseServiceEvent.Types;
using ValueOneofCase = Norvivio.Bl.Events.LicenseServiceEvent.ValueOneofCase;
using Status = Norvivio.Bl.Events.LicenseServiceEvent.Types.Status;

namespace DRAREREX.BusinessLayer.Contracts.Services
{
    public interface ILicense : IDisposable
    {
        LicenseServiceStatus ServiceStatus { get; }

        string LicenseKey { get; }

        ValidPeriod ValidPeriod { get; }

        bool IsExpiring { get; }

        bool IsUnavailable { get; }
        
        /// <summary>
        /// License validness end time, machine time.
        /// NON UTC
        /// </summary>
        DateTime EndsAt { get; }

        bool IsDemo { get; }

        ProductType ProductType { get; }

        IList<Restriction> Restrictions { get; }

        IList<Restriction> AvailableRestrictions { get; }

        string SerialNumber { get; }

        bool IsViewer { get; }

        Task<bool> DropLicenseKeyAsync();

        /// <summary>
        /// Synchronous, unlike the key operations, and returns a map from each licensed feature
        /// type to an Int32 value.
        /// </summary>
        Dictionary<LicensedFeatureType, Int32> GetLicensedFeatures();

        Task<Boolean> DistributeLicenseKeyAsync(String activationKey);

        IEnumerable<GetDomainLicenseKeyInfoResponse.Types.NodeResponse> GetDomainLicenseKeyInfo();

        /// <summary>
        /// nodeConstraints maps string keys to Norvivio restrictions, and the task yields the
        /// finished document as a string.
        /// </summary>
        Task<String> CreateLicenseDocumentAsync(
            IList<String> nodes,
            IDictionary<String, String> attributes,
            IDictionary<String, global::Norvivio.Bl.License.Restrictions> nodeConstraints);

        Task<NodeRestriction> GetNodeRestrictionAsync(String node);

        Task<Constraints> GetNodeConstraintsAsync(String node);

        Task<Constraints> GetGlobalRestrictionsAsync();

        void Update();

        event EventHandler LicenseRestrictionsChanged;
        /// <summary>
        /// The event data pairs the status with a oneof case that may be null.
        /// </summary>
        event DataEventHandler<(Status info, ValueOneofCase? restriction)> LicenseStatusChanged;
        string LicenseStatusDescription { get; }
        LicenseConstraintAttributes ConstraintAttributes { get; }
    }
}
