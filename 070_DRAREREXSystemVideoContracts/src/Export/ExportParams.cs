/*
 * Mutable set of export settings: target path, time range, output format, cameras and detectors,
 * masking and player options, and an optional password, notes and bookmark. All of them are public
 * fields with no validation.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Export;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Bookmarks;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.System.Video.Contracts.Export
{
	public class ExportParams
	{
		public bool Print;

		public string Notes;

		public string Path;

		public TimeRange TimeRange;

		public bool AllInOne;

		public bool ApplyMask;
		public bool InvertMask;
		public bool AddPlayer;

		public string Password;

		public EOutputFormat Format;

		public IReadOnlyCollection<string> TrackDetectors;

		public IReadOnlyCollection<ICameraAdapter> Cameras;

		public Bookmark Bookmark;
	}
}
