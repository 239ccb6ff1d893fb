using System.Collections.Generic;
using System.Reflection;

namespace DRAREREX.Framework.UI.GraphicControls.Dialog
{
	/// <summary>
	/// Reflection over the type of the object it is made for (OverlayTextSettingsDialog lists the named colours
	/// through it).
	/// </summary>
	public class ReflectionHelper
	{
		private readonly object _target;

		public ReflectionHelper(object target)
		{
			_target = target;
		}

		/// <summary>
		/// The public static properties of the object's type, its bases' included.
		/// </summary>
		public IEnumerable<PropertyInfo> GetStaticProperties()
		{
			return _target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
		}
	}
}
