using System.Drawing;

using DRAREREX.Framework.Utility;

using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Pseudo3DControl {
	/// <summary>
	/// Представляет псевдо-3D контрол
	/// </summary>
	public interface IPseudo3DControl : IWidget {
		/// <summary>
		/// Позиция выбранного кадра в изображении матрицы
		/// </summary>
		Point? CurrentSlice { get; }

		/// <summary>
		/// Матрица изображений 
		/// </summary>
		string[,] ImageMatrix { get; }

		/// <summary>
		/// Вызывается, когда тыкается в новую точку стика
		/// </summary>
		event DataEventHandler<PointF> StickPositionChanged;

		/// <summary>
		/// Установить положение стика.
		/// </summary>
		/// <param name="position">положение, нормированное от 0 до 1, 
		/// относительно базового квадрата контрола без учета раскраски, 
		/// т.е. (0.5, 0.5) — центр контрола</param>
		void SetStickPosition(PointF position);
	}
}
