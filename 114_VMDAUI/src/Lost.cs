using System;
using System.Xml.Serialization;
using System.Resources;
using System.Globalization;

namespace VMDA_UI
{
	/// <summary>
	/// Потерян
	/// </summary>
	public class Lost : Activity
	{
		#region VMDA native commands
		//////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Сборка листовой ноды
		/// </summary>
		public override string Build(string[] classes, bool forward, double k)
		{
			// Backward search negates the time; the threshold is twice the scale k. Example: Time
			// 30, forward false, k 1.5 gives "-30 3 2" at the end.
			return "(lost " + GetClassCode(classes) + ' ' + Activity.GetRectCode(Rects) + ' ' +
				(forward ? Time : -Time).ToString(CultureInfo.InvariantCulture) + ' ' +
				(2 * k).ToString(CultureInfo.InvariantCulture) + " 2)";
		}
		#endregion

		#region Tree utilits
		/// <summary>
		/// Описание в текстовом виде (узел дерева)
		/// </summary>
		public override string ToString(ResourceManager rm)
		{
			return string.Format(ClassName == "" ? rm.GetString("LostAny.Format") : rm.GetString("Lost.Format"),
				ClassName, Range.ToString(Rects), Time);
		}
		#endregion

		/// <summary>
		/// Время потерянного
		/// </summary>
		[XmlAttribute]
		public double Time = 30;

		/// <summary>
		/// Создаёт объект 'Потерян'
		/// </summary>
		public Lost() : base() {}
	}
}
