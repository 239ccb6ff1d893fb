/*
 * Presents one property of a PersonalDataRestrictions object in a property grid as a boolean that
 * is the inverse of the stored prohibit flag. The property is found by name through reflection.
 * Its display name and description are localized strings chosen by that name, and only four
 * prohibit properties are accepted. Reads and writes always target the Restrictions instance given
 * at construction and ignore the component the grid passes in, so each descriptor is tied to one
 * object.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Norvivio.Bl.Security;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.BusinessLayer.Security
{
    public sealed class PersonalDataRestrictionsPropertyDescriptor : PropertyDescriptor
    {
        private readonly PropertyInfo _propertyInfo;

        public PersonalDataRestrictionsPropertyDescriptor(PersonalDataRestrictions restrictions, string propertyName, bool isReadOnly)
            : base(propertyName, null)
        {
            Restrictions = restrictions;
            // GetProperty gives null for an unknown name, but construction still fails right
            // after, because getDisplayName throws ArgumentException for that name.
            _propertyInfo = typeof(PersonalDataRestrictions).GetProperty(propertyName);
            IsReadOnly = isReadOnly;

            // Every instance gets the same localized category, so all the flags appear under one
            // heading.
            AttributeArray = new Attribute[] { getCategoryAttribute(),  new TypeConverterAttribute(typeof(Converters.PersonalDataRestrictionsConverter)) };

            DisplayName = getDisplayName();
            Description = getDescription();
        }

        public PersonalDataRestrictions Restrictions { get; }

        public override string DisplayName { get; }

        public override string Description { get; }

        public override Type PropertyType => typeof(bool);

        public override Type ComponentType => typeof(PersonalDataRestrictions);

        public override bool IsReadOnly { get; }

        /// <summary>
        /// The grid offers no reset, and with ShouldSerializeValue returning false these values are
        /// never treated as changed from a default.
        /// </summary>
        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override object GetValue(object component)
        {
            // The grid shows the inverse of the flag, and a missing flag counts as not prohibited:
            // null gives true, true gives false, false gives true.
            var value = (bool?)_propertyInfo.GetValue(Restrictions);
            return !value.HasValue || !value.Value;
        }

        public override void SetValue(object component, object value)
        {
            // On a read-only descriptor, writes throw InvalidOperationException instead of being
            // ignored.
            if (IsReadOnly)
            {
                throw new InvalidOperationException("Set value when property is read only.");
            }

            // Values that are not bool are ignored. A bool is inverted before it is stored, so
            // ticking true in the grid sets the prohibit flag to false.
            if (value is bool val)
            {
                _propertyInfo.SetValue(Restrictions, !val);
            }
        }

        private string getDescription()
        {
            // These cases must match those in getDisplayName; any newly supported property needs
            // an entry in both switches.
            switch (Name)
            {
                case nameof(PersonalDataRestrictions.ProhibitFaceRecognition):
                    return StringResources.PersonalDataRestrictionsPropertyDescriptor_FaceRecognitionDescription;
                case nameof(PersonalDataRestrictions.ProhibitLicensePlateRecognition):
                    return StringResources.PersonalDataRestrictionsPropertyDescriptor_LicensePlateRecognitionDescription;
                case nameof(PersonalDataRestrictions.ProhibitSimilaritySearch):
                    return StringResources.PersonalDataRestrictionsPropertyDescriptor_SimilaritySearchDescription;
                case nameof(PersonalDataRestrictions.ProhibitVehicleRecognition):
                    return StringResources.PersonalDataRestrictionsPropertyDescriptor_VehicleRecognitionDescription;
                default:
                    throw new ArgumentException($"Property {Name} of type PersonalDataRestrictions is not supported");
            }
        }

        private string getDisplayName()
        {
            switch (Name)
            {
                case nameof(PersonalDataRestrictions.ProhibitFaceRecognition):
                    return StringResources.PersonalDataRestrictionsPropertyDescriptor_FaceRecognitionDisplayName;
                case nameof(PersonalDataRestrictions.ProhibitLicensePlateRecognition):
                    return StringResources.PersonalDataRestrictionsPropertyDescriptor_LicensePlateRecognitionDisplayName;
                case nameof(PersonalDataRestrictions.ProhibitSimilaritySearch):
                    return StringResources.PersonalDataRestrictionsPropertyDescriptor_SimilaritySearchDisplayName;
                case nameof(PersonalDataRestrictions.ProhibitVehicleRecognition):
                    return StringResources.PersonalDataRestrictionsPropertyDescriptor_VehicleRecognitionDisplayName;
                default:
                    throw new ArgumentException($"Property {Name} of type PersonalDataRestrictions is not supported");
            }
        }

        private Attribute getCategoryAttribute()
        {
            return new CategoryAttribute(StringResources.PersonalDataRestrictionsPropertyDescriptor_Category);
        }
    }
}
