using System.Xml.Serialization;

namespace VMDA_UI
{
	/// <summary>
	/// конфигурация монитора VMDAUI
	/// </summary>
	[XmlRoot("configuration")]
	public class VmdaMonitorConfig
	{
		/// <summary>
		/// Создаёт объект 'Конфигурация'
		/// </summary>
		public VmdaMonitorConfig()
		{
		}

		/// <summary>
		/// База данных
		/// </summary>
		public string database = "";

		/// <summary>
		/// Монитор VMDA
		/// </summary>
		public string monitor = "";

		/// <summary>
		/// Разрешение консоли
		/// </summary>
		public bool enableConsole = false;

		/// <summary>
		/// Ось времени
		/// </summary>
		public int timeStep = 24;

		/// <summary>
		/// Ось времени для покрытия
		/// </summary>
		public int timeStepCovering = 15;
	}
}
