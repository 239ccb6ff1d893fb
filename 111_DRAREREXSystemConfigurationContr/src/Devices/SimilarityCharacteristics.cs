namespace DRAREREX.System.Configuration.Controllers.Devices
{
    /// <summary>
    /// Contains characteristics to define equality of different instances.
    /// </summary>
    class SimilarityCharacteristics
    {
        /// <summary>
        /// Specifies name of IP device vendor.
        /// </summary>
        public string Vendor { get; set; }

        /// <summary>
        /// Specifies name of IP device model.
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// Specifies name of IP device firmware.
        /// </summary>
        public string Firmware { get; set; }

        /// <summary>
        /// True only when all three fields are null. Empty strings count as set.
        /// </summary>
        public bool IsEmpty()
        {
            return Vendor == null &&
                    Model == null &&
                    Firmware == null;
        }

        /// <summary>
        /// Goes through object.Equals, so two nulls compare equal and a single null compares
        /// unequal without calling the instance Equals.
        /// </summary>
        public static bool operator !=(SimilarityCharacteristics first, SimilarityCharacteristics second)
        {
            return !(object.Equals(first, second));
        }

        public static bool operator ==(SimilarityCharacteristics first, SimilarityCharacteristics second)
        {
            return (object.Equals(first, second));
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            SimilarityCharacteristics target = obj as SimilarityCharacteristics;
            // The cast to the class type makes this use the overloaded operator, which returns
            // false for null via object.Equals.
            if (target == null)
                return false;

            return this.Equals(target);
        }

        /// <summary>
        /// Ordinal string comparison of all three fields. A null argument throws here.
        /// </summary>
        public bool Equals(SimilarityCharacteristics characteristics)
        {
            return characteristics.Model == this.Model && characteristics.Vendor == this.Vendor && characteristics.Firmware == this.Firmware;
        }
    }
}
