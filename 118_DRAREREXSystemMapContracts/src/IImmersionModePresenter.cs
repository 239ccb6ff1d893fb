/*
 * Disposable presenter contract for the video points and link lines of immersion mode. Points are
 * added, moved and removed by link id, and a line is drawn between two points and then completed
 * for a link. Events report point drags and requests to remove a link.
 */
namespace DRAREREX.System.Map.Contracts
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Drawing;
	using Framework.UI.Contracts.GraphicControls.ImmersionModeVideoPoint;
	using Framework.Utility;

	public interface IImmersionModePresenter : IDisposable
	{
		IEnumerable<IImmersionModeVideoPoint> VideoPoints { get; }

		void SetMapElementsEnablement(bool isOn);

		void AddVideoPoint(string linkId, Point point);

		void UpdateVideoPoint(string linkId, Point videoMonitorPoint);

		void DrawLinkLine(Point start, Point end);

		void RemoveLinkPoints(string linkId);

		void RemoveAllPoints();

		void CompleteLinkLineCreation(string linkId);

		event DataEventHandler<string> RequestToRemoveLink;

		event EventHandler VideoPointDragStart;
		event EventHandler VideoPointDragFinish;
	}
}
