namespace DRAREREX.BusinessLayer.Configuration.SerializableObjects
{
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
    using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;

    /// <summary>
    /// Fragments search settings.
    /// </summary>
    public class FragmentsSearchSettings : IFragmentsSearchSettings
    {
        /// <inheritdoc />
        public bool UseZoomOnAlertObject { get; set; }

        /// <inheritdoc />
        public ModifierType ModifierType { get; set; }
    }
}
