/*
 * Exposes a storyboard (snapshot) source that belongs to an archive binding. It takes its colour
 * from the owning archive and builds its name from the archive's name. It reports whether the
 * binding has a source for a given media source.
 */
using System;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using Norvivio.Bl.Domain;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using garvito.ngp.Common;

namespace DRAREREX.BusinessLayer.NblServices.Domain.Archive
{
	internal class StoryBoardStorageImpl : ArchiveDataSourceImpl, IStoryBoardStorage
	{
		public StoryBoardStorageImpl(IArchive archive, ArchiveBinding binding, IRootContainer root)
			: base(ObjectName.Parse(binding.Archive.AccessPoint).FederalApplicationName, binding, root)
		{
			Archive = archive;
		}

		public Color DisplayColor => Archive.DisplayColor;
		public string ArchiveName => Archive.ArchiveName + " (" + StringResources.Archive_Snapshots + ")";
		public override ComponentType Type => ComponentType.StoryBoardSource;

		public bool HasSourceFor(string detectorStoryboard)
		{
			// The match is an exact, case-sensitive string comparison against each source's
			// MediaSource.
			return Binding.Sources.Any(source => source.MediaSource == detectorStoryboard);
		}

		public IArchive Archive { get; }
	}
}
