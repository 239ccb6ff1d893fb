/*
 * Joins child condition builders into one VMDA expression with and, or or not, and shows them as a
 * tree node with one child node per item. Build asks each child to build itself, drops null
 * results, and wraps what is left. Check enforces the tree's shape before building: a not holds at
 * most one item, and no nested bind repeats its parent's type. The XmlArrayItem attributes on
 * Items map element names to the leaf types and to nested binds, so the whole tree round-trips
 * through XML.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Text;
using System.Resources;
using garvito.ngp.Common;

namespace VMDA_UI
{
	/// <summary>
	/// Условие на поведение объекта
	/// </summary>
	public class ConditionsBind : IConditionBuilder
	{
		#region VMDA native commands
		//////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Сборка листовой ноды
		/// </summary>
		public string Build(string[] classes, bool forward, double k)
		{
			// Children that return null are not added, so an empty nested bind vanishes instead of
			// producing an empty operator such as "(and )".
			StringCollection buildedItems = new StringCollection();

			foreach (IConditionBuilder builder in Items)
			{
				string code = builder.Build(classes, forward, k);
				if (null != code)
					buildedItems.Add(code);
			}

			// A null result tells the parent bind to skip this node in turn.
			if (buildedItems.Count == 0)
				return null;

			// отрицание
			if (type == ConditionType.not)
			{
				// A not whose children yield more than one expression produces nothing; Check
				// reports this case earlier in its log.
				if (buildedItems.Count != 1)
					return null;

				return $"(not {buildedItems[0]})";
			}

			// A lone expression is returned unwrapped; for example, an and whose only child builds
			// "(move ...)" yields just that string.
			if (buildedItems.Count == 1)
				return buildedItems[0];

			// 'and' или 'or'
			StringBuilder sb = new StringBuilder();
			// Formatting the enum with {0} writes its name as the operator, so an or over A and B
			// gives "(or A B)".
			sb.AppendFormat("({0}", type);
			foreach (string item in buildedItems)
				sb.Append($" {item}");
			sb.Append(')');

			return sb.ToString();
		}
		#endregion

		#region Tree utilits
		//////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Описание в текстовом виде (узел дерева)
		/// </summary>
		public virtual string ToString(ResourceManager rm)
		{
			// Every value other than and or or falls to the not text.
			switch (type)
			{
				case ConditionType.and: return rm.GetString("AND.Text");
				case ConditionType.or: return rm.GetString("OR.Text");
				default: return rm.GetString("NOT.Text");
			}
		}

		/// <summary>
		/// Элементы объединения
		/// </summary>
		[XmlArrayItem("Move", typeof(Move))]
		[XmlArrayItem("Loiter", typeof(Loiter))]
		[XmlArrayItem("Condition", typeof(ConditionsBind))]
		[XmlArrayItem("Activity", typeof(Activity))]
		[XmlArrayItem("Count", typeof(Count))]
		[XmlArrayItem("Direction", typeof(Direction))]
		[XmlArrayItem("Lost", typeof(Lost))]
		public ArrayList Items
		{
			get { return items; }
		}
		
		/// <summary>
		/// Сборка поддерева для отображения
		/// </summary>
		public TreeNode CreateTree(ResourceManager rm)
		{
			// Recursion gives each child, including nested binds, its own subtree under this node.
			TreeNode result = new TreeNode(ToString(rm));
			foreach (IConditionBuilder  builder in Items)
				result.Nodes.Add(builder.CreateTree(rm));
			result.Tag = this;

			return result;
		}

		/// <summary>
		/// Проверка
		/// </summary>
		public bool Check(string[] classes)
		{
			// A not may hold at most one item; zero items is accepted here.
			if (type == ConditionType.not && Items.Count > 1)
			{
				Utils.Log("NOT object with several subitems", "Wrong tree");
				return false;
			}

			foreach (IConditionBuilder builder in Items)
			{
				ConditionsBind cond = builder as ConditionsBind;
				// For example, an and directly inside an and is rejected.
				if (cond != null && cond.type == type)
				{
					Utils.Log(type.ToString().ToUpper() + " object with same subitem", "Wrong tree");
					return false;
				}

				// The check stops at the first child that fails.
				if (builder.Check(classes) == false)
					return false;
			}

			return true;
		}
		#endregion

		/// <summary>
		/// Тип условия
		/// </summary>
		[XmlAttribute("type")]
		public ConditionType type;

		/// <summary>
		/// Создаёт объект 'И/или/не'
		/// </summary>
		public ConditionsBind()
		{}

		/// <summary>
		/// Создаёт объект 'И/или/не'
		/// </summary>
		public ConditionsBind(ConditionType t)
		{
			type = t;
		}

		/// <summary>
		/// объекты
		/// </summary>
		private ArrayList items = new ArrayList();
	}
}
