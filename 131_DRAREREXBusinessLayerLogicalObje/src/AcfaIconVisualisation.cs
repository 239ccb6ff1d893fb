/*
 * Downloads one icon by id through the root container's service for a given component, caches its
 * bytes in memory after the first successful download, and hands each caller a fresh read-only
 * MemoryStream over a copy of those bytes. A failed or cancelled attempt is logged or dropped,
 * returns null and leaves the cache empty, so the next call tries the download again.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Visualisation;
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Domain;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
    public class AcfaIconVisualisation : IIconVisualisation
    {
        private readonly IRootContainer _root;
        private readonly string _iconId;
	    private readonly AcfaComponent _acfaComponent;

        /// <summary>
        /// Cached icon bytes; null until a download succeeds, and always a MemoryStream so it can
        /// be cast back for ToArray.
        /// </summary>
        private Stream _data;

        public AcfaIconVisualisation(IRootContainer root, AcfaComponent acfaComponent, string iconId)
        {
            _root = root;
            _acfaComponent = acfaComponent;
            _iconId = iconId;
        }

        #region Implementation of IIconVisualisation

        public string Name => _iconId;

        public async Task<Stream> GetIconAsync(CancellationToken token)
        {
            // The cached data is kept privately; every caller gets its own stream over a copy.
            if (_data != null)
                return new MemoryStream(((MemoryStream)_data).ToArray(), false);

            try
            {
                var icons = await _root
                    .AcfaService
                    .DownloadDataAsync(_acfaComponent, new[] { _iconId }, token)
                    .ConfigureAwait(false);

                // A result that arrives after cancellation is not cached, and the method then
                // returns null.
                if (!token.IsCancellationRequested && icons.TryGetValue(_iconId, out var icon))
                {
                    var copy = new MemoryStream();
                    // Copying into a private MemoryStream keeps the cache separate from the stream
                    // the service returned.
                    await icon.CopyToAsync(copy).ConfigureAwait(false);
                    _data = copy;
                }
            }
            catch (Exception ex)
            {
                // Any exception, cancellation included, is only logged here; execution falls
                // through and returns null because nothing was cached.
                Log.Error(ex, $"[AcfaDevice]: download icon for component = {_acfaComponent.Type}, InternalType = {_acfaComponent.InternalType.Name}");
            }

            return _data == null ? null : new MemoryStream(((MemoryStream)_data).ToArray(), false);
        }

        #endregion
    }
}
