/*
 * Collects key/value diagnostic data in a Json.NET JObject and renders it as JSON text. Values are
 * converted with JToken.FromObject, while nested HelpText and IUIAHelpTextSupport values are added
 * as their own JSON objects, so help texts compose into a tree. Messages from AddError are held in
 * a separate list and written under an "[ERROR]" key each time the JSON is read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Framework.Utility.CustomUIA
{
	public class HelpText
	{
		public HelpText()
		{
			Clear();
		}

		public void Clear()
		{
			_jObject.RemoveAll();
			_errors.Clear();
		}

		/// <summary>
		/// По умолчанию Formatting.Indented
		/// </summary>
		public void SetDefaultFormatting(Formatting formatting)
		{
			_defaultFormatting = formatting;
		}

		public override string ToString()
		{
			return helpObject.ToString(_defaultFormatting);
		}

		public string ToString(Formatting formatting)
		{
			return helpObject.ToString(formatting);
		}

		public void AddValue(string key, HelpText value, bool overwritePresented = false)
		{
			// Passes the nested JObject rather than the HelpText itself, which addValueToJObject
			// would drop; a null value is stored as JSON null.
			addValueToJObject(key, value?.helpObject, overwritePresented);
		}

		public void AddValue(string key, IUIAHelpTextSupport value, bool overwritePresented = false)
		{
			addValueToJObject(key, value?.HelpText.helpObject, overwritePresented);
		}

		public void AddValue(string key, IEnumerable<HelpText> value, bool overwritePresented = false)
		{
			// Null items are skipped and the remaining objects are serialized as a JSON array.
			addValueToJObject(key, value?.Where(x => x != null).Select(x => x.helpObject), overwritePresented);
		}

		public void AddValue(string key, IEnumerable<IUIAHelpTextSupport> value, bool overwritePresented = false)
		{
			addValueToJObject(key, value?.Where(x => x != null).Select(x => x.HelpText.helpObject), overwritePresented);
		}

		/// <summary>
		/// A rectangle is stored as an object with Size and Location entries instead of being
		/// serialized directly.
		/// </summary>
		public void AddValue(string key, RectangleF value, bool overwritePresented = false)
		{
			var x =
			new Dictionary<string, object>
			{
				{ "Size", value.Size },
				{ "Location", value.Location }
			};

			addValueToJObject(key, x, overwritePresented);
		}

		public void AddValue(string key, object value, bool overwritePresented = false)
		{
			addValueToJObject(key, value, overwritePresented);
		}

		public void AddEmptyValue(string key)
		{
			addValueToJObject(key, null);
		}

		public void Append(HelpText ht)
		{
			if (ht == null)
				return;

			// Keys from ht replace equal keys here, and reading ht.helpObject also carries over
			// its "[ERROR]" entry when ht has errors.
			foreach (var pair in ht.helpObject)
			{
				helpObject[pair.Key] = pair.Value;
			}
		}

		public void Append(IUIAHelpTextSupport htSupported)
		{
			Append(htSupported.HelpText);
		}

		public void AddError(string msg)
		{
			_errors.Add(msg);
		}

		private void addValueToJObject(string key, object value, bool overwritePresented = false)
		{
			// A raw HelpText is dropped; the overloads pass its JObject instead.
			if (value is HelpText)
				return;

			// JObject.Add rejects a key that is already present, so repeated keys need
			// overwritePresented set.
			if (overwritePresented)
				_jObject.Remove(key);

			if (value == null)
			{
				_jObject.Add(key, null);
				return;
			}

			try
			{
				_jObject.Add(key, JToken.FromObject(value));
			}
			catch (Exception e)
			{
				// When conversion fails, the key still appears with the text "[ERROR]", and the
				// log message uses the value's ToString, which is itself guarded.
				string val;
				try { val = value.ToString(); } catch { val = "[ToString() ERROR]"; }
				Log.Error(e, "[UIA] Can not add to HelpText key \"" + key + "\" with value \"" + val + "\"");
				_jObject.Add(key, "[ERROR]");
			}
		}

		#region Fields

		private readonly JObject _jObject = new JObject();
		private readonly List<string> _errors = new List<string>();
		private Formatting _defaultFormatting = Formatting.Indented;

		#endregion

		#region Properties

		/// <summary>
		/// Конечный json-объект (возможно с описанными выше ошибками)
		/// </summary>
		private JObject helpObject
		{
			get
			{
				// Errors are rewritten into _jObject on every read, replacing any earlier
				// "[ERROR]" entry, so later AddError calls show up in the output.
				if (_errors.Any())
				{
					_jObject["[ERROR]"] = JToken.FromObject(_errors);
				}

				return _jObject;
			}
		}

		#endregion
	}
}
