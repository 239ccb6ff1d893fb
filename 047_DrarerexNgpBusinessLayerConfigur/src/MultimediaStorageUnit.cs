/*
 * Declares an abstract application unit tagged with the MultimediaStorage application type and
 * launcher; its only constructor is private, so code outside the class cannot create or derive
 * from it.
 */
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
using omg.org.CosNaming;
using garvito.ngp.Common;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer._New;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    [NgpApplication("MultimediaStorage", "APP_HOST.MultimediaStorage", typeof(NgpApplicationUnit))]  
    public abstract class MultimediaStorageUnit : NgpApplicationUnit
    {
        private MultimediaStorageUnit() : base(false, null, null)
        {
        }
    }
}
