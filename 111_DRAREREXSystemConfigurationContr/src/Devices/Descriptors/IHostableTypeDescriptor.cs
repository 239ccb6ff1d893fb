/*
 * Exposes the host that a type descriptor belongs to.
 */
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
	internal interface IHostableTypeDescriptor
	{
		IHost Host { get; }
	}
}
