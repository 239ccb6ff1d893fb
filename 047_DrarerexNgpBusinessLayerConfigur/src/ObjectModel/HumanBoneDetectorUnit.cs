/*
 * Defines the human bone detector unit. It is registered for three config versions, and versions 5
 * and 14 map to the same configuration type. Customize adds a DecoderMode property whose only
 * value is CPU. parentDetector searches trading offers of type HumanBoneDataSource for one whose
 * access_point equals this unit's Source, then reads that offer's parent detector property.
 */
using ConfiguratorInterface;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using omg.org.CosTrading;
using garvito.ngp.Component;
using garvito.ngp.Common;
using System;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    [NgpApplication("HumanBoneDetector", "APP_HOST.HumanBoneDetector"
#region Supported Configs
        , "5", typeof(NGPConfiguration.DetectorServiceConfiguration_v14)
        , "14", typeof(NGPConfiguration.DetectorServiceConfiguration_v14)
        , "15", typeof(NGPConfiguration.DetectorServiceConfigurationLatest)
#endregion
    )]
    public sealed class HumanBoneDetectorUnit : Detector2BaseUnit
    {
        /// <summary>
        /// Creates a unit for an existing detector; both boolean flags of the base constructor are
        /// passed as false.
        /// </summary>
        public HumanBoneDetectorUnit(GuiClient.AdminClientHelper adminHelper, string accessPoint, TradingHelper tradingHelper, ILicenseRestrictionCheckerInternal licenseRetrictionChecker)
            : base(adminHelper, accessPoint, licenseRetrictionChecker, tradingHelper, false, false) { }

        public HumanBoneDetectorUnit
        (
            string mediaOrigin,
            string mediaSource,
            string accessPoint,
            string driverName,
            Version driverVersion,
            string typeName,
            string eventChannel,
            GuiClient.AdminClientHelper      adminHelper,
            TradingHelper     tradingHelper,
            ILicenseRestrictionCheckerInternal licenseRestrictionChecker,
            string parentsSource
        ) : base(mediaOrigin, mediaSource, accessPoint, driverName, driverVersion,
            typeName, eventChannel, adminHelper, licenseRestrictionChecker, tradingHelper, parentsSource)
        { }

        protected override void Customize(DetectorType unitType)
        {
            base.Customize(unitType);
            // The only allowed value is CPU, and Commite is called on the property before it is
            // added to the unit type.
            EnumeratedUnitProperty decoderMode = new EnumeratedUnitProperty("DecoderMode", typeof(String));
            decoderMode.AddPropertyValue(new PropertyValue("CPU", null, true));
            decoderMode.Commite();
            unitType.AddProperty(decoderMode);
        }

        protected override string parentDetector()
        {
            Offer[] candidates = TradingHelper.GetApplicationOffersByPredicate(ThOfferType.Make("HumanBoneDataSource"),
                (of) => Trading.GetPropertyValueAs<string>(of, "access_point", false) == this.Source);

            // Finding no match or several matches both throw, so the parent is read only when
            // exactly one data source offer matches.
            if (candidates.Length != 1)
            {
                throw new Exception(String.Format("Could not find 'HumanBoneDataSource' offer with access_point=='{0}'", Source));
            }

            // If the matched offer has no PARENT_DETECTOR property, the method returns null to
            // report that there is no parent.
            if (Trading.ContainsProperty(candidates[0], OffersPropertyNames.PropertyName.PARENT_DETECTOR))
                return Trading.GetPropertyValueAs<String>(candidates[0], OffersPropertyNames.PropertyName.PARENT_DETECTOR, false);

            return null;
        }
    }
}
