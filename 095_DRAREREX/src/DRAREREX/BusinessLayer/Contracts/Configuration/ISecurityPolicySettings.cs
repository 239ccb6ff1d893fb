/*
 * Security policy that joins password and watermark settings with a system integrity response
 * level, IP filter and trusted IP ranges, privacy settings and mask type, and can be cloned and
 * compared for equality.
 */
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Values run from 0 to 3, from a warning shown to admins only up to stopping non-vital
    /// services.
    /// </summary>
    public enum SystemIntegrityAccessLevel
    {
        ShowWarningToAdminOnly = 0,
        ShowWarningToAllUsers = 1,
        BlockNonAdminUsers = 2,
        StopNonVitalServices = 3,
        // older contract's names, for their callers (046 FormExtenders/TopPanelExtender)
        Allow = ShowWarningToAdminOnly,
        Warning = ShowWarningToAllUsers,
        Block = BlockNonAdminUsers,
    }
}

namespace DRAREREX.BusinessLayer.Contracts.Configuration.Settings
{
    public interface ISecurityPolicySettings : IPasswordPolicySettings, IWatermarkPresetSettings, IEquatable<ISecurityPolicySettings>
    {
        SystemIntegrityAccessLevel SystemIntegrityAccessLevel { get; set; }

        IpAddressRange[] IpFilters { get; set; }

        IpAddressRange[] TrustedIpList { get; set; }

        IEnumerable<IPFilter> GetIPFilters();

        IEnumerable<IPFilter> GetTrustedIPFilters();

        bool Striped { get; }

        IPrivacySettings PrivacySettings { get; set; }

        Norvivio.Bl.Settings.GDPRSettings.Types.EPrivacyMaskType PrivacyMaskType { get; set; }

        ISecurityPolicySettings Clone();
    }
}
