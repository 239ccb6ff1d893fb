/*
 * Maps widget types to style actions and can chain to a parent style. Get first tries the exact
 * type on this style and then on each ancestor. If nothing matches, it retries with each base type
 * up to UniversalWidget and returns null if none is found.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
	public class Style
	{
		public Style Parent { get; set; }

		private readonly Dictionary<Type, Delegate> _actions = new Dictionary<Type, Delegate>();

		public Style Set<TChild>(Action<TChild> action)
			where TChild : UniversalWidget
		{
			// Setting the same type again replaces the earlier action.
			_actions[typeof(TChild)] = action;
			return this;
		}

		public Delegate Get(Type childType)
		{
			while (true)
			{
				Delegate action;
				if (getExact(childType, out action))
					return action;

				if (childType == typeof(UniversalWidget))
					return null;

				childType = childType.BaseType;
			}
		}

		private bool getExact(Type childType, out Delegate action)
		{
			return _actions.TryGetValue(childType, out action) ||
					(hasParent && Parent.getExact(childType, out action));
		}

		/// <summary>
		/// Calls with false always end in null, so the result is this style when canReturnSelf is
		/// true and null otherwise.
		/// </summary>
		public Style GetChildStyle(bool canReturnSelf = true)
		{
			var style = hasParent ? Parent.GetChildStyle(false) : null;

			return style ?? (canReturnSelf ? this : null);
		}

		private bool hasParent { get { return Parent != null; } }
	}
}
