/*
 * Describes one microphone-type unit of a parent application, exposing the unit index as a
 * read-only Id. GetOffers turns it into a single AudioSource offer, and one of that offer's flags
 * depends on an audioCodec property looked up by name at run time.
 */
using System.ComponentModel;
using ConfiguratorInterface;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using Offers;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    /// <summary>
    ///     Конфигурация ГДЗ.
    /// </summary>
    public class MicrophoneUnit : RelatedBaseUnit
    {
        public MicrophoneUnit(NgpApplicationUnit ngpApplication, Parser.DeviceInfo.UnitType unitType) 
            : base(ngpApplication.ArgumentNotNull("ngpApplication"), unitType)
        {
            // The unit index becomes Id and, through it, the offer address.
            _id = unitType.Index;
        }

        public override OfferBase[] GetOffers()
        {
            // Example: Id 2 gives "audio:2". The third argument is true for any codec other than
            // "PCM", including the empty string returned when no audioCodec property exists.
            AudioSource offer = new AudioSource(
                string.Format("audio:{0}", Id), "application/audio", Codec != "PCM", string.Empty);
            offer.friendly_name = DisplayNameLong;
            return new OfferBase[]{offer};
        }

        #region Закрытые методы

        private string Codec
        {
            get
            {
                // Looks the property up by name, so it is found only where such a property is
                // attached to this object. A missing property yields an empty string, and a
                // non-string value makes the cast throw.
                var propertyDescriptor = SafeTypeDescriptor.Find(this, "audioCodec");
                if (propertyDescriptor == null)
                    return string.Empty;
                return (string)propertyDescriptor.GetValue(this);
            }
        }

        #endregion

        #region Свойства

        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("MicrophoneUnit_Id")]
        [LocalizedDescription("MicrophoneUnit_IdDescription")]
        public int Id { get { return _id; } }

        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("MicrophoneUnit_DisplayName")]
        [LocalizedDescription("MicrophoneUnit_DisplayNameDescription")]
        public override string DisplayName
        {
            get { return base.DisplayName; }
            set { base.DisplayName = value; }
        }

        [Browsable(false)]
        public override string DisplayNameShort
        {
            get { return base.DisplayNameShort; }
            set { base.DisplayNameShort = value; }
        }

        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("MicrophoneUnit_Enabled")]
        [LocalizedDescription("MicrophoneUnit_EnabledDescription")]
        public override bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        #endregion

        private int _id;
    }
}
