using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard.Comparer
{
	/// <summary>
	/// Представляет класс для сравнения состояния объектов представлений устройств по детектору замены.
	/// </summary>
	internal class ReplacementComparer : BaseCameraStatusComparer
	{
		/// <summary>
		/// Конструктор класса.
		/// </summary>
		/// <param name="isAscendingOrder">
		/// Порядок сортировки:
		/// true - по возрастанию;
		/// false - по убыванию.
		/// </param>
		public ReplacementComparer(bool isAscendingOrder) : base(isAscendingOrder) { }

		/// <summary>
		/// Функция для сравнения состояния детектора замены сцены двух объектов.
		/// </summary>
		/// <param name="first">Первый объект.</param>
		/// <param name="second">Второй объект.</param>
		/// <returns>Результат сравнения.</returns>
		public override int Compare(ICameraStatusInfoObject first, ICameraStatusInfoObject second)
		{
			// A non-null result from BaseCompare is final and is returned without the direction
			// sign.
			var result = base.BaseCompare(first, second);

			if (result != null)
			{
				return result.Value;
			}

			// Boolean CompareTo ranks false below true; ascending order lists cameras with an
			// inactive scene-change detector first, descending order reverses that.
			if (first.StatusInfo.IsSceneChangeDetectorActive.CompareTo(second.StatusInfo.IsSceneChangeDetectorActive) != 0)
			{
				return IsAscendingOrder * first.StatusInfo.IsSceneChangeDetectorActive.CompareTo(second.StatusInfo.IsSceneChangeDetectorActive);
			}

			// Ties on the detector state are broken by the shared default comparison.
			return base.DefaultCompare(first, second);
		}
	}
}
