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

        /// <inheritdoc />
        public SearchFragmentSwitcherType FragmentSwitcherType { get; set; }

        /// <inheritdoc />
        public EventFilter EventFilter { get; set; }

        /// <inheritdoc />
        public string InitiatorName { get; set; }

        /// <inheritdoc />
        public bool StartRecord { get; set; }

        /// <inheritdoc />
        public bool DetectorEvents { get; set; }

        /// <summary>
        /// Settings of an alert search with the given filter (the older alert switcher's history step).
        /// </summary>
        public static IFragmentsSearchSettings CreateAlertConfiguration(EventFilter eventFilter)
        {
            return new FragmentsSearchSettings { FragmentSwitcherType = SearchFragmentSwitcherType.Alerts, EventFilter = eventFilter };
        }
    }
}
