/*
 * Value object for a privacy mask type, which defaults to Blur and never holds Unknown. Equality,
 * hashing and cloning all depend on that one value.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using EPrivacyMaskType = Norvivio.Bl.Settings.GDPRSettings.Types.EPrivacyMaskType;

namespace DRAREREX.BusinessLayer.Configuration
{
    public class PrivacySettings : IPrivacySettings
    {
        private EPrivacyMaskType _privacyMaskType = EPrivacyMaskType.Blur;

        public EPrivacyMaskType PrivacyMaskType
        {
            get => _privacyMaskType;
            // Unknown is stored as Blur, so the property never reads Unknown. Assigning
            // Unknown and then reading it gives Blur.
            set => _privacyMaskType = value == EPrivacyMaskType.Unknown ? EPrivacyMaskType.Blur : value;
        }

        public bool Equals(IPrivacySettings other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return PrivacyMaskType == other.PrivacyMaskType;
        }

        public IPrivacySettings Clone()
        {
            // Copying goes through the setter, but the value being copied is already normalized,
            // so the clone always has the same type.
            return new PrivacySettings { PrivacyMaskType = PrivacyMaskType };
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Requires an exact runtime type match, whereas Equals(IPrivacySettings) accepts any
            // implementation that has the same mask type. The two overloads can therefore give
            // different answers.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((IPrivacySettings)obj);
        }

        public override int GetHashCode()
        {
            // The enum's integer value is used as the hash, which is consistent with equality
            // because the mask type is the only value compared.
            return (int)PrivacyMaskType;
        }
    }
}
