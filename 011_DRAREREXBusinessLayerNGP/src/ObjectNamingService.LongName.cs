using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.BusinessLayer.NGP
{
    public partial class ObjectNamingService
    {
        /// <summary>
        /// The holder's display name, a slash, then the component's, as the older rules write it ("Host/Notifier").
        /// </summary>
        public string GetLongDisplayName(INamedComponent component, INamedComponent parent)
        {
            return string.Format("{0}/{1}", GetDisplayName(parent), GetDisplayName(component));
        }
    }
}
