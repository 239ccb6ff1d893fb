/*
 * Identifies a lens model by its RPLName string. Either of the two fisheye names marks a fisheye
 * lens, and every other name, including a null one, counts as panomorph. Only the double-sphere
 * name reports two spheres. The derived flags carry JsonIgnore, so only the name goes to JSON.
 * Ordering, equality and hashing all use the name alone.
 */
using System;
using DRAREREX.Framework.Utility;
using Newtonsoft.Json;

namespace DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph
{
    [Serializable]
    public struct PanomorphLensDescription : IComparable
    {
        public const string FISH_EYE_PANOMORPH_LENS = "FISH_EYE_LENS";
        public const string FISH_EYE_DOUBLE_SPHERE = "DoubleSphere";
        public string RPLName;

        [JsonIgnore]
        public bool IsFishEye => RPLName == FISH_EYE_PANOMORPH_LENS || RPLName == FISH_EYE_DOUBLE_SPHERE;
        [JsonIgnore]
        public bool IsPanomorph => !IsFishEye;
        [JsonIgnore]
        public int SphereCount => (RPLName == FISH_EYE_DOUBLE_SPHERE) ?
                2 :
                1;

        #region IComparable

        public int CompareTo(object other)
        {
            PanomorphLensDescription rhs;
            // Null or a non-description argument returns 1, so such values sort before any
            // description.
            if (other != null && other is PanomorphLensDescription)
            {
                rhs = (PanomorphLensDescription)other;
            }
            else
            {
                return 1;
            }

            return CompareTo(rhs);
        }

        public int CompareTo(PanomorphLensDescription other)
        {
            // The ordinal comparison is case-sensitive, and a null name sorts before any non-null
            // name.
            return String.Compare(RPLName, other.RPLName, StringComparison.Ordinal);
        }

        #endregion

        #region object

        public override bool Equals(object obj)
        {
            if (obj is PanomorphLensDescription)
            {
                // String == is ordinal and case-sensitive, which matches CompareTo returning 0.
                return ((PanomorphLensDescription)obj).RPLName == RPLName;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(RPLName);
        }

        #endregion

        /// <summary>
        /// No lens: a description without a name (028 ImmervisionPanomorphSettings, 111 PanomorphDescriptors).
        /// </summary>
        public static PanomorphLensDescription Empty => new PanomorphLensDescription();
    }
}
