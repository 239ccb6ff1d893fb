/*
 * An equatable list item with data, text, tooltip and child items that raises ItemChanged and can
 * be unselectable or filtered out.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts
{
	public interface IItem : IEquatable<IItem>
	{
		#region Properties

	    object Data { get; set; }

		string Text { get; set; }

	    string TooltipTitle { get; set; }

        IItemCollection Items { get; }

		#endregion

		#region Events

		event EventHandler ItemChanged;

		#endregion

        bool IsSelectable { get; set; }

        bool IsHiddenByFilter { get; set; }
	}
}
