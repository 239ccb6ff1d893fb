using System;
using System.Globalization;
using System.Diagnostics;
using System.Text;
using System.Xml.Serialization;
using System.Collections;
using System.Resources;
using System.Windows.Forms;
using garvito.ngp.Common;

namespace VMDA_UI
{
	/// <summary>
	/// Активность
	/// </summary>
	public class Activity : IConditionBuilder
	{
		#region VMDA native commands
		//////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Сборка листовой ноды
		/// </summary>
		public virtual  string  Build(string[] classes, bool forward, double k)
		{
			// Example: class "car" with one region (25,25,50,50) gives "(activity car (polyrect 25
			// 25 75 75))".
			return "(activity " + GetClassCode(classes) + " " + GetRectCode(Rects) + ')';
		}
        #endregion

        #region PostBuilding code region
		/// <summary>
		/// Перевод информации об участках (регионах) в VMDA команду
		/// </summary>
		/// <param name="rects">Прямоугольники - регионы</param>
		/// <returns>VMDA код</returns>
		protected static string GetRectCode(Range[] rects)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("(polyrect");

			// The coordinates are cast to int, so they are written without a decimal separator and
			// this format object is not used.
			NumberFormatInfo nfi = new CultureInfo("en-US").NumberFormat;
			foreach (Range rect in rects)
				sb.AppendFormat(" {0} {1} {2} {3}", (int)rect.Left, (int)rect.Top, (int)rect.Right, (int)rect.Bottom);

			sb.Append(')');
			return sb.ToString();
		}
		#endregion

		#region Tree utilits
        /////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Класс объекта
        /// </summary>
        protected string GetClassCode(string[] classes)
        {
            // An empty class name means any class: a single known class is used directly,
            // otherwise all known classes are listed.
            if (ClassName == "")
            {
                if (classes.Length == 1)
                    return classes[0];

                // Example: classes {"car","man"} gives "(classes car man)".
                return "(classes " + String.Join(" ", classes) + ")";
            }
            else
                return ClassName;
        }
		//////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Описание в текстовом виде (узел дерева)
		/// </summary>
		public virtual string ToString(ResourceManager rm)
		{
			return string.Format(ClassName == "" ? rm.GetString("ActivityAny.Format") : rm.GetString("Activity.Format"), ClassName, Range.ToString(Rects));
		}

		/// <summary>
		/// Сборка поддерева для отображения
		/// </summary>
		public TreeNode CreateTree(ResourceManager rm)
		{
			TreeNode result = new TreeNode(ToString(rm));
			result.Tag = this;
			return result;
		}

        /// <summary>
        /// Дочерние объекты = 0 для данного класса
        /// </summary>
        [XmlIgnore]
        public ArrayList Items
        {
            get { return new ArrayList(); }
        }

		/// <summary>
		/// Проверка
		/// </summary>
		public bool Check(string[] classes)
		{
			if (ClassName == "")
				return true;

			// BinarySearch expects classes sorted in ordinal order; an unsorted array can miss a
			// class that is present.
			if (Array.BinarySearch(classes, ClassName) < 0)
			{
				Utils.Log(GetType().ToString().ToUpper() + " object: " + ClassName + " class not found!", "Wrong tree");
				return false;
			}

			return true;
		}
		#endregion

        #region Xml members
		/// <summary>
		/// имя класса
		/// </summary>
		[XmlAttribute("class")]
		public string ClassName = "";

		/// <summary>
		/// участки на интересующей карте
		/// </summary>
		[XmlArray("region1"), XmlArrayItem("rect")]
		public XmlRect[] XmlRects1
		{
			get
			{
				// Builds a new array on every read; changing the returned items leaves Rects
				// unchanged.
				XmlRect[] rects = new XmlRect[Rects.Length];
				for (int i = 0; i < Rects.Length; i++)
				{
					rects[i] = new XmlRect(Rects[i]);
				}
				return rects;
			}

			set
			{
				// Assigning replaces Rects entirely, which drops the default region whenever a
				// region1 element is read from XML.
				Rects = new Range[value.Length];
				for (int i = 0; i < Rects.Length; i++)
				{
					Rects[i] = value[i].ToRect();
				}
			}
		}
		#endregion

		/// <summary>
		/// участки на интересующей карте
		/// </summary>
		[XmlIgnore]
		public Range[] Rects = new Range[] { new Range(25, 25, 50, 50) };

        /// <summary>
        /// Создаёт объект 'Активность'
        /// </summary>
        public Activity()
        {}
    }
}
