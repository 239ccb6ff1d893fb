/*
 * Copies service meta-configuration and trading offers between two parallel type families: the
 * garvito.ru.InfraServer types (MetaConfig, OfferInfo) and the _New types (SMetaConfig, SOffer).
 * Each Convert overload reads lhs and writes into rhs field by field, renaming fields and
 * translating the startup-type enum. Lists that have no counterpart on the other side are set to
 * empty arrays rather than carried across.
 */
using System.Collections.Generic;
using garvito.ngp.Common;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer._New;

namespace GuiClient
{
	public class Converter
	{
		#region Meta Config Conversion

		public static void Convert(MetaConfig lhs, ref SMetaConfig rhs)
		{
			rhs.Dependencies = lhs.theDependencies;
			// Only automatic and manual have a counterpart; every other startup value, including
			// any not listed here, becomes disabled.
			switch (lhs.eStartupType)
			{
				case StartupType.ST_AUTOMATIC: rhs.StartupType = EStartupType.START_AUTO; break;
				case StartupType.ST_MANUAL: rhs.StartupType = EStartupType.START_MANUAL; break;
				default: rhs.StartupType = EStartupType.START_DISABLED; break;
			}
			rhs.FriendlyName.ShortForm = lhs.name.ShortForm;
			rhs.FriendlyName.LongForm = lhs.name.LongForm;
			rhs.LogInheritance = lhs.nLogInheritance;
			rhs.LauncherId = lhs.sLauncherID;
			// Log streams are not carried across, so rhs always gets an empty array; the reverse
			// overload does the same.
			rhs.LogStreams = new SLogStream[0];

			// With null licensed features, rhs.LicensedFeatures keeps whatever it held before;
			// otherwise each name/count pair is rebuilt in the _New type.
			if (lhs.licensedFeatures != null)
			{
				garvito.ru.InfraServer._New.SLicensedFeature[] rhsLicensedFeatures = new garvito.ru.InfraServer._New.SLicensedFeature[lhs.licensedFeatures.Length]; 
				for (int i = 0; i < lhs.licensedFeatures.Length; i++)
				{
					rhsLicensedFeatures[i] = new garvito.ru.InfraServer._New.SLicensedFeature(lhs.licensedFeatures[i].Name, lhs.licensedFeatures[i].Count);
				}
				rhs.LicensedFeatures = rhsLicensedFeatures;
			}

			// Access control and group membership have no source in MetaConfig and are always
			// reset to empty.
			rhs.AccessControlList = new SPermission[0];
			rhs.GroupMembershipList = new string[0];	
		}

		public static void Convert(SMetaConfig lhs, ref MetaConfig rhs)
		{
			rhs.theDependencies = lhs.Dependencies;
			switch (lhs.StartupType)
			{
				case EStartupType.START_AUTO: rhs.eStartupType = StartupType.ST_AUTOMATIC; break;
				case EStartupType.START_MANUAL: rhs.eStartupType = StartupType.ST_MANUAL; break;
				default: rhs.eStartupType = StartupType.ST_DISABLED; break;
			}
			rhs.name.LongForm = lhs.FriendlyName.LongForm;
			rhs.name.ShortForm = lhs.FriendlyName.ShortForm;
			rhs.nLogInheritance = lhs.LogInheritance;
			rhs.sLauncherID = lhs.LauncherId;
			rhs.theLogStreams = new LogStreamInfo[0];
			
			if (lhs.LicensedFeatures != null)
			{
				garvito.ru.InfraServer.SLicensedFeature[] rhsLicensedFeatures = new garvito.ru.InfraServer.SLicensedFeature[lhs.LicensedFeatures.Length];
				for (int i = 0; i < rhsLicensedFeatures.Length; i++)
				{
					rhsLicensedFeatures[i] = new garvito.ru.InfraServer.SLicensedFeature(lhs.LicensedFeatures[i].Name, lhs.LicensedFeatures[i].Count);
				}
				rhs.licensedFeatures = rhsLicensedFeatures;
			}
		}

		#endregion Meta Config Conversion

		#region Offer Conversion

		public static void Convert(System.Collections.Generic.IEnumerable<OfferInfo> lhs, ref SOffer[] rhs)
		{
			// A null sequence leaves rhs untouched rather than setting it to an empty array.
			if (lhs == null) return;

			List<SOffer> result = new List<SOffer>();
			foreach (OfferInfo oi in lhs)
			{
				SOffer offer = new SOffer();
				offer.InterfaceName = oi.offerInterface;
				offer.Name = oi.offerName;
				offer.Properties = oi.props;
				result.Add(offer);
			}

			rhs = result.ToArray();
		}
		
		/// <summary>
		/// lhs must be non-null, since foreach over null throws; the OfferInfo constructor takes
		/// the name, then the interface, then the properties.
		/// </summary>
		public static void Convert(System.Collections.Generic.IEnumerable<SOffer> lhs, ref OfferInfo[] rhs)
		{
			List<OfferInfo> result = new List<OfferInfo>();
			foreach (SOffer offer in lhs)
			{
				result.Add(new OfferInfo(offer.Name, offer.InterfaceName, offer.Properties));
			}

			rhs = result.ToArray();
		}

		#endregion Offer Conversion
	}
}
