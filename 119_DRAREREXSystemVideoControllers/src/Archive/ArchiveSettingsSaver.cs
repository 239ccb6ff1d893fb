using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.System.Video.Contracts.Controllers;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.System.Video.Controllers.Archive
{
	/// <summary>
	/// Stores the archive position, timeline range and selection
	/// and restores them on request.
	/// </summary>
	public class ArchiveSettingsSaver : IArchiveSettingsSaver
	{
		/// <summary>
		/// Null outside Start and Stop; every save or restore is ignored while null.
		/// </summary>
		private IArchiveModel _model;
		private StoredSettings _storedSettings;
		private readonly IArchiveController _controller;
		private readonly IArchiveSelectionManager _selectionManager;
		private readonly IArchiveTimeline _timeline;

		/// <summary>
		/// Initializes a new instance of the <see cref="ArchiveSettingsSaver"/> class.
		/// </summary>
		public ArchiveSettingsSaver(IArchiveSelectionManager selectionManager, IArchiveController controller,
			IArchiveTimeline timeline)
		{
			_controller = Guard.ArgumentNotNull(controller, "controller");
			_selectionManager = Guard.ArgumentNotNull(selectionManager, "selectionManager");
			_timeline = Guard.ArgumentNotNull(timeline, "timeline");
		}

		/// <summary>
		/// Starts saving and restoring range and selection.
		/// </summary>
		/// <param name="model">The archive model.</param>
		public void Start(IArchiveModel model)
		{
			_model = Guard.ArgumentNotNull(model, "model");
		}

		/// <summary>
		/// Stops saving and restoring range and selection.
		/// </summary>
		public void Stop()
		{
			_model = null;
		}

		/// <summary>
		/// Saves the range and selection.
		/// </summary>
		public void SaveRangeAndSelection()
		{
			if (_model == null)
			{
				return;
			}

			// Only the most recent save is kept; a later save overwrites it.
			_storedSettings = new StoredSettings(
				_model.ArchivePosition,
				_timeline.Range,
				_timeline.Selection);
		}

		/// <summary>
		/// Restores the stored position, range and selection.
		/// The position is applied through the archive controller if <paramref name="applyChangingPosition"/>
		/// is <c>true</c>; otherwise only the timeline cursor is moved.
		/// </summary>
		public void RestoreRangeAndSelection(bool applyChangingPosition = true)
		{
			if (_storedSettings == null || _model == null)
			{
				return;
			}

			if (applyChangingPosition)
			{
				// isBegin false is passed to ChangeArchivePosition.
				_controller.ChangeArchivePosition(_storedSettings.StoredPosition, isBegin: false);
			}
			else
			{
				_timeline.SetCursorTime(_storedSettings.StoredPosition, true);
			}
			// Range and selection are applied after the position so they end up as stored.
			_timeline.Range = _storedSettings.StoredRange;
			_selectionManager.SetSelection(_storedSettings.StoredSelection);
			// Stored settings are used once; a second restore without a new save does nothing.
			_storedSettings = null;
		}
	}
}
