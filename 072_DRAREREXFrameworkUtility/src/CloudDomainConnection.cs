/*
 * Groups the node connections of one cloud domain with a status.
 */
namespace DRAREREX.Framework.Utility
{
    public class CloudDomainConnection
    {
        public CloudNodeConnection[] Conns { get; set; }
        public string Status { get; set; }
    }
}
