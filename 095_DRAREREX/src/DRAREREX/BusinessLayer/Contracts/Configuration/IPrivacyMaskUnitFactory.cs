namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    using Norvivio.Bl.Config;
    using static Norvivio.Bl.Settings.GDPRSettings.Types;

    /// <summary>
    /// Unit factory for privacy mask.
    /// </summary>
    public interface IPrivacyMaskUnitFactory : IUnitFactory
    {
        /// <summary>
        /// Creates privacy mask unit of the given mask type.
        /// </summary>
        Unit Create(EPrivacyMaskType maskType = EPrivacyMaskType.Rectangle);
    }
}
