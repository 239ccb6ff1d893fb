/*
 * Pairs an app data type with an endpoint string, which is empty when no endpoint is given.
 */
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    public class TypedEndpoint
    {
        public AppDataType type;
        public string endpoint;

        public TypedEndpoint(AppDataType type,string endpoint="")
        {
            this.type = type;
            this.endpoint = endpoint;
        }
    }
}
