/*
 * Identifies one cloud node by name, authority and connection key.
 */
namespace DRAREREX.Framework.Utility
{
    public class CloudNodeConnection
    {
        public string CloudAuthority { get; set; }
        public string CloudConnKey { get; set; }
        public string NodeName { get; set; }
    }
}
