/*
 * Finds the host a speaker belongs to by trying three sources in order: the hosts' own audio
 * notifiers, the speakers of each camera's equipment, then the speakers on each host's IP devices.
 * Returns null if all fail or if either argument is null.
 */
using System;
using System.Linq;

using DRAREREX.BusinessLayer.Contracts;

using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.BusinessLayer.Utility
{
	public static class SpeakerExtensions
	{
		public static IHost GetParentHost(this ISpeaker speaker, IBusinessLayerProvider blProvider)
		{
			if (speaker == null || blProvider == null)
				return null;

			IDomain domain = blProvider.Domain;
			IHost host = domain.Hosts.FirstOrDefault(h => h.AudioNotifiers.Contains(speaker));
			if (host == null)
			{
				ICamera parentCamera = domain.Cameras.FirstOrDefault(camera => camera.Equipment.Speakers.Contains(speaker));
				if (parentCamera != null)
					host = parentCamera.Host;
			}

			if (host == null)
			{
				var speakerIps = from h in domain.Hosts
				                 from ipDevice in h.IpDevices
				                 select new { host = h, ipDevice };

				// Pairs each IP device with its host so a match can be traced back; the first
				// matching pair in host order decides.
				var speakerHost = from e in speakerIps.Where(e => e.ipDevice.Equipment.Speakers.Contains(speaker))
				                  select e.host;

				host = speakerHost.FirstOrDefault();
			}

			return host;
		}
	}
}
