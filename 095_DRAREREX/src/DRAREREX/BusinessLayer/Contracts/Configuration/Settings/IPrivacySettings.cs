using System;
using EPrivacyMaskType = Norvivio.Bl.Settings.GDPRSettings.Types.EPrivacyMaskType;

namespace DRAREREX.BusinessLayer.Contracts.Configuration.Settings
{
    /// <summary>
    /// The domain's privacy (GDPR) settings: how privacy masks are drawn. Clone gives a copy to
    /// edit without touching the original.
    /// </summary>
    public interface IPrivacySettings : IEquatable<IPrivacySettings>
    {
        EPrivacyMaskType PrivacyMaskType { get; set; }

        IPrivacySettings Clone();
    }
}
