using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

namespace DRAREREX.System.Configuration.Controllers
{
	#region Helper classes for sorting

	/// <summary>
	/// Compares DisplayIDs of configurables 
	/// </summary>
	internal class DisplayTextComparer: IComparer<String>
	{
		/// <summary>
		/// Delegates to CompareStatic so instance and static comparisons always agree.
		/// </summary>
		public int Compare(String xDisplayText, String yDisplayText)
		{
			return CompareStatic(xDisplayText, yDisplayText);
		} // Compare(String xDisplayText, String yDisplayText)

		/// <summary>
		/// Both texts are parsed into DisplayId values and compared by DisplayId ordering, not by
		/// plain string order.
		/// </summary>
		public static int CompareStatic(String xDisplayText, String yDisplayText)
		{
			DisplayId xDisplayId = new DisplayId(xDisplayText);
			DisplayId yDisplayId = new DisplayId(yDisplayText);

			return xDisplayId.CompareTo(yDisplayId);
		} // CompareStatic(String xDisplayText, String yDisplayText)
	} // class DisplayTextComparer
	#endregion

	#region Class for sorting list of IDisplayableObject

	/// <summary>
	/// Compares Configurable objects
	/// </summary>
	internal class DisplayableObjectComparer: IComparer<IDisplayableObject>
	{
		/// <summary>
		/// Compares two objects. Sorting rules:
		/// 1. DisplayableObjectType (that usually means a specific sorting for each different type of configurations).
		/// 2. DisplayText
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public int Compare(IDisplayableObject x, IDisplayableObject y)
		{
			if (ReferenceEquals(x, y))
				return 0;
			if (x == null)
				return -1;
			if (y == null)
				return 1;

			//first of all sort by supported objectType
			int result = x.Type.CompareTo(y.Type);
			// A difference in type decides the order before any id or text is looked at.
			if (result != 0)
				return result;

			// DisplaySid is missing for Accesses and Limits
			if ( x.Type != DisplayableObjectType.Accesses && x.Type != DisplayableObjectType.DurationLimit )
			{

				//then sort by DisplayId
				result = x.DisplayId.CompareTo(y.DisplayId);
				// Equal DisplayIds fall through to the text comparison as a tie-breaker.
				if (result != 0)
					return result;
			}

			//then sort by DisplayText
			return DisplayTextComparer.CompareStatic(x.FullDisplayName, y.FullDisplayName);
		} // Compare(IDisplayableObject x, IDisplayableObject y)
	} // class DisplayableObjectComparer

	#endregion

	/// <summary>
	/// Extension helpers for ordering tree nodes the same way configurable objects are ordered.
	/// </summary>
	internal static class ExtensionTreeNodes
	{
		public static IOrderedEnumerable<TreeNode> OrderByDisplayableObjectComparer(this IEnumerable<TreeNode> nodes)
		{
			// Nodes whose Tag is not an IConfigurableObject yield a null key, which the comparer
			// receives as is.
			return nodes.OrderBy(childNode => childNode.Tag as IConfigurableObject, new DisplayableObjectComparer());
		}
	} // class ExtensionTreeNodes
} // namespace DRAREREX.System.Configuration.Controllers
