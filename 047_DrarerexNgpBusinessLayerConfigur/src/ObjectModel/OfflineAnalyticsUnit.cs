/*
 * Models an offline analytics application whose video source and detector list are stored in an
 * OfflineAnalyticsConfig held in _data. Getters turn that config into editor-friendly values, such
 * as qualified names and LiveDetector lists. Setters convert those values back, raise change
 * notifications and mark the unit dirty. Offers derives one event-supplier offer per detector and
 * one data-source offer per detector data type; getOffers converts them to SOffer, and
 * GetVmdaEndpoints reads the access point, origin and MIME type back out of the converted offers.
 * LoadFinished swaps in the loaded config and SavingStarted returns that same instance.
 */
using garvito.ngp.Common;
using Offers;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
using ConfiguratorInterface;
using garvito.ngp.Common.Config;
using omg.org.CosNaming;
using omg.org.CosTrading;
using garvito.ru.InfraServer._New;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    [NgpApplicationAttribute("OfflineAnalytics", "APP_HOST.OfflineAnalytics", typeof(OfflineAnalyticsConfig))]
    public class OfflineAnalyticsUnit : NgpApplicationUnit
    {
        /// <summary>
        /// Starts as an empty config so the getters work before LoadFinished runs. LoadFinished
        /// replaces the whole instance rather than copying its fields.
        /// </summary>
        protected OfflineAnalyticsConfig _data = new OfflineAnalyticsConfig();

        public OfflineAnalyticsUnit(GuiClient.AdminClientHelper adminHelper, string accessPoint, bool isCreation = false)
            : base(isCreation, accessPoint, adminHelper)
        { }


        /// <summary>
        /// This override only attaches localized editor attributes; the value lives in the base
        /// class.
        /// </summary>
        [Browsable(true), LocalizedCategory(@"Category_BasicSettings"), LocalizedDisplayName("OfflineAnalyticsUnit_DisplayName"), LocalizedDescription("OfflineAnalyticsUnit_DisplayNameDescription")]
        public override string DisplayName
        {
            get { return base.DisplayName; }
            set { base.DisplayName = value; }
        }

        /// <summary>
        /// Hidden from the property grid, but still stored and forwarded to the base class.
        /// </summary>
        [Browsable(false)]
        public override string DisplayNameShort
        {
            get { return base.DisplayNameShort; }
            set { base.DisplayNameShort = value; }
        }

        [ReadOnly(true), LocalizedCategory(@"Category_Misc"), LocalizedDisplayName("OfflineAnalyticsUnit_Source"), LocalizedDescription("OfflineAnalyticsUnit_SourceDescription")]
        public string Source
        {
            get
            {
                GuardBl.Verify(_data != null, @"_data != null");
                return NamesConverter.Qualify(_data.Source);
            }
            set
            {
                // The stored form is unqualified and the getter qualifies it. Assigning back the
                // value just read therefore compares equal and triggers no change or dirty mark.
                value = NamesConverter.Unqualify(value);
                GuardBl.Verify(_data != null, @"_data != null");
                if (_data.Source != value)
                {
                    _data.Source = value;
                    this.OnPropertyChanged("Source");
                    this.SetDirty();
                }
            }
        }

        [ReadOnly(true), LocalizedCategory(@"Category_Misc"), LocalizedDisplayName("OfflineAnalyticsUnit_SettingsProviders"), LocalizedDescription("OfflineAnalyticsUnit_SettingsProvidersDescription")]
        public List<LiveDetector> SettingsProviders
        {
            get
            {
                GuardBl.Verify(_data != null, @"_data != null");

                // A new LiveDetector list is built on every read, with type strings parsed into
                // AppDataType values. Editing the returned list or its items does not touch _data;
                // assign the property to store changes.
                var res = _data.SettingsProviders.Data.Select(v => new LiveDetector()
                {
                    AppDataSourceTypes = v.AppDataSourceTypes.Data.Select(s => AppDataUtils.AppDataTypeFromString(s)).ToList(),
                    ShortAppName = v.Detector,
                    AppDataDetectors = v.AppDataDetectors.Data.Select(a => new AppDataDetector()
                    {
                        ShortAppName = a.Detector,
                        Type = AppDataUtils.AppDataTypeFromString(a.AppDataType)
                    }).ToList()
                }).ToList();
                return res;
            }
            set
            {
                GuardBl.Verify(_data != null, @"_data != null");
                // Replaces the whole stored array and converts each AppDataType back to its string
                // form. Unlike Source, this setter raises the change notification and marks the
                // unit dirty even when the content is identical.
                var an = value.Select(d => new Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration.SettingsProvider
                {
                    Detector = d.ShortAppName,
                    AppDataSourceTypes = new BoostVector<string>(d.AppDataSourceTypes.Select(m => AppDataUtils.AppDataTypeToString(m)).ToArray()),
                    AppDataDetectors = new BoostVector<Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration.AppDataDetectorSettingsProvider>(d.AppDataDetectors.Select(a => new Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration.AppDataDetectorSettingsProvider()
                        {
                            Detector = a.ShortAppName,
                            AppDataType = AppDataUtils.AppDataTypeToString(a.Type)
                        }).ToArray())
                }).ToArray();
                _data.SettingsProviders.Data = an;
                OnPropertyChanged("SettingsProviders");
                SetDirty();
            }
        }

        protected override IEnumerable<SOffer> getOffers()
        {
            return OfferBase.ConvertToOffers(this.Offers, _objectName);
        }


        public List<OfferBase> Offers
        {
            get
            {
                // Source returns the qualified name, so unqualifying it recovers the stored name
                // used in every offer.
                var video_source = NamesConverter.Unqualify(Source);
                List<OfferBase> offers = new List<OfferBase>();
                foreach (LiveDetector detector in SettingsProviders)
                {
                    // Dots become colons in offer ids; for example, a detector named a.b yields
                    // a:b.
                    string short_app_name = detector.ShortAppName.Replace(@".", @":");
                    var event_supplier = new DetectorEventSupplier(short_app_name, video_source);
                    offers.Add(event_supplier);

                    // A detector with two source types contributes three offers: its event
                    // supplier plus two data sources.
                    foreach (var apptype in detector.AppDataSourceTypes)
                    {
                        string differencer = AppDataUtils.AppDataTypeToString(apptype);
                        // The id is "type:name", the MIME type is "application/type", and the last
                        // argument points at this unit's EventSupplier entry for the detector.
                        var data_source = new ApplicationDataSource(string.Format("{0}:{1}", differencer, short_app_name), video_source, string.Format("application/{0}", differencer), string.Format("{0}/EventSupplier.{1}", GetUid(), short_app_name));
                        // The origin is built from the original dotted detector name, qualified,
                        // not from the colon form.
                        data_source.origin = NamesConverter.Qualify(detector.ShortAppName) + string.Format("/SourceEndpoint.{0}", differencer);
                        data_source.access_point = OfferBase.ConstructAccessPoint(data_source, _objectName.ToString());
                        data_source.magic = Utils.MakeFourcc('F', 'R', 'E', 'E');
                        offers.Add(data_source);
                    }
                }
                return offers;
            }
        }

        /// <summary>
        /// A plain value record for one data-source endpoint, filled by GetVmdaEndpoints.
        /// </summary>
        public struct VmdaEndpointInfo
        {
            public string AccessPoint;
            public string Origin;
            public AppDataType Type;
            public VmdaEndpointInfo(string a, string o, AppDataType t)
            {
                AccessPoint = a;
                Origin = o;
                Type = t;
            }
        }

        /// <summary>
        /// Returns the qualified value of the first property with the given name, or null when no
        /// property has that name.
        /// </summary>
        private string getProperty(SOffer offerInfo, String property)
        {
            var res =
                from prop in offerInfo.Properties
                where prop.name == property
                select NamesConverter.Qualify(prop.value.Value as String);
            return res.FirstOrDefault();
        }

        /// <summary>
        /// Rebuilds the offers through getOffers on every call and keeps only those named
        /// ApplicationDataSource. The MIME lookup uses First, so a matching offer without that
        /// property throws InvalidOperationException.
        /// </summary>
        public List<VmdaEndpointInfo> GetVmdaEndpoints()
        {
            var res = new List<VmdaEndpointInfo>();
            foreach (var offer in getOffers())
            {
                if (offer.Name == "ApplicationDataSource")
                {
                    res.Add(new VmdaEndpointInfo(
                        getProperty(offer, OffersPropertyNames.PropertyName.ACCESS_POINT),
                        getProperty(offer, OffersPropertyNames.PropertyName.ORIGIN),
                        AppDataUtils.ConvertMimeType(offer.Properties.First(p => p.name == OffersPropertyNames.PropertyName.MIME_TYPE).value.Value.ToString())));
                }
            }
            return res;
        }

        protected override string GetEventChannel()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        protected override void getApplicationWeightPerLauncher(out int num, out int den)
        {
            num = 1;
            // A weight of 1/32, far lighter than the 1/1 used by the other units here.
            den = 32;
        }

        /// <summary>
        /// Overridden only to attach localized editor attributes.
        /// </summary>
        [LocalizedCategory(@"Category_BasicSettings"), LocalizedDisplayName(@"OfflineAnalyticsUnit_Activated"), LocalizedDescription("OfflineAnalyticsUnit_ActivatedDescription")]
        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }

        internal override void LoadFinished(BoostConfig data, SMetaConfig metaConfig, IEnumerable<SOffer> metaOffers)
        {
            // A null config falls back to a fresh default, so _data is never left null by loading.
            _data = data != null ? (OfflineAnalyticsConfig)data : new OfflineAnalyticsConfig();
        }

        protected override omg.org.CosNaming.NameComponent[][] getDependencies()
        {
            // The single dependency is the object named by Source, with its access point replaced
            // by an empty string.
            return new[] { ObjectName.Parse(this.Source).ReplaceAccessPoint(string.Empty).ToCosName() };
        }

        internal override void SavingStarted(ref BoostConfig data)
        {
            // The same instance the setters modified is handed over, so all edits since loading
            // are saved.
            data = _data;
        }
    }
}
