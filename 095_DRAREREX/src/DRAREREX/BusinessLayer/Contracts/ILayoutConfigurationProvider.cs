/*
 * Loads and saves layouts for a current domain, which is set through SetCurrentDomain. Layouts
 * load synchronously through TryLoadLayout and TryLoadLayouts, or asynchronously together with
 * their description. Saving goes through SaveCurrentLayout or SaveLayoutsAsync with an
 * UpdateRequest. GetLayoutsOrderAndSlideShowAsync returns a tuple holding the layout order, the
 * slideshows and one more Guid. Images download as memory streams, addressed by image guid and
 * layout guid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Layout;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.BusinessLayer.Contracts
{
	public interface ILayoutConfigurationProvider : IDisposable
	{
		Task<MemoryStream> DownloadLayoutImage(string imageGuid, string layoutGuid);

		void SetCurrentDomain(IRootContainer domain);
		void SaveCurrentLayout(Guid currentLayout, bool useAsDefault);

		bool TryLoadLayout(Guid layoutGuid, out ILayout layout);
		IEnumerable<ILayout> TryLoadLayouts(IEnumerable<Guid> layoutGuids);

		Task<(ILayout layout, LayoutDescription description)> GetLayoutAsync(Guid layoutGuid, CancellationToken token);
		Task SaveLayoutsAsync(UpdateRequest updateRequest, CancellationToken token = default(CancellationToken));
		Task<Tuple<List<Guid>, List<Slideshow>, Guid>> GetLayoutsOrderAndSlideShowAsync(CancellationToken token);

		Task ShareLayoutOnViewAsync(ILayout layout);

		Task<LayoutsSnapshot> LoadLayoutsSnapshotAsync();
	}
}
