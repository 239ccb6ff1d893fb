using System;
using System.Collections.Generic;
using garvito.ngp.Common;
using garvito.ru.InfraServer;
using omg.org.CORBA;
using omg.org.CosTrading;
using omg.org.CosTrading.Lookup_package;

namespace garvito.ngp.Component
{
    /// <summary>
    /// Looks up service offers in the trader of a host (HostAgent.GetTraderLookup), and reads the
    /// properties of offers.
    /// </summary>
    public class Trading
    {
        /// <summary>Offers fetched per call of the trader or of its offer iterator.</summary>
        private const int OffersPerCall = 1000;

        private readonly Robust<HostAgent> _hostAgent;

        public Trading(Robust<HostAgent> hostAgent)
        {
            _hostAgent = hostAgent;
        }

        /// <summary>
        /// Offers of the given service type that meet the constraint, with all their properties. A federal
        /// search also follows the trader's links to the other hosts of the domain; otherwise only this
        /// host's trader answers (hop count 0).
        /// </summary>
        public Offer[] FindOffers(string type, string condition, bool federalSearch)
        {
            List<Offer> result = new List<Offer>();
            _hostAgent.ExecuteMethod(hostAgent =>
            {
                result.Clear();
                Lookup lookup = hostAgent.GetTraderLookup();
                SpecifiedProps allProps = new SpecifiedProps();
                allProps.SetDefault(HowManyProps.all);
                Policy[] policies = federalSearch
                    ? new Policy[0]
                    : new[] { new Policy("hop_count", new Any(0)) };
                Offer[] offers;
                OfferIterator iterator;
                string[] limitsApplied;
                lookup.query(type, condition, string.Empty, policies, allProps, OffersPerCall, out offers, out iterator, out limitsApplied);
                result.AddRange(offers);
                if (iterator != null)
                {
                    try
                    {
                        bool more = true;
                        while (more)
                        {
                            more = iterator.next_n(OffersPerCall, out offers);
                            result.AddRange(offers);
                        }
                    }
                    finally
                    {
                        iterator.destroy();
                    }
                }
            });
            return result.ToArray();
        }

        public static bool ContainsProperty(Offer offer, string name)
        {
            return offer.properties != null && Array.Exists(offer.properties, p => p.name == name);
        }

        /// <summary>The value of the named property; null, or a KeyNotFoundException when asked for, if the offer has none.</summary>
        public static object GetPropertyValue(Offer offer, string name, bool throwExceptionIfNotFound)
        {
            if (offer.properties != null)
            {
                foreach (_Property property in offer.properties)
                {
                    if (property.name == name)
                    {
                        return property.value == null ? null : property.value.Value;
                    }
                }
            }
            if (throwExceptionIfNotFound)
            {
                throw new KeyNotFoundException("The offer has no property " + name);
            }
            return null;
        }

        /// <summary>As GetPropertyValue, converted to T; a missing property gives default(T).</summary>
        public static T GetPropertyValueAs<T>(Offer offer, string name, bool throwExceptionIfNotFound)
        {
            object value = GetPropertyValue(offer, name, throwExceptionIfNotFound);
            if (value == null)
            {
                return default(T);
            }
            return value is T ? (T)value : (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>All properties of the offer by name.</summary>
        public static Dictionary<string, object> ExtractProperties(Offer offer)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            if (offer.properties != null)
            {
                foreach (_Property property in offer.properties)
                {
                    result[property.name] = property.value == null ? null : property.value.Value;
                }
            }
            return result;
        }
    }
}
