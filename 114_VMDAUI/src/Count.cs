/*
 * A leaf condition that compares the number of objects of a class inside the inherited regions
 * with N. The class code and the region code come from Activity; Build maps Compare to a command
 * suffix, and ToString maps it to a comparison symbol for the tree.
 */
using System;
using System.Xml.Serialization;
using System.Resources;

namespace VMDA_UI
{
	/// <summary>
	/// Подсчёт
	/// </summary>
	public class Count : Activity, IConditionBuilder
	{
		#region VMDA native commands
		//////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Сборка листовой ноды
		/// </summary>
		public override string Build(string[] classes, bool forward, double k)
		{
			// Any Compare value other than the first five gives "le". For example, greater_e, N 3,
			// class "car" and the default rect (25,25,50,50) give "(count_ge 3 car (polyrect 25 25
			// 75 75))".
			return "(count_" +
				(Compare == CompareType.equal ? "e" :
					(Compare == CompareType.not_equal ? "n" :
					(Compare == CompareType.greater ? "g" :
					(Compare == CompareType.greater_e ? "ge" :
					(Compare == CompareType.less ? "l" : "le"))))) + ' ' +
				N.ToString() + ' ' + GetClassCode(classes) + " " + Activity.GetRectCode(Rects) + ')';
		}
		#endregion

		#region Tree utilits
		/// <summary>
		/// Описание в текстовом виде (узел дерева)
		/// </summary>
		public override string ToString(ResourceManager rm)
		{
			// Format arguments: {0} is the class, {1} the regions, {2} the symbol, {3} N.
			return string.Format(ClassName == "" ? rm.GetString("CountAny.Format") : rm.GetString("Count.Format"),
				ClassName, Range.ToString(Rects),
				Compare == CompareType.equal ? "=" : (Compare == CompareType.not_equal ? "<>" :
					(Compare == CompareType.greater ? ">" : (Compare == CompareType.greater_e ? ">=" :
						(Compare == CompareType.less ? "<" : "<=")))),
				N);
		}
		#endregion

		/// <summary>
		/// Число
		/// </summary>
		[XmlAttribute]
		public int N;

		/// <summary>
		/// Операция сравнения
		/// </summary>
		[XmlAttribute]
		public CompareType Compare;

		/// <summary>
		/// Создаёт объект 'Подсчёт'
		/// </summary>
		public Count() : base() {}
	}
}
