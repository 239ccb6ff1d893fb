/*
 * Declares the manager of side toolbars and panels. It exposes the event board controller and
 * takes an archive controller through a setter only. It shows, hides and enables right-side panels
 * by SidePanelsType and reports their visibility through SidePanelVisibilityChanged.
 * UpdateSideButtonsVisibility sets button states from the PTZ, archive, open, visible and search
 * flags plus the current cameras.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;

namespace DRAREREX.System.Video.Contracts
{
	public interface ISideToolbarManager : IDisposable
	{
		DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController.IBoardController EventBoardController { get; }
		DRAREREX.System.Video.Contracts.Controllers.Archive.IArchiveController ArchiveController { set; }
		#region ISidePanelManager members

		event DataEventHandler<DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar.SidePanelsType> SidePanelVisibilityChanged;

		ISimpleButton ToObjectTreeButton { get; }

		IRightSideButtonsPanel RightSideButtonsPanel { get; }

		#endregion

		#region ISideToolbarManager

		void UpdateSideButtonsVisibility(bool ptz, bool archive, bool open, bool visible, bool isSearch,
			IEnumerable<ICameraAdapter> cameras);

		#endregion

		bool IsLeftPanelVisible { get; }
		bool IsRightPanelVisible(SidePanelsType panelType);
		bool IsRightPanelEnabled(SidePanelsType panelType);
		void Show(SidePanelsType panelType);

		void HideLeft();
		void HideRight();
		void EnablePanel(SidePanelsType panelType, bool isEnable);
		/// <summary>
		/// Shows or hides a PTZ blocking notice with the given text.
		/// </summary>
		void ShowPTZBlockingInfo(bool enable, string text);
	}
}
