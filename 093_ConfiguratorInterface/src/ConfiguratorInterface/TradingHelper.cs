/*
 * Queries trading offers for one host. Each method wraps a match rule in a FilterPredicate and
 * asks the IHostOffers given at construction for the offers of a ThOfferType name through
 * SelectByType. It then returns every match through Filter, or a single one through FilterOne. The
 * rules read offer properties with Trading.GetPropertyValue and test them by substring,
 * case-insensitive substring, negated substring or regular expression.
 */
using garvito.ngp.Common;
using omg.org.CosTrading;
using garvito.ngp.Common.Logging;
using garvito.ngp.Component;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;


namespace ConfiguratorInterface
{
	public delegate bool FilterPredicate(Offer filetr);


	/// <summary>
	/// Wraps an offer type name. The constructor is private, so Make is the only way to create one,
	/// and TypeName is the key passed to SelectByType.
	/// </summary>
	public class ThOfferType
	{
		string _typeName;
		ThOfferType(string typeName)
		{
			_typeName = typeName;

		}
		public string TypeName
		{
			get { return _typeName; }
		}

		public static ThOfferType Make(string typeName)
		{
			return new ThOfferType(typeName);
		}
	}

	public class TradingHelper
	{

      

		public string ORIGINAL_ONLY = @"and origin==access_point";

		/// <summary>
		/// The source of every offer searched; it is set once in the constructor and used by every
		/// query method.
		/// </summary>
		IHostOffers _hostOffers;



		public TradingHelper(IHostOffers hostOffers)
		{
			_hostOffers = hostOffers;
		}

		#region GetOneApplicationOfferByAccessPoint
		public Offer? GetOneApplicationOfferByAccessPoint(ThOfferType offerType, string accessPointSubString)
		{
			// A null or empty substring is only logged, not rejected. With an empty string,
			// Contains is true for any access point, so any offer of the type that has an access
			// point matches.
			if (string.IsNullOrEmpty(accessPointSubString) == true)
				Log.Warn("TradingHelper.GetApplicationOffersByAccessPoint - access point shouldn't be null or empty! The offer type under investigation: {0}", offerType.TypeName);

            var p = new FilterPredicate(offer =>
            {
                var accessPoint = Trading.GetPropertyValue(offer, "access_point", /*throwExceptionIfNotFound*/false) as string;
                return accessPoint.Contains(accessPointSubString);
            });

            // Per IUnitypeOffers, FilterOne yields null when no offer matches; with several
            // matches, which one comes back depends on that implementation.
            return _hostOffers.SelectByType(offerType.TypeName).FilterOne(p);
        }

        public Offer[] GetApplicationOffersByAccessPoint(ThOfferType offerType, string accessPointSubString)
        {
            if (string.IsNullOrEmpty(accessPointSubString) == true)
                Log.Warn("TradingHelper.GetApplicationOffersByAccessPoint - access point shouldn't be null or empty! The offer type under investigation: {0}", offerType.TypeName);

            var p = new FilterPredicate(offer =>
            {
                var accessPoint = Trading.GetPropertyValue(offer, "access_point", /*throwExceptionIfNotFound*/false) as string;
                return accessPoint.Contains(accessPointSubString);
            });

            return _hostOffers.SelectByType(offerType.TypeName).Filter(p);
        }

        public Offer[] GetApplicationOffersByAccessPoint(ThOfferType offerType, string firstAccessPointSubstring, string secondAccessPointSubstring)
        {
            // This throws only when both substrings are null or empty. If just one is empty, its
            // Contains test is true for any access point, and the rule narrows to the other
            // substring.
            if (string.IsNullOrEmpty(firstAccessPointSubstring) && string.IsNullOrEmpty(secondAccessPointSubstring))
            {
                Log.Error("TradingHelper.GetApplicationOffersByAccessPoint - access point can't be null or empty!");
                throw new InvalidOperationException();
            }

            var p = new FilterPredicate(offer =>
            {
                var accessPoint = Trading.GetPropertyValue(offer, "access_point", /*throwExceptionIfNotFound*/false) as string;
                // An offer matches if its access point contains the literal "ACFA" and the first
                // substring, or contains both substrings. For example, with first "srv1" and
                // second "db", "srv1/db" matches by the second clause, and "ACFA/srv1" matches by
                // the first clause even without "db".
                return (accessPoint.Contains("ACFA") && accessPoint.Contains(firstAccessPointSubstring))
                        || (accessPoint.Contains(firstAccessPointSubstring) && accessPoint.Contains(secondAccessPointSubstring));
            });

            return _hostOffers.SelectByType(offerType.TypeName).Filter(p);
        }

