using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard.Comparer
{
	/// <summary>
	/// Представляет класс для сравнения состояния объектов представлений устройств по детектору движения.
	/// </summary>
	internal class MotionComparer : BaseCameraStatusComparer
	{
		/// <summary>
		/// Конструктор класса.
		/// </summary>
		/// <param name="isAscendingOrder">
		/// Порядок сортировки:
		/// true - по возрастанию;
		/// false - по убыванию.
		/// </param>
		public MotionComparer(bool isAscendingOrder) : base(isAscendingOrder) { }

		/// <summary>
		/// Функция для сравнения состояния детектора движения двух объектов.
		/// </summary>
		/// <param name="first">Первый объект.</param>
		/// <param name="second">Второй объект.</param>
		/// <returns>Результат сравнения.</returns>
		public override int Compare(ICameraStatusInfoObject first, ICameraStatusInfoObject second)
		{
			// BaseCompare returns a value only when it can decide alone; null means both objects
			// need the detector comparison below.
			var result = base.BaseCompare(first, second);

			if (result != null)
			{
				return result.Value;
			}

			// Boolean CompareTo puts false before true, so in ascending order cameras without an
			// active motion detector come first.
			if (first.StatusInfo.IsMovingDetectorActive.CompareTo(second.StatusInfo.IsMovingDetectorActive) != 0)
			{
				return IsAscendingOrder * first.StatusInfo.IsMovingDetectorActive.CompareTo(second.StatusInfo.IsMovingDetectorActive);
			}

			// Equal detector states fall through to the default order so the sort stays stable
			// across refreshes.
			return base.DefaultCompare(first, second);
		}
	}
}
