/*
 * A leaf condition for objects in the regions that move within an angular sector, with angle1 as
 * the centre and angle2 as the half-width. Build turns these into the sector's two bounds in
 * degrees. It rotates the bounds by 180 for reverse, distorts them by the factor k, and rounds
 * them before writing the command.
 */
using System;
using System.Xml.Serialization;
using System.Globalization;
using System.Resources;

namespace VMDA_UI
{
	/// <summary>
	/// Направление
	/// </summary>
	public class Direction : Activity, IConditionBuilder
	{
		#region VMDA native commands
		//////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Сборка листовой ноды
		/// </summary>
		public override string Build(string[] classes, bool forward, double k)
		{
			// For example, angle1 90 and angle2 12 give the bounds 78 and 102.
			double ang1 = angle1 - angle2, ang2 = angle1 + angle2;
			if (forward == false)
			{
				// Reverse analysis looks for the opposite heading.
				ang1 += 180;
				ang2 += 180;
			}

			ang1 = ang1 * Math.PI / 180.0;
			// Atan2 of the sine and k times the cosine scales the cosine part by k and folds the
			// result into the range -180 to 180. For example, 60 with k 2 gives about 40.89, and
			// 270 with k 1 gives -90.
			ang1 = Math.Atan2(Math.Sin(ang1), Math.Cos(ang1) * k) * 180.0 / Math.PI;
			ang2 = ang2 * Math.PI / 180.0;
			ang2 = Math.Atan2(Math.Sin(ang2), Math.Cos(ang2) * k) * 180.0 / Math.PI;

			// Rounds to two decimal places.
			ang1 = Math.Round(ang1 * 100) / 100;
			ang2 = Math.Round(ang2 * 100) / 100;

			// The en-US number format makes the decimal separator a dot in the command.
			CultureInfo ci = new CultureInfo("en-US");
			NumberFormatInfo nfi = ci.NumberFormat;

			return "(direction " + GetClassCode(classes) + " " + Activity.GetRectCode(Rects) +
				string.Format(" (sector 0 0 {0} {1}))", ang1.ToString(nfi), ang2.ToString(nfi));
		}

		//////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Описание в текстовом виде (узел дерева)
		/// </summary>
		public override string ToString(ResourceManager rm)
		{
			return string.Format(ClassName == "" ? rm.GetString("DirectionAny.Format") : rm.GetString("Direction.Format"),
				ClassName, Range.ToString(Rects), angle1, angle2);
		}
		#endregion

		/// <summary>
		/// Угол от севера по часовой стрелке
		/// </summary>
		[XmlAttribute]
		public double angle1;

		/// <summary>
		/// Отклонение от направления
		/// </summary>
		[XmlAttribute]
		public double angle2 = 12;

		/// <summary>
		/// Создаёт объект 'Направление'
		/// </summary>
		public Direction() : base() {}
	}
}
