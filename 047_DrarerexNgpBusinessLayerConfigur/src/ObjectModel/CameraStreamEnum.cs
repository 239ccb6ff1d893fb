/*
 * Names the two camera streams, high and low resolution; their display keys refer to registration
 * and representation streaming.
 */
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
	public enum CameraStreamEnum
	{
		[LocalizedDisplayName( "VideoChannelUnit_RegistrationStreamingName" )]
		HighResStream,
		[LocalizedDisplayName( "VideoChannelUnit_RepresentationStreamingName" )]
		LowResStream
	}
}
