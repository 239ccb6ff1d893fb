/*
 * Declares a disposable search controller over a set of selected cameras. It has a search period
 * and camera reassignment, and PerformSearchWhenReady runs the search with force and save flags
 * that default to false.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using System;
using System.Collections.ObjectModel;

namespace DRAREREX.System.Video.Contracts.Controllers.Archive
{
	public interface ISearchFragmentsController : IDisposable
	{
		ObservableCollection<ICameraAdapter> SelectedCameras { get; set; }

		void PerformSearchWhenReady(bool force = false, bool save = false);

		void SetSearchPeriod(ArchiveSearchPeriod period);

		void ReassignCamera(ICameraAdapter camera);
	}
}
