/*
 * Common base for notifier units; it only passes the creation flag, access point and admin helper
 * to NgpApplicationUnit in that order.
 */
using ConfiguratorInterface;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    public abstract class NotifierUnitBase : NgpApplicationUnit
    {
        protected NotifierUnitBase(GuiClient.AdminClientHelper adminHelper, string accessPoint, bool isCreation = false) 
			: base(isCreation, accessPoint, adminHelper)
        {
        }
    }
}