        /// <summary>
        /// Same checks and rule as the three-argument Filter overload above, but it returns one
        /// match through FilterOne.
        /// </summary>
        public Offer? GetOneApplicationOfferByAccessPoint(ThOfferType offerType, string firstAccessPointSubstring,
            string secondAccessPointSubstring)
        {
            if (string.IsNullOrEmpty(firstAccessPointSubstring) && string.IsNullOrEmpty(secondAccessPointSubstring))
            {
                Log.Error("TradingHelper.GetApplicationOffersByAccessPoint - access point can't be null or empty!");
                throw new InvalidOperationException();
            }

            var p = new FilterPredicate(offer =>
            {
                var accessPoint = Trading.GetPropertyValue(offer, "access_point", /*throwExceptionIfNotFound*/false) as string;
                return (accessPoint.Contains("ACFA") && accessPoint.Contains(firstAccessPointSubstring))
                        || (accessPoint.Contains(firstAccessPointSubstring) && accessPoint.Contains(secondAccessPointSubstring));
            });

            return _hostOffers.SelectByType(offerType.TypeName).FilterOne(p);
        }
        #endregion


        #region GetApplicationOfferBySome
        /// <summary>
        /// Keeps offers whose fieldName property, turned into text with ToString, contains
        /// fieldValue while ignoring case; for example, "main" matches "MainServer". A missing
        /// property or empty text excludes the offer and is logged at debug level, not thrown.
        /// </summary>
        public Offer[] GetApplicationOffersByFieldValue(ThOfferType offerType, string fieldName, string fieldValue)
		{
			var p = new FilterPredicate(offer =>
			{
				var propertyField = Trading.GetPropertyValue(offer, fieldName, /*throwExceptionIfNotFound*/false);

				if (propertyField == null)
				{
					Log.DebugFrom("TradingHelper", "GetApplicationOffersByFieldValue", "Filter: property <{0}> not found", fieldName);
					return false;
				}
				
				var filter = propertyField.ToString();

				if (string.IsNullOrEmpty(filter))
				{
					Log.DebugFrom("TradingHelper", "GetApplicationOffersByFieldValue", "Filter: property value is empty for <{0}>", fieldName);
					return false;
				}

				return (filter.IndexOf(fieldValue, StringComparison.OrdinalIgnoreCase) != -1);

			});


			return _hostOffers.SelectByType(offerType.TypeName).Filter(p);
		}

		/// <summary>
		/// Every dictionary entry must match, each as a case-insensitive substring test, and the
		/// first missing property or mismatch rejects the offer. An empty dictionary lets every
		/// offer of the type through.
		/// </summary>
		public Offer[] GetApplicationOffersByFieldsValue(ThOfferType offerType, Dictionary<string, string> properties)
		{
			var p = new FilterPredicate(offer =>
			{
				foreach (var property in properties)
				{
					var propertyField = Trading.GetPropertyValue(offer, property.Key, /*throwExceptionIfNotFound*/false);
					if (propertyField == null)
					{
						// The warning identifies the offer by its access_point value.
						Log.Warn("Can't find property name {0} in offer {1}", property.Key, Trading.GetPropertyValue(offer, "access_point", false).ToString());
						return false;
					}
					if (-1 == propertyField.ToString().IndexOf(property.Value.ToString(), StringComparison.OrdinalIgnoreCase))
						return false;
				}
				return true;
			});

			return _hostOffers.SelectByType(offerType.TypeName).Filter(p);
		}

		/// <summary>
		/// Passes a caller-built predicate straight through, for rules the other methods don't
		/// cover.
		/// </summary>
		public Offer[] GetApplicationOffersByPredicate(ThOfferType offerType, FilterPredicate p)
		{

			return _hostOffers.SelectByType(offerType.TypeName).Filter(p);
		}

		/// <summary>
		/// Inverse of the single-substring access point filter: it keeps offers whose access point
		/// lacks the substring, so an empty substring keeps none.
		/// </summary>
		public Offer[] GetApplicationOffersByAccessPointExept(ThOfferType offerType, string accessPointSubString)
		 {
			var p = new FilterPredicate(offer =>
			{
				var accessPoint = Trading.GetPropertyValue(offer, "access_point", /*throwExceptionIfNotFound*/false) as string;
				return !(accessPoint.Contains(accessPointSubString));
			});

			return _hostOffers.SelectByType(offerType.TypeName).Filter(p);
		}

        /// <summary>
        /// Keeps offers whose property, read as a string, matches the pattern; a missing or empty
        /// value excludes the offer.
        /// </summary>
        public Offer[] GetApplicationOffersByRegEx(ThOfferType offerType, string propertyName, string regExPattern)
        {
            GuardBl.ArgumentNotNull(regExPattern, "regExPattern");

            var p = new FilterPredicate(offer =>
            {
                var propertyValue = Trading.GetPropertyValueAs<string>(offer, propertyName, /*throwExceptionIfNotFound*/false);

                if (string.IsNullOrEmpty(propertyValue))
                {
                    return false;
                }

                // IsMatch is unanchored, so "db" matches "main-db-2" unless the pattern is written
                // "^db$".
                return Regex.IsMatch(propertyValue, regExPattern);
            });

            return _hostOffers.SelectByType(offerType.TypeName).Filter(p);
        }

        // same as the GetApplicationOffersByAccessPointExept(ThOfferType, string) method but with another name to make the client code more readable
        public Offer[] GetApplicationOffersByTypeExept(ThOfferType offerType, string accessPointSubString)
        {
            return GetApplicationOffersByAccessPointExept(offerType, accessPointSubString);
        }
        #endregion
    }

}
