using omg.org.CosTrading;

namespace garvito.ngp.Component
{
    /// <summary>Trading's property reading called on the offer itself.</summary>
    public static class OfferExtensions
    {
        public static T GetPropertyValueAs<T>(this Offer offer, string name, bool throwExceptionIfNotFound)
        {
            return Trading.GetPropertyValueAs<T>(offer, name, throwExceptionIfNotFound);
        }
    }
}
