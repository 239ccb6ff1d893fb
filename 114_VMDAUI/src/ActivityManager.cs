using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Resources;
using System.Timers;

namespace VMDA_UI
{
	/// <summary>
	/// Менеджер активности
	/// </summary>
	public class ActivityManager
    {
		/// <summary>
		/// Контейнер активности
		/// </summary>
		private Control container;

		#region initialize
		private void OnSelectionChanged(object sender, EventArgs e)
		{}

		private void OnKeyEvent(object sender, KeyEventArgs e)
		{
		}

		/// <summary>
		/// Создаёт инструменты
		/// </summary>
		private void InitControls()
		{
			RichTextBox vmdaCode = new RichTextBox();
			vmdaCode.Width = container.Width;
			vmdaCode.Height = container.Height;
			vmdaCode.Multiline = false;
			vmdaCode.ReadOnly = true;
			// The box is positioned at the top-left of the container's client area, as it is
			// added as the container's child.
			vmdaCode.Location = new Point(0, 0);
			
			container.Controls.Add(vmdaCode);

			vmdaCode.SelectionChanged += new EventHandler(OnSelectionChanged);
			vmdaCode.KeyDown += new KeyEventHandler(OnKeyEvent);
			// This adds the same control a second time; the control stays in the collection only
			// once.
			container.Controls.Add(vmdaCode);
		}
		#endregion

		#region IActivity Members
		/// <summary>
		/// Подразумевает наличие прямоугольника 
		/// </summary>
		private Activity activityImpl = new Activity();

		/// <summary>
		/// Создаёт объект класса 'Менеджер активности'
		/// </summary>
		/// <param name="container">Контейнер активности</param>
		public ActivityManager(Control container)
		{
			this.container = container;
		}

		/// <summary>
		/// Активирует активность
		/// </summary>
		public void Activate()
		{
			// Each activation creates and adds another text box.
			InitControls();
		}

		/// <summary>
		/// Дективирует активность
		/// </summary>
		public void Deactivate()
		{
		}

		/// <summary>
		/// Рисование
		/// </summary>
		public void Redraw()
		{
		}
		#endregion

		#region Event handlers
		private void OnRectClick(object sender, MouseEventArgs e)
		{
		}

		/// <summary>
		/// Перемещение мышки (рисования области)
		/// </summary>
		private void OnRectMove(object sender, MouseEventArgs e)
		{
		}

		/// <summary>
		/// Изменение прямоугольника
		/// </summary>
		private void OnRectChanged(object sender, MouseEventArgs e)
		{
		}
		#endregion
	}
}
