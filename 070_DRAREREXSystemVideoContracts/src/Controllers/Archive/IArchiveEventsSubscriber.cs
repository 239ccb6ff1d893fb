using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Controllers.Archive
{
	/// <summary>
	/// Подписчик на евенты архива
	/// </summary>
	public interface IArchiveEventsSubscriber
	{
		/// <summary>
		/// Перематывает архив до указаннного времени
		/// </summary>
		event DataEventHandler<Pair<int, DateTime>> ChangeArchivePositionRequested;

		/// <summary>
		/// "Стоп" архива.
		/// </summary>
		event EventHandler StopArchivePlaybackRequested;
	}
}
