/*
 * Asks the archive volume gRPC service to probe an object volume on the configured node. The
 * property-grid overload flattens the wrappers into name/string pairs, calls the dictionary
 * overload, and on an Ok status writes returned details back into matching properties. Each new
 * probe replaces the previous cancellation in a serial disposable, cancelling any probe still
 * running, and Dispose cancels the last one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Norvivio.Bl.Archive;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using static Norvivio.Bl.Archive.ArchiveVolumeService;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
	public class ObjectVolumeProbe: IObjectVolumeProbe
	{
		private readonly IRootContainer _root;
		private readonly string _nodeName;
		private readonly global::System.Reactive.Disposables.SerialDisposable _probeCancellation = new();

		public ObjectVolumeProbe(IRootContainer root, string nodeName)
		{
			_root = root;
			_nodeName = nodeName;
		}

		public async Task<ProbeVolumeResponse> ProbeAsync(
			IReadOnlyCollection<Framework.UI.Utility.PropertyGridCustomization.PropertyDescriptorWrapper> connectionProperties,
			string encryptionKey)
		{
			// Null values become empty strings; two wrappers with the same name would make
			// ToDictionary throw.
			var params2send = connectionProperties.ToDictionary(p => p.Name, p => p.Value?.ToString() ?? "");
			var result = await ProbeAsync(params2send, encryptionKey).ConfigureAwait(false);

			var probeResult = result;

			if (probeResult.StatusCode != ProbeVolumeResponse.Types.EProbeResultCode.Ok)
			{
				return probeResult;
			}

			connectionProperties.ForEach(
				p =>
				{
					if (probeResult.Details.TryGetValue(p.Name, out var value))
					{
						// Detail strings go through the property's converter when it has one, so
						// the value gets the property's type; otherwise the raw string is stored.
						p.Value = p.Converter != null
							? p.Converter.ConvertFromString(value)
							: value;
					}
				}
			);

		    return probeResult;
		}

		public async Task<ProbeVolumeResponse> ProbeAsync(IDictionary<string, string> connectionParams, string encryptionKey)
		{
			var cancellation = new global::System.Reactive.Disposables.CancellationDisposable();
			// Assigning here disposes the previous CancellationDisposable, which cancels its
			// token.
			_probeCancellation.Disposable = cancellation;
			return await _root.Grpc
				.ExecuteAsync(
					(ArchiveVolumeServiceClient client) => client
						.ProbeVolumeAsync(
							new ProbeVolumeRequest { VolumeType = "object", ConnectionParams = { connectionParams }, AesKeyHex = encryptionKey ?? string.Empty, NodeName = _nodeName },
							null,
							_root.DeadlineService.Deadline(client, EServiceOpertions.Default),
							cancellation.Token
						)
				)
				.ConfigureAwait(false);
		}

		public void Dispose()
		{
			_probeCancellation.Dispose();
		}
	}
}
