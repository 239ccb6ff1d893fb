namespace DRAREREX.BusinessLayer.Contracts.Configuration.Camera
{
    using static Norvivio.Bl.Settings.GDPRSettings.Types;

    /// <summary>
    /// Defines settings contract for new privacy mask applying feature.
    /// </summary>
    public interface INblPrivacyMaskSettings : IPrivacyMaskSettings
    {
        /// <summary>
        /// Gets or sets privacy mask type.
        /// </summary>
        EPrivacyMaskType PrivacyMaskType { get; set; }
    }
}
