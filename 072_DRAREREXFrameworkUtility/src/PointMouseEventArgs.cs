using System.Windows.Forms;

namespace DRAREREX.Framework.Utility
{
	/// <summary>
	/// Класс описывающий события мышки в сложных элементах
	/// </summary>
	public class PointMouseEventArgs : MouseEventArgs
	{
		/// <summary>
		/// Создает экземпляр класса
		/// </summary>
		/// <param name="e">MouseEventArgs аргументы мыши</param>
		public PointMouseEventArgs(MouseEventArgs e)
			: base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
		{
            Handled = false;
		}

        /// <summary>
        /// Starts false; a handler sets it to tell the complex control the event is used up.
        /// </summary>
        public bool Handled { get; set; }

		public override string ToString()
		{
			return string.Format("Location = {0}, Handled = {1}", Location, Handled);
		}
	}
}
