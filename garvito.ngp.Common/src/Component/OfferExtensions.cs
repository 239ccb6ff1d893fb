using omg.org.CosTrading;

namespace garvito.ngp.Component
{
    /// <summary>Trading's property reading called on the offer itself, and the offer properties read by name.</summary>
    public static class OfferExtensions
    {
        public static T GetPropertyValueAs<T>(this Offer offer, string name, bool throwExceptionIfNotFound)
        {
            return Trading.GetPropertyValueAs<T>(offer, name, throwExceptionIfNotFound);
        }

        public static object GetPropertyValue(this Offer offer, string name, bool throwExceptionIfNotFound)
        {
            return Trading.GetPropertyValue(offer, name, throwExceptionIfNotFound);
        }

        public static bool ContainsProperty(this Offer offer, string name)
        {
            return Trading.ContainsProperty(offer, name);
        }

        /// <summary>The offer's named string property; null if it has none.</summary>
        public static string GetAccessPoint(this Offer offer)
        {
            return Trading.GetPropertyValueAs<string>(offer, "access_point", false);
        }

        public static string GetOrigin(this Offer offer)
        {
            return Trading.GetPropertyValueAs<string>(offer, "origin", false);
        }

        public static string GetDataSupplier(this Offer offer)
        {
            return Trading.GetPropertyValueAs<string>(offer, "data_supplier", false);
        }

        public static string GetFriendlyName(this Offer offer)
        {
            return Trading.GetPropertyValueAs<string>(offer, "friendly_name", false);
        }
    }
}
