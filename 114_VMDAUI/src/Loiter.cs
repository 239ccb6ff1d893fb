using System;
using System.Xml.Serialization;
using System.Resources;

namespace VMDA_UI
{
	/// <summary>
	/// Парковка
	/// </summary>
	public class Loiter : Activity
	{
		#region VMDA native commands
		//////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Сборка листовой ноды
		/// </summary>
		public override string Build(string[] classes, bool forward, double k)
		{
			// Backward search negates the time. Example: Time 30, forward false gives "... -30)".
			return "(loiter " + GetClassCode(classes) + ' ' + Activity.GetRectCode(Rects) + ' ' +
				(forward ? Time : -Time).ToString(System.Globalization.CultureInfo.InvariantCulture) + ')';
		}
		#endregion

		#region Tree utilits
		/// <summary>
		/// Описание в текстовом виде (узел дерева)
		/// </summary>
		public override string ToString(ResourceManager rm)
		{
			return string.Format(ClassName == "" ? rm.GetString("LoiterAny.Format") : rm.GetString("Loiter.Format"),
				ClassName, Range.ToString(Rects), Time);
		}
		#endregion

		/// <summary>
		/// Время парковки
		/// </summary>
		[XmlAttribute]
		public double Time = 30;

		/// <summary>
		/// Создаёт объект 'Парковка'
		/// </summary>
		public Loiter() : base() {}
	}
}
