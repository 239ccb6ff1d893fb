/*
 * Rewrites property-grid category names into the "&N. Name" form, where N is the name's index in
 * OrderOfCategories, and turns that prefix into left padding for display. CorrectCategory strips
 * any existing prefix, then looks the name up and adds it to the end of the list if it is new, so
 * the list grows as categories appear. An empty name gets order 100 and the default category.
 * OrderOfCategories must be set before CorrectCategory is called.
 */
namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
	public class CategoryManager
	{
		public const char NON_PRINTABLE_CHAR = '\u0009';

		private const string ORDER_FORMAT = "&{0}. {1}";
		private const int MAX_ORDER_COUNT = 100; // consider that MAX_ORDER is 3-digit number only, in other case DM Control Panel doesn't show corresponding properties.
		private const string ORDER_GROUP = "order";
		private static readonly System.Text.RegularExpressions.Regex _orderRegex =
			new System.Text.RegularExpressions.Regex("&(?<" + ORDER_GROUP + ">[0-9]+)\\. ");
		private static readonly string _otherCategory = RemoveOrderFormat(LocalizableResources.StringResources.PropertDescriptorWrapper_CategoryByDefault);

		private System.Collections.Generic.List<string> _orderOfCategories;

		public System.Collections.Generic.List<string> OrderOfCategories
		{
			get { return _orderOfCategories; }
			// Stores a new list of unprefixed names, so later appends do not change the caller's
			// list.
			set { _orderOfCategories = removeOrderFormat(value); }
		}

		public string CorrectCategory(string category)
		{
			var oldCategory = RemoveOrderFormat(category);
			int order = determineOrder(oldCategory);
			// For example, with ["General","Layout"], "&7. Layout" gives order 1 and returns "&1.
			// Layout", while "" gives "&100. " plus the default category.
			oldCategory = (order == MAX_ORDER_COUNT || order >= OrderOfCategories.Count) ? _otherCategory : OrderOfCategories[order];

			return addOrderFormat(oldCategory, order);
		}

		private int determineOrder(string category)
		{
			var order = OrderOfCategories.IndexOf(category);
			if (order == -1)
			{
				order = OrderOfCategories.Count;
				if (BaseUtils.Extensions.StringExtensions.IsNullOrEmpty(category))
				{
                    // Weird hack; other category is always last in the list.
					order = MAX_ORDER_COUNT;
				}
				else
				{
					OrderOfCategories.Add(category);
				}
			}
			return order;
		}

		private static System.Collections.Generic.List<string> removeOrderFormat(System.Collections.Generic.List<string> orderOfCategories)
		{
			return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(orderOfCategories, RemoveOrderFormat));
		}

		public static string RemoveOrderFormat(string category)
		{
			var oldOrderReg = _orderRegex.Match(category);
			if (oldOrderReg.Success)
			{
				// Replace removes every occurrence of the matched prefix text, not only the first.
				return category.Replace(oldOrderReg.Value, string.Empty);
			}
			else
			{
				return category;
			}
		}

		private string addOrderFormat(string category, int order)
		{
			return string.Format(ORDER_FORMAT, order, category);
		}

		public static string PadAndRemoveOrder(string category)
		{
			var categoryWithOrderInformtion = _orderRegex.Match(category);
			if (categoryWithOrderInformtion.Success)
			{
				int order;
				int.TryParse(categoryWithOrderInformtion.Groups[ORDER_GROUP].Value, out order);
				category = _orderRegex.Replace(category, string.Empty);
				// Lower orders get more leading tabs: order 3 adds 97 and order 100 adds none.
				category = category.PadLeft(category.Length + (MAX_ORDER_COUNT - order), NON_PRINTABLE_CHAR);
			}
			return category;
		}
	}
}
