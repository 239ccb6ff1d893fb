/*
 * Models an embedded storage on a device and turns it into offers: one video StorageSource per
 * video channel, an audio StorageSource for each channel that has a matching microphone when audio
 * is supported, and a final MultimediaStorage offer. Every offer carries the storage access point
 * "<application uid>/MultimediaStorage.<index>", where the index is the unit type's index. GetUid
 * and ServiceAccessPoint are derived from these same offers, so they change with the owner's uid
 * and the index. Changing either cache setting marks the unit dirty and asks the owning
 * application to restart.
 */
using System.ComponentModel;
using System.Linq;
using ConfiguratorInterface;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using garvito.ngp.Common;
using System.Collections.Generic;

using garvito.ngp.Common.Logging;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    public class EmbeddedStorageUnit : BaseUnit
    {
        private const string SUPPORTS_AUDIO = "supportsAudio";
        /// <summary>
        /// Set from unitType.Index. It is the storage number in the access point, the multimedia
        /// offer id, and the multiplier that separates channel ids between storages.
        /// </summary>
        private readonly int _id;
        private int _cacheDepthDays;
        private int _cacheUpdatePeriodSeconds;

        [Browsable(false)]
        public int Id { get { return _id; } }

        internal EmbeddedStorageUnit(NgpApplicationUnit ngpApplication,
            UnitType unitType, bool enabled)
            : base(GuardBl.ArgumentNotNull(ngpApplication, "ngpApplication"), unitType)
        {
            // Writes the base flag directly, so the construction-time value skips the licence
            // check in the Enabled override.
            base.Enabled = enabled;
            _id = unitType.Index;
        }

        public override OfferBase[] GetOffers()
        {
            // Owners that are not a DeviceUnit produce no offers at all.
            var device = NgpApplication as DeviceUnit;

            if (device == null)
            {
                return new OfferBase[0];
            }

            List<OfferBase> offers = new List<OfferBase>();

            string storageAccessPoint = EmbeddedStorageAccesPoint();
           
            var settings = new Settings(this);
            ISettingsPropertyValueCollection valuesCollection = settings.PropertiesValue;
            // Stays false when the supportsAudio property is absent or its value cannot be cast.
            var supportsAudio = false;
            try
            {
                foreach (var item in valuesCollection)
                {
                    var propName = item.Key.Name;
                    // The loop stops at the first property whose name UnitProperty.IsEqualsName
                    // matches.
                    if (UnitProperty.IsEqualsName(propName, SUPPORTS_AUDIO))
                    {
                        // Unboxes the value as int, so a value of another type throws
                        // InvalidCastException. The catch below logs it and leaves audio off.
                        supportsAudio = (int)item.Value.Value > 0;
                        break;
                    }
                }
            }
            catch (System.InvalidCastException exception)
            {
                Log.Error(exception, "Error while parsing embedded storage unit property");
            }

            // Materialised once so microphones can be picked by channel index inside the loop.
            var microphones = device.Microphones.ToList();
            foreach (var videoChannel in device.VideoChannels)
            {
                // Example: storage index 1 on a device with 4 video channels gives channel 2 the
                // id 1*4+2 = 6, so storages get separate id blocks as long as channel ids stay
                // below the channel count.
                var id = _id * device.VideoChannels.Count + videoChannel.ChannelId;
                //video
                var videoOffer = new Offers.StorageSource(
                    false,
                    videoChannel.GetUid(),
                    id.ToString(),
                    videoChannel.GetUid(),
                    "video/h264",
                    videoChannel.GetUid(), storageAccessPoint, string.Empty, string.Empty);
                // Replaces the access point passed to the constructor with one built from the
                // offer and the application uid.
                videoOffer.access_point = OfferBase.ConstructAccessPoint(videoOffer, NgpApplication.GetUid());
                offers.Add(videoOffer);

                //audio
                if (microphones.Count > videoChannel.ChannelId && supportsAudio)
                {
                    // Reached only when supportsAudio is set and a microphone exists at the same
                    // index as the channel id. The audio offer reuses the video id with an
                    // "audio:" prefix, e.g. "audio:6".
                    var microphone = microphones[videoChannel.ChannelId];
                    var audioOffer = new Offers.StorageSource(
                        false,
                        microphone.GetUid(),
                        "audio:" + id,
                        microphone.GetUid(),
                        "application/audio",
                        microphone.GetUid(), storageAccessPoint, string.Empty, string.Empty);
                    audioOffer.access_point = OfferBase.ConstructAccessPoint(audioOffer, NgpApplication.GetUid());
                    offers.Add(audioOffer);
                }
            }

            //multimedia storage
            offers.Add(createMultimediaOffer());

            // The multimedia offer is always the last element.
            return offers.ToArray();
        }

        public override string GetUid()
        {
            // Builds a throwaway multimedia offer only to derive its access point from it and the
            // application uid.
            return OfferBase.ConstructAccessPoint(createMultimediaOffer(), NgpApplication.GetUid());
        }

        /// <summary>
        /// Формирует access point для сервиса "встроенного хранилища"
        /// </summary>
        public string EmbeddedStorageAccesPoint()
        {
            return string.Format("{0}/MultimediaStorage.{1}", NgpApplication.GetUid(), this._id);
        }

        /// <summary>
        /// Формирует access point для сервиса компонента "Multimedia export/import over functional interface"
        /// Не самый лучший вариант, но логичный
        /// </summary>
        public string ServiceAccessPoint()
        {
            // Runs the whole of GetOffers. The result is the first video source's access point, or
            // the multimedia offer's access point when the device has no video channels.
            return GetOffers().First().access_point;
        }

        #region IHasDisplayName members

        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("EmbeddedStorageUnit_DisplayName")]
        [LocalizedDescription("EmbeddedStorageUnit_DisplayNameDescription")]
        public override string DisplayName { get { return base.DisplayName; } set { base.DisplayName = value; } }

        [Browsable(false)]
        public override string DisplayNameShort { get { return base.DisplayNameShort; } set { base.DisplayNameShort = value; } }


        #endregion

        #region IHasEnabled members

        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("EmbeddedStorageUnit_Enabled")]
        [LocalizedDescription("EmbeddedStorageUnit_EnabledDescription")]
        public override bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                // For an offline-analytics device, reports the feature change to the licence
                // checker under this unit's uid before storing the flag: +1 on enable, -1 on
                // disable.
                if (DeviceUnit.IsOfflineAnalytics((DeviceUnit) NgpApplication))
                {
                    ((DeviceUnit) NgpApplication).LicenseRestrictionChecker.CheckFeatureRestriction(GetUid(), "OfflineAnalytics", value ? 1 : -1);
                }

                base.Enabled = value;
            }
        }

        #endregion

        #region Специфическое свойство хранилища

        /// <summary>
        /// The 0–365 range is declared by an attribute. The setter itself stores any value.
        /// </summary>
        [Browsable(true)]
        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("EmbeddedStorageUnit_CacheDepth")]
        [LocalizedDescription("EmbeddedStorageUnit_CacheDepthDescription")]
        [DefaultValue(0)]
        [ValueRange(0, 365)]
        public int CacheDepthDays
        {
            get { return _cacheDepthDays; }
            set
            {
                _cacheDepthDays = value;
                // The change is raised under the name "cacheDepth", not the C# property name.
                // Restart is requested only when an owning application is present.
                OnPropertyChanged("cacheDepth");
                SetDirty();
                if (NgpApplication != null)
                {
                    NgpApplication.IsRestartRequired = true;
                }
            }
        }

        /// <summary>
        /// The 0–86400 range comes from the attribute. The setter does not check it.
        /// </summary>
        [Browsable(true)]
        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("EmbeddedStorageUnit_CacheUpdatePeriod")]
        [LocalizedDescription("EmbeddedStorageUnit_CacheUpdatePeriodDescription")]
        [DefaultValue(0)]
        [ValueRange(0, 86400)]
        public int CacheUpdatePeriodSeconds
        {
            get { return _cacheUpdatePeriodSeconds; }
            set
            {
                _cacheUpdatePeriodSeconds = value;
                // Raised as "cacheUpdatePeriod". Like CacheDepthDays, the setter marks the unit
                // dirty and flags the owner for restart.
                OnPropertyChanged("cacheUpdatePeriod");
                SetDirty();
                if (NgpApplication != null)
                {
                    NgpApplication.IsRestartRequired = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// Создает оффер для Mmss.MultimediaStorage
        /// </summary>
        private Offers.MultimediaStorage createMultimediaOffer()
        {
            var offer = new Offers.MultimediaStorage();
            offer.access_point = EmbeddedStorageAccesPoint();
            // The id is the storage index as text, and the friendly name is the long display name.
            offer.id = this._id.ToString();
            offer.friendly_name = DisplayNameLong;
            return offer;
        }
    }
}
