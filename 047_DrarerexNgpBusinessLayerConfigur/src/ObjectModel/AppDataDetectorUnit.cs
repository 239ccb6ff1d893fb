/*
 * Represents a detector unit fed by application data, with no settings of its own beyond the base
 * class. Its only override, parentDetector, looks up the ApplicationDataSource trading offer whose
 * access_point equals this unit's Source and reads the parent detector name from it.
 */
using System;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using ConfiguratorInterface;
using omg.org.CosTrading;
using garvito.ngp.Component;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    [NgpApplication("AppDataDetector", "APP_HOST.AppDataDetector", "5", typeof(Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration.DetectorServiceConfiguration_v14)
        , "14", typeof(Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration.DetectorServiceConfiguration_v14)
        , "15", typeof(Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration.DetectorServiceConfigurationLatest))]
    public sealed class AppDataDetectorUnit : Detector2BaseUnit
    {
        #region Constructors
        /// <summary>
        /// Passes false for both trailing boolean base arguments.
        /// </summary>
        public AppDataDetectorUnit(GuiClient.AdminClientHelper adminHelper, string accessPoint, TradingHelper tradingHelper, ILicenseRestrictionCheckerInternal licenseRetrictionChecker)
            : base(adminHelper, accessPoint, licenseRetrictionChecker, tradingHelper, false, false)
        {
        }

        public AppDataDetectorUnit(string mediaOrigin, string mediaSource, string accessPoint, string driverName, Version driverVersion, string typeName, string eventChannel, 
            GuiClient.AdminClientHelper adminHelper, TradingHelper tradingHelper, ILicenseRestrictionCheckerInternal licenseRestrictionChecker, string parentsSource)
			: base(mediaOrigin, mediaSource, accessPoint, driverName, driverVersion, typeName, eventChannel, adminHelper,  licenseRestrictionChecker, tradingHelper, parentsSource) 
        {
		}
		#endregion

        /// <summary>
        /// Exactly one matching offer is required; zero or several matches throw an exception
        /// naming the Source. A matching offer without the parent detector property yields null.
        /// </summary>
        protected override string parentDetector()
        {
            Offer[] off = TradingHelper.GetApplicationOffersByPredicate(ThOfferType.Make("ApplicationDataSource"),
                delegate(Offer of)
                {
                    string source = Trading.GetPropertyValueAs<string>(of, "access_point", false);
                    return source == Source;
                });

            if (off.Length != 1)
                throw new Exception(string.Format("Could not find 'ApplicationDataSource' offer with access_point=='{0}'", Source));

            if (Trading.ContainsProperty(off[0], OffersPropertyNames.PropertyName.PARENT_DETECTOR))
                return Trading.GetPropertyValueAs<string>(off[0], OffersPropertyNames.PropertyName.PARENT_DETECTOR, false);

            return null;
        }
    }
}
