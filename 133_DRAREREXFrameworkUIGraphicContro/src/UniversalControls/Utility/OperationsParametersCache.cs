/*
 * Remembers the last value given for each operation parameter name in one static dictionary, so
 * editors for a parameter of the same name, on any device or operation, start from it.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility
{
	internal static class OperationsParametersCache
	{
		#region private fields

		private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		#endregion

		#region public methods 
		/// <summary>
		/// Returns the value so an editor getter can store it and hand it on in one call.
		/// </summary>
		public static object SetValue(IDeviceOperationParameter parameter, object value)
		{
			_values[parameter.Name] = value;
			return value ;
		}

		/// <summary>
		/// Returns null for a name with nothing stored.
		/// </summary>
		public static object GetValue(IDeviceOperationParameter parameter)
		{
			_values.TryGetValue(parameter.Name, out object result);
			return result;
		}
		#endregion
	}
}
