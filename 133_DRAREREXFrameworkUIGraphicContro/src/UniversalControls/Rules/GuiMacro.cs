using System;
using System.Collections.Generic;
using Norvivio.Bl.Logic;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	/// <summary>
	/// A macro as the rules editor shows it (MacroTreeTransformer makes it from a MacroConfig and back): how it starts,
	/// its conditions, the second conditions its counter rules read, and its rules.
	/// </summary>
	public class GuiMacro : GuiMacroBase, ISupportEditingStatus
	{
		public enum MacroType
		{
			MACRO,
			BY_EVENT,
			CONTINUOUS,
			DETECTOR_RULE,
			// older contract's name, for its callers (111 DomainMacrosBuilder: the macros tab's scripts group)
			SCRIPT
		}

		public enum StartMode
		{
			DISABLED,
			ENABLED,
			TIMEZONE
		}

		/// <summary>
		/// The shortest heartbeat of a continuous macro the editor (MacroActionsPanel) lets be set: one second, the
		/// smallest step of its time field.
		/// </summary>
		public static readonly TimeSpan MINIMUM_HEARTBEAT = TimeSpan.FromSeconds(1);

		public Guid Id { get; set; }
		public string Name { get; set; }
		public MacroType Type { get; set; }
		public StartMode Mode { get; set; }
		public string TimeZone { get; set; }
		public bool OnlyIfArmed { get; set; }
		/// <summary>
		/// The zone access point of a detector rule.
		/// </summary>
		public string Camera { get; set; }
		public bool IsAddToMenu { get; set; }
		public string[] CameraBindings { get; set; }
		public TimeSpan Heartbeat { get; set; }
		public bool IsRandom { get; set; }

		public List<MacroCondition> Conditions { get; set; } = new List<MacroCondition>();
		public List<MacroCondition> SecondConditions { get; set; } = new List<MacroCondition>();
		public List<GuiMacroRule> EventRules { get; set; } = new List<GuiMacroRule>();
		/// <summary>
		/// The start conditions as their view last described them (IMacroConditions).
		/// </summary>
		public string ConditionsString { get; set; }

		public override List<MacroCondition> ConditionSet
		{
			get => Conditions;
			set => Conditions = value;
		}

		public override List<List<GuiMacroRule>> RuleSets
		{
			get => new List<List<GuiMacroRule>> { EventRules };
			set => EventRules = value[0];
		}

		private bool _isModified;
		private bool _isValid = true;

		/// <summary>
		/// Set by the macro editor (MacroActionsPanel) on each edit, and cleared once the macro is saved or restored.
		/// </summary>
		public bool IsModified
		{
			get => _isModified;
			set
			{
				_isModified = value;
				CallHelper.Call(this, EditingStatusChanged);
			}
		}

		/// <summary>
		/// The macro editor's verdict on the macro's rules.
		/// </summary>
		public bool IsValid
		{
			get => _isValid;
			set
			{
				_isValid = value;
				CallHelper.Call(this, EditingStatusChanged);
			}
		}

		public event EventHandler EditingStatusChanged;

		/// <summary>
		/// Invalid before changed, as ScriptDataSource; assignments are ignored, the status follows the flags.
		/// </summary>
		public EditingStatus EditingStatus
		{
			get => !IsValid ? EditingStatus.Invalid : IsModified ? EditingStatus.Changed : EditingStatus.Unchanged;
			set { }
		}

		/// <summary>
		/// The macro as it was when SaveCopy last ran: what cancelling the edits returns to.
		/// </summary>
		public GuiMacro SavedCopy { get; private set; }

		public void SaveCopy()
		{
			SavedCopy = (GuiMacro)Clone();
		}

		/// <summary>
		/// Made in the macros tab (111 ProgrammingController) and not yet on the server: applying adds it.
		/// </summary>
		public bool IsNew { get; set; }

		/// <summary>
		/// Removed in the macros tab: applying deletes it on the server, cancelling keeps it.
		/// </summary>
		public bool IsDeleted { get; set; }
	}
}
