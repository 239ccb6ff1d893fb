using System;
using System.Xml.Serialization;
using System.Resources;

namespace VMDA_UI
{
	/// <summary>
	/// Перемещение
	/// </summary>
	public class Move : Activity
	{
		#region VMDA native commands
		//////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Сборка листовой ноды
		/// </summary>
		public override string Build(string[] classes, bool forward, double k)
		{
			// Backward search swaps the start and end regions, so the move is matched in reverse.
			return "(move " + Time.ToString(System.Globalization.CultureInfo.InvariantCulture) + ' ' + GetClassCode(classes) + ' '
				+ Activity.GetRectCode(forward ? Rects : Rect2) + ' '
				+ Activity.GetRectCode(forward ? Rect2 : Rects) + ')';
		}
		#endregion

		#region Tree utilits
		/// <summary>
		/// Описание в текстовом виде (узел дерева)
		/// </summary>
		public override string ToString(ResourceManager rm)
		{
			return string.Format(ClassName == "" ? rm.GetString("MoveAny.Format") : rm.GetString("Move.Format"),
				ClassName, Range.ToString(Rects), Range.ToString(Rect2), Time);
		}
		#endregion

		/// <summary>
		/// Участки на интересующей карте (с которой начинаем анализировать)
		/// </summary>
		[XmlIgnore]
		public Range[] Rect2;

		/// <summary>
		/// Regions read from XML are coloured blue, while the default second region is green.
		/// </summary>
		[XmlArray("region2"), XmlArrayItem("rect")]
		public XmlRect[] XmlRects2
		{
			get
			{
				// Builds a new array on every read; changing the returned items leaves Rect2
				// unchanged.
				XmlRect[] rects = new XmlRect[Rect2.Length];
				for (int i = 0; i < Rect2.Length; i++)
				{
					rects[i] = new XmlRect(Rect2[i]);
				}
				return rects;
			}

			set
			{
				Rect2 = new Range[value.Length];
				for (int i = 0; i < Rect2.Length; i++)
				{
					Rect2[i] = value[i].ToRect();
					Rect2[i].Colour = System.Drawing.Color.Blue;
				}
			}
		}

		/// <summary>
		/// Время за которое он будет двигаться
		/// </summary>
		[XmlAttribute]
		public double Time = 1;
	
		/// <summary>
		/// Создаёт объект 'Перемещение'
		/// </summary>
		public Move() : base()
		{
			Rect2 = new Range[] { new Range(80, 80, 20, 20) };
			Rect2[0].Colour = System.Drawing.Color.Green;
		}
	}
}
