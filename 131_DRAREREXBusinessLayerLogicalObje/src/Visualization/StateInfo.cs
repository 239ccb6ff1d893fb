namespace DRAREREX.BusinessLayer.LogicalObjects.Visualization
{
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.Visualization;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.CustomUIA;

    /// <summary>
    ///     Represent information about object display state
    /// </summary>
    public class StateInfo : FriendlyNamedObject, IStateInfo
    {
        /// <summary>
        ///     Initializes instance of <see cref="StateInfo" />.
        /// </summary>
        /// <param name="name">State name</param>
        /// <param name="displayName">State displayed name</param>
        /// <param name="type">Type of processing</param>
        public StateInfo(string name, string displayName, ProcessingTypes type)
            : base(name, displayName)
        {
            // The processing type takes part in equality and hashing, so two states with the same
            // name but different types are distinct.
            ProcessingType = type;
        }

        /// <summary>
        ///     Gets state type.
        /// </summary>
        public ProcessingTypes ProcessingType { get; private set; }

        /// <summary>
        ///     Gets state name.
        /// </summary>
        public string Name { get { return DisplayId.Value; } }

        /// <summary>
        /// Builds a fresh snapshot on every read; changes to the returned object do not affect this
        /// state.
        /// </summary>
        public HelpText HelpText
        {
            get
            {
                HelpText info = new HelpText();

                info.AddValue("Name", this.Name);
                info.AddValue("DisplayName", this.DisplayIdWithName);
                info.AddValue("ProcessingType", this.ProcessingType.ToString());

                return info;
            }
        }

        /// <summary>
        ///     Determines whether this StateInfo is equal to the other object.
        /// </summary>
        /// <param name="obj">Object to compare with</param>
        /// <returns>Result of comparison</returns>
        public override bool Equals(object obj)
        {
            var other = obj as StateInfo;
            // Any non-StateInfo argument, including null, compares unequal.
            if (ReferenceEquals(other, null)) return false;
            // Keep these three fields in step with GetHashCode, or equal states could land in
            // different hash buckets.
            return this.Name == other.Name && this.DisplayName == other.DisplayName && this.ProcessingType == other.ProcessingType;
        }

        /// <summary>
        /// Returns the hash code for this StateInfo.
        /// </summary>
        /// <returns>The hash code for this StateInfo.</returns>
        public override int GetHashCode()
        {
            // Hashes exactly the fields compared in Equals.
            return HashCodeUtility.GetHashForObjects(this.Name, this.DisplayName, this.ProcessingType);
        }
    }
}
