/*
 * Extends the password policy with a system-integrity access level, IP filter lists, privacy
 * settings and watermark settings. Clone uses a private copy constructor that rebuilds the ranges
 * and clones the privacy settings and presets. GetIPFilters and GetTrustedIPFilters turn ranges
 * into service IPFilter messages as the caller enumerates. Equality adds the access level, IP
 * filters, privacy settings and active preset id to the base comparison.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.BusinessLayer.Configuration
{
  public class SecurityPolicySettings : PasswordPolicySettings, ISecurityPolicySettings
  {
    public string ActiveWatermarkPresetId { get; set; } = string.Empty;
    public IReadOnlyList<Norvivio.Bl.Watermarks.WatermarkPreset> AvailableWatermarkPresets { get; set; } = new List<Norvivio.Bl.Watermarks.WatermarkPreset>();
    private IPrivacySettings _privacySettings = new PrivacySettings();

    public SecurityPolicySettings() { }

    public SecurityPolicySettings(Norvivio.Bl.Security.PasswordPolicy passwordPolicy) : base(passwordPolicy) { }

    private SecurityPolicySettings(SecurityPolicySettings other) : base(other)
    {
      SystemIntegrityAccessLevel = other.SystemIntegrityAccessLevel;
      // A null array stays null; otherwise each range is rebuilt through the IpAddressRange
      // constructor into a new array.
      IpFilters = other.IpFilters?.Select(filter => new IpAddressRange(filter)).ToArray();
      TrustedIpList = other.TrustedIpList?.Select(filter => new IpAddressRange(filter)).ToArray();
      PrivacySettings = other.PrivacySettings.Clone();
      ActiveWatermarkPresetId = other.ActiveWatermarkPresetId;
      // Null presets stay null through p?.Clone(), and a null list becomes an empty list.
      AvailableWatermarkPresets = other.AvailableWatermarkPresets?.Select(p => p?.Clone())?.ToList() ?? new List<Norvivio.Bl.Watermarks.WatermarkPreset>();
      WatermarkPresetState = other.WatermarkPresetState;
      // Striped has no setter, so only a constructor can assign it; the public constructors leave
      // it false.
      Striped = other.Striped;
    }

    public Contracts.Configuration.Settings.WatermarkPresetState WatermarkPresetState { get; set; }

    public SystemIntegrityAccessLevel SystemIntegrityAccessLevel { get; set; }

    public IpAddressRange[] IpFilters { get; set; } = new IpAddressRange[0];

    public IpAddressRange[] TrustedIpList { get; set; } = new IpAddressRange[0];

    public IPrivacySettings PrivacySettings
    {
      get => _privacySettings;
      // Assigning null stores a fresh PrivacySettings, so PrivacyMaskType can always read and
      // write through this property.
      set => _privacySettings = value ?? new PrivacySettings();
    }

    public Norvivio.Bl.Settings.GDPRSettings.Types.EPrivacyMaskType PrivacyMaskType 
    {
      get => PrivacySettings.PrivacyMaskType;
      set => PrivacySettings.PrivacyMaskType = value; 
    }

    public Boolean Striped { get; }

    public IEnumerable<Norvivio.Bl.Security.IPFilter> GetIPFilters() => getIpFilters(IpFilters);

    public IEnumerable<Norvivio.Bl.Security.IPFilter> GetTrustedIPFilters() => getIpFilters(TrustedIpList);

    /// <summary>
    /// This is an iterator, so ranges are converted only during enumeration, and a null array
    /// throws when enumeration begins. Example: a range with mask length 24 yields Prefix 24.
    /// </summary>
    private IEnumerable<Norvivio.Bl.Security.IPFilter> getIpFilters(IEnumerable<IpAddressRange> ipAddressRanges)
    {
      foreach (var ipAddressRange in ipAddressRanges)
        yield return new Norvivio.Bl.Security.IPFilter()
        {
          Guid = ipAddressRange.Id.ToString(),
          IpAddress = ipAddressRange.BaseAddress.ToString(),
          Prefix = ipAddressRange.MaskLength
        };
    }

    public bool Equals(ISecurityPolicySettings other)
    {
      if(other == null) return false;
      if(this == other) return true;

      // The cast selects the base interface overload, so the password limits are checked first.
      return 
        base.Equals((IPasswordPolicySettings)other) &&
        this.SystemIntegrityAccessLevel == other.SystemIntegrityAccessLevel &&
        CollectionHelper.CollectionEquals(this.IpFilters, other.IpFilters) && 
        this.PrivacySettings.Equals(other.PrivacySettings) &&
        this.ActiveWatermarkPresetId == other.ActiveWatermarkPresetId;
    }

    public ISecurityPolicySettings Clone()
    {
      return new SecurityPolicySettings(this);
    }
  }
}
