/*
 * Map marker for macros that adds one flag to the base marker data: whether buttons are shown,
 * which defaults to true. The setter reports an update only on change, and Serialize appends the
 * flag after the base marker entries.
 */
using System;
using System.Runtime.Serialization;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map
{
	[Serializable]
	public class MacroMarker : Marker
	{
		public const string COMPONENT_TYPE = "Macro";

		private const string ENTRY_SHOW_BUTTONS = "show_buttons";

		private bool _showButtons = true;
		public bool ShowButtons
		{
			get
			{
				return _showButtons;
			}

			set
			{
				if (_showButtons != value)
				{
					_showButtons = value;
					this.OnUpdated(true);
				}
			}
		}

		public MacroMarker(string componentName)
			: base(componentName, COMPONENT_TYPE, Vector3.Zero)
		{
		}

		protected MacroMarker(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		protected override void Serialize(StreamingInfo info)
		{
			base.Serialize(info);

			info.Serialize(ENTRY_SHOW_BUTTONS, ref _showButtons);
		}
	}
}
