/*
 * Presents one image of an AcfaComponent as an icon, and the image string serves both as Name and
 * as the download key. HelpText reports the id, visualization id and image. GetIconAsync asks the
 * root container's AcfaService for that single key, caches the bytes in a memory stream, and hands
 * each caller a fresh read-only stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Visualization;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
	public class AcfaIconVisualization : IIconVisualization
	{
		public AcfaIconVisualization(IRootContainer root, AcfaComponent acfaComponent, string id, string visualizationId, string image)
		{
			_root = root;
			_acfaComponent = acfaComponent;
			_id = id;
			_visualizationId = visualizationId;
			_image = image;
		}

		public string Name => _image;
		public HelpText HelpText 
        {
			get
            {
                // Built anew on every read, so a caller that changes the returned object does not
                // affect this instance or other callers.
                var helpText = new HelpText();
                helpText.AddValue("Id", _id);
                helpText.AddValue("VisualizationId", _visualizationId);
                helpText.AddValue("Image", _image);
                return helpText;
            }
        }

		/// <summary>
		/// Downloads the icon once and keeps its data; every call gets its own stream over a copy.
		/// On failure, cancellation or a missing entry the result is null, and the next call
		/// downloads again.
		/// </summary>
		public async Task<Stream> GetIconAsync(CancellationToken token)
		{
			if (_data is not null)
				return new MemoryStream(_data.ToArray(), false);

			try
			{
				Dictionary<string, Stream> streams = await _root.AcfaService.DownloadDataAsync(_acfaComponent, new[] { _image }, token).ConfigureAwait(false);
				if (!token.IsCancellationRequested && streams.TryGetValue(_image, out var data)) 
				{
					// The downloaded stream is copied into memory rather than kept, so the cache
					// does not depend on the service's stream staying open.
					var copy = new MemoryStream();
					await data.CopyToAsync(copy).ConfigureAwait(false);
					_data = copy;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, $"Download icon for component={_acfaComponent.ComponentType}, InternalType={_acfaComponent.InternalType.Name}");
			}

			// ToArray copies the whole buffer regardless of the cached stream's position, which
			// sits at its end after CopyToAsync.
			return _data is null ? null : new MemoryStream(_data.ToArray(), false);
		}

		private readonly IRootContainer _root;
		private readonly string _id;
		private readonly string _visualizationId;
		private readonly string _image;
		private readonly AcfaComponent _acfaComponent;
		private MemoryStream _data;

		private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<AcfaIconVisualization>();
	}
}
