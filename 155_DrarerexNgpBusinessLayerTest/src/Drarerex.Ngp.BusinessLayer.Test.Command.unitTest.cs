/*
 * A base class for test commands that block until an asynchronous operation signals completion or
 * a timeout expires, plus static helpers for reading, writing, saving and updating a component's
 * ISettings. Derived commands implement Invoke and can use WaitCompletion and onCompleted, which
 * share one AutoResetEvent. The timeout comes from the constructor, with 0 meaning the 30-second
 * default. Settings are always reached in two steps: the property descriptor is found by name in
 * SettingsDescriptor.Properties, then used as the key into PropertiesValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

using Drarerex.Ngp.BusinessLayer;
using garvito.ngp.Common;
using Drarerex.Ngp.BusinessLayer.Configuration;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace Drarerex.Ngp.BusinessLayer.Test
{
	abstract class Command : IDisposable
	{
		#region Fields

		protected const ushort DEFAULT_PORT = 80;
		protected const string DEFAULT_IP = "127.0.0.1";
		protected const int OPERATION_TIMEOUT_MILLISECONDS = 30 * 1000;

		private int _millisecondsTimeout;

		/// <summary>
		/// An AutoResetEvent resets itself after releasing one waiter, so each onCompleted call
		/// satisfies exactly one WaitCompletion; a Set made before the wait leaves the event
		/// signaled and the wait returns at once.
		/// </summary>
		private AutoResetEvent _completeEvent = new AutoResetEvent(false);
		protected IHost _host;

		#endregion

		#region Constructors

		protected Command(IHost host)
			: this(host, 0)
		{
		}

		protected Command(IHost host, int millisecondsTimeout)
		{
			_host = GuardBl.ArgumentNotNull(host, "host");
			// A timeout of 0 means the default, so Command(host) waits 30000 ms while
			// Command(host, 5000) waits 5000 ms; any other value, including -1 (infinite for
			// WaitOne), is kept as given.
			_millisecondsTimeout = millisecondsTimeout != 0 ? millisecondsTimeout : OPERATION_TIMEOUT_MILLISECONDS;
		}

		#endregion

		#region Command impl

		public abstract bool Invoke();

		#endregion

		#region Protected implementation

		protected bool WaitCompletion()
		{
			// Returns true if onCompleted was signaled within the timeout and false if the timeout
			// ran out first.
			return _completeEvent.WaitOne(_millisecondsTimeout, false);
		}

		protected virtual void onCompleted()
		{
			_completeEvent.Set();
		}

		#endregion

		#region Static fonctions

		public static T GetValue<T>(ISettings settings, string name)
		{
			try
			{
				// A name missing from either lookup raises KeyNotFoundException, which is
				// registered with the name and rethrown; a stored value of another type raises
				// InvalidCastException from the cast.
				return (T)settings.PropertiesValue[settings.SettingsDescriptor.Properties[name]].Value;
			}
			catch (KeyNotFoundException ex)
			{
				GuardBl.RegisterException(ex, name + " not found.");
				throw;
			}
			catch (Exception)
			{
				throw;
			}
		}

		public static void SetValue(ISettings settings, string name, object value)
		{
			SetValue(settings, name, value, false);
		}

		public static void SetValue(ISettings settings, string key, object value, bool ifValueNotEmpty)
		{
			if (ifValueNotEmpty)
			{
				// With ifValueNotEmpty set, null and "" leave the property unchanged: SetValue(s,
				// "X", "", true) does nothing, while SetValue(s, "X", "", false) stores "".
				if (value == null || (value is string && object.Equals(value, string.Empty)))
				{
					return;
				}
			}
			try
			{
				settings.PropertiesValue[settings.SettingsDescriptor.Properties[key]].Value = value;
			}
			catch (KeyNotFoundException ex)
			{
				garvito.ngp.Common.GuardBl.RegisterException(ex, key + " not found.");
				throw;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// This will save the value of the component's ISettings.
		/// See each solution of the different components for each name of the properties.
		/// </summary>
		/// <param name="component"></param>
		public static void Save(INamedComponent component)
		{
			IConfigurable configurableComponent = component as IConfigurable;
			if (configurableComponent == null)
			{
				throw new ArgumentException("The component should implement IConfigurable interface.", "component");
			}
			// Both checks throw ArgumentException before anything is written; Update below follows
			// the same steps but ends with Update instead of Save.
			ISettings settings = configurableComponent.GetSettings();
			if (settings == null)
			{
				throw new ArgumentException("The component should get ISettings instance through  IConfigurable interface.", "component");
			}
			settings.Save();
		}

		/// <summary>
		/// This will update the value of the component's ISettings.
		/// See each solution of the different components for each name of the properties.
		/// </summary>
		/// <param name="component"></param>
		public static void Update(INamedComponent component)
		{
			IConfigurable configurableComponent = component as IConfigurable;
			if (configurableComponent == null)
			{
				throw new ArgumentException("The component should implement IConfigurable interface.", "component");
			}
			ISettings settings = configurableComponent.GetSettings();
			if (settings == null)
			{
				throw new ArgumentException("The component should get ISettings instance through  IConfigurable interface.", "component");
			}
			settings.Update();
		}

		public static void dumpISettings(ISettings settings)
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<ISettingsProperty, ISettingsPropertyValue> settingsProperty in settings.PropertiesValue)
			{
				string name = settingsProperty.Key.Name;
				object value = settingsProperty.Value.Value;
				sb.AppendFormat("{0} = ", name);
				// Strings are IEnumerable but are excluded here, so they print whole; an int[] {
				// 1, 2 } under name X is formatted as "X = {1 2 };".
				if (value is System.Collections.IEnumerable && !(value is string))
				{
					sb.Append("{");
					foreach (object o in (value as System.Collections.IEnumerable))
					{
						sb.AppendFormat("{0} ", o);
					}
					sb.Append("};\n");
				}
				else
				{
					sb.AppendFormat("{0};\n", value);
				}
			}
		}

		#endregion
		#region Dispose

		public void Dispose()
		{
		}

		#endregion
	}
}
