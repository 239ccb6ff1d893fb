/*
 * Holds the settings of one cloud connection: credential, authority, key, limits, URLs, status,
 * type and visibility flags.
 */
namespace DRAREREX.Framework.Utility
{
    public class CloudConnectionData
    {
        public CloudCredential CloudCredential { get; set; }
        public string CloudAuthority { get; set; }
        public string CloudConnKey { get; set; }
        public string Name { get; set; }
        public string DomainId { get; set; }
        /// <summary>
        /// The limits and size are nullable, so an unset value can be told apart from zero.
        /// </summary>
        public int? EmailLimit { get; set; }
        public int? EventLimit { get; set; }
        public long? MmSize { get; set; }
        public string PublicURL { get; set; }
        public string Status { get; set; }
        public string Type { get; set; }
        public string UserId { get; set; }
        public string WebClientURL { get; set; }
        public string PublicArpUrl { get; set; }
        public bool IsVisible { get; set; }
        public bool IsService { get; set; }
    }
}
