/*
 * Holds the settings of each macro rule as plain objects and gives them one deep-copy routine.
 * GuiMacroBase.Clone makes a memberwise copy, then swaps in fresh lists through two virtual hooks.
 * ConditionSet exposes a rule's condition list and RuleSets exposes its nested rule branches; a
 * subclass opts into deep copying by overriding them. Each nested rule is cloned through the same
 * method, so a whole rule tree is copied recursively. Any field not reached through those hooks,
 * such as arrays, dictionaries, tuples and other lists, still points to the same object in the
 * original and the copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using Norvivio.Bl.Events;
using Norvivio.Bl.Logic;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules;
using TimeSpan = System.TimeSpan;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	/// <summary>
	/// Root of every rule type, with Clone as the one deep-copy entry point.
	/// </summary>
	public class GuiMacroBase : ICloneable
	{
		/// <summary>
		/// The base getter returns null and its setter discards the value, so Clone skips condition
		/// copying for any type that does not override this.
		/// </summary>
		public virtual List<MacroCondition> ConditionSet
		{
			get => null;
			set { }
		}

		/// <summary>
		/// Same null default as ConditionSet. Overrides return the branch lists in a fixed order,
		/// and Clone hands a list in that same order back to the setter.
		/// </summary>
		public virtual List<List<GuiMacroRule>> RuleSets
		{
			get => null;
			set { }
		}

		public virtual object Clone()
		{
			// MemberwiseClone runs no constructor or field initializers, so the copy starts by
			// sharing every list and reference field with the original until the steps below
			// replace some of them.
			var @base = MemberwiseClone() as GuiMacroBase;
			// Reads the original's list and writes a new one into the copy, so adding to or
			// removing from the copy's conditions does not touch the original's.
			if (ConditionSet != null)
				@base.ConditionSet = CopyConditions(ConditionSet);
			// GuiMacro's second condition list is copied here by type test because it is not
			// exposed through ConditionSet.
			if (@base is GuiMacro macro)
				macro.SecondConditions = CopyConditions(macro.SecondConditions);
			// Each branch is copied in order, so index 0 stays index 0 after assignment. For
			// example, a wait rule's EventRules comes back as EventRules and its TimeoutRules as
			// TimeoutRules.
			if (RuleSets != null)
				@base.RuleSets = RuleSets.Select(CopyRules).ToList();
			return @base;
		}

		/// <summary>
		/// Null entries stay null and every other entry is replaced by its own Clone result. A null
		/// list argument makes Select throw ArgumentNullException.
		/// </summary>
		public static List<MacroCondition> CopyConditions(List<MacroCondition> conditions) => new List<MacroCondition>(conditions.Select(cond => cond?.Clone()));

		/// <summary>
		/// Calls Clone on each rule, which recurses into that rule's own RuleSets, so nested
		/// branches at any depth are copied. Null entries are kept as null.
		/// </summary>
		public static List<GuiMacroRule> CopyRules(List<GuiMacroRule> rules) => rules.Select(rule => rule?.Clone() as GuiMacroRule).ToList();
	}

	public class GuiMacroRule : GuiMacroBase
	{
		/// <summary>
		/// Set once when the object is constructed. Because MemberwiseClone skips initializers, a
		/// cloned rule keeps the same Guid as its source.
		/// </summary>
		public Guid Guid = Guid.NewGuid();
	}

	public class ConditionsRule : GuiMacroRule, IConditionsRule
	{
		[Caption("Rules_Conditions")]
		public List<MacroCondition> Conditions { get; set; } = new List<MacroCondition>();

		/// <summary>
		/// Maps the base hook onto Conditions, so every ConditionsRule subclass gets its conditions
		/// deep-copied by Clone.
		/// </summary>
		public override List<MacroCondition> ConditionSet
		{
			get => Conditions;
			set => Conditions = value;
		}


		public string ConditionsString;
	}

	[Caption("Rules_Wait")]
	public class GuiMacroWaitTimeoutRule : GuiMacroRule
	{
		/// <summary>
		/// TimeSpan(0, 0, 5) is hours, minutes, seconds, so the default is 5 seconds.
		/// </summary>
		[Caption("Rules_Timeout")]
		public TimeSpan Timeout = new TimeSpan(0, 0, 5);
	}

	public class BreakExecutionRule : GuiMacroRule
	{
	}

	[Caption("Rules_WaitFinalizePrevious")]
	public class GuiMacroWaitAfterPreviousRule : GuiMacroRule
	{
		[Caption("Rules_Timeout")]
		public TimeSpan Timeout = new TimeSpan(0, 0, 5);

		public List<GuiMacroRule> Rules = new List<GuiMacroRule>();

		public List<GuiMacroRule> TimeoutRules = new List<GuiMacroRule>();

		/// <summary>
		/// Index 0 is Rules and index 1 is TimeoutRules. The getter builds a new outer list each
		/// call, but the inner lists are the live fields, so editing them changes this rule.
		/// </summary>
		public override List<List<GuiMacroRule>> RuleSets
		{
			get => new List<List<GuiMacroRule>> { Rules, TimeoutRules };
			set
			{
				// Assumes at least two entries. A shorter list makes the indexer throw
				// ArgumentOutOfRangeException.
				Rules = value[0];
				TimeoutRules = value[1];
			}
		}

	}

	[Caption("Rules_Wait")]
	public class GuiMacroWaitRule : ConditionsRule
	{
		/// <summary>
		/// Defaults to 30 seconds, longer than the 5-second default of the other wait rules.
		/// </summary>
		[Caption("Rules_Timeout")]
		public TimeSpan Timeout = new TimeSpan(0, 0, 30);

		public List<GuiMacroRule> EventRules = new List<GuiMacroRule>();

		public List<GuiMacroRule> TimeoutRules = new List<GuiMacroRule>();

		/// <summary>
		/// Besides these two branches, this rule also inherits Conditions from ConditionsRule, so
		/// Clone copies both.
		/// </summary>
		public override List<List<GuiMacroRule>> RuleSets
		{
			get => new List<List<GuiMacroRule>> { EventRules, TimeoutRules };
			set
			{
				EventRules = value[0];
				TimeoutRules = value[1];
			}
		}
	}

	[Caption("Rules_CheckArmState")]
	public class GuiCheckCameraArmStateRule : GuiMacroRule
	{
		[Caption("Rules_Camera")]
		public string Camera;

		public List<GuiMacroRule> SuccessRules = new List<GuiMacroRule>();

		public List<GuiMacroRule> FailureRules = new List<GuiMacroRule>();

		public override List<List<GuiMacroRule>> RuleSets
		{
			get => new List<List<GuiMacroRule>> { SuccessRules, FailureRules };
			set
			{
				// A list with fewer than two entries leaves both branches unchanged instead of
				// throwing, unlike the other RuleSets setters here.
				if (value.Count < 2)
					return;
				SuccessRules = value[0];
				FailureRules = value[1];
			}
		}
	}

	[Caption("Rules_CheckArchiveRecord")]
	public class GuiCheckArchiveRecordRule : GuiMacroRule
	{
		[Caption("Rules_Camera")]
		public string Camera;

		[Caption("AutomaticRule_RecordToArchive_RecordInArchiveFieldName")]
		public string Archive;

		/// <summary>
		/// TimeSpan(0, 1, 0) means a default depth of one minute.
		/// </summary>
		[Caption("Rule_CheckDepth")]
		public TimeSpan CheckDepth = new TimeSpan(0, 1, 0);

		public List<GuiMacroRule> SuccessRules = new List<GuiMacroRule>();

		public List<GuiMacroRule> FailureRules = new List<GuiMacroRule>();

		public override List<List<GuiMacroRule>> RuleSets
		{
			get => new List<List<GuiMacroRule>> { SuccessRules, FailureRules };
			set
			{
				SuccessRules = value[0];
				FailureRules = value[1];
			}
		}
	}

	/// <summary>
	/// Inherits the camera, archive, check depth and both branches unchanged; only the type and
	/// caption differ.
	/// </summary>
	[Caption("Rules_CheckArchiveProtectedRecord")]
	public class GuiCheckArchiveProtectedRecordRule : GuiCheckArchiveRecordRule { }

	[Caption("Rules_Arm")]
	public class GuiArmRule : GuiMacroRule
	{
		/// <summary>
		/// The array is shared between a rule and its clone, since Clone does not copy it.
		/// Subclasses below inherit it too.
		/// </summary>
		[Caption("Rules_Camera")]
        public string[] Camera;
	}

	/// <summary>
	/// Carries exactly the same data as GuiArmRule; only the type tells the two actions apart.
	/// </summary>
	[Caption("Rules_Disarm")]
	public class GuiDisarmRule : GuiArmRule { }

	/// <summary>
	/// Deriving from GuiArmRule also gives this rule the inherited Camera array.
	/// </summary>
	[Caption("Rules_ShowMap")]
	public class GuiShowMapLayoutRule : GuiArmRule
	{
		public string Role;

		public bool ExecuteOnInitiator;

		public int MonitorNumber;

		public Guid MapId;

		/// <summary>
		/// The tuple reference is shared by clones. Tuple is immutable, so the sharing cannot leak
		/// edits.
		/// </summary>
		public Tuple<PointF, uint> GeoPosition;
	}

	[Caption("Rules_OpenCameraLayout")]
	public class GuiOpenCameraLayoutRule : GuiArmRule
	{
		[Caption("Rules_OpenCameraLayout_ViewMode")]
		public OpenCameraViewMode Mode;

		public string Role;

		public bool ExecuteOnInitiator;

		public string DomainName;

		public int MonitorNumber;
	}

	[Caption("Rules_OpenLayout")]
	public class GuiOpenLayoutRule : GuiMacroRule
	{
		public string Layout;

		public string Role;

		public bool ExecuteOnInitiator;

		public int MonitorNumber;

		public string DomainName;
	}

	[Caption("Rules_RestoreLayout")]
	public class GuiRestoreLayoutRule : GuiMacroRule
	{
		public int MonitorNumber;

		public string Role;

		public bool ExecuteOnInitiator;
	}

	[Caption("MenuItem_StartListing")]
	public class GuiStartSlideshowRule : GuiMacroRule
	{
		public int MonitorNumber;

		public int SlideshowNumber;

		public string Role;

		public bool ExecuteOnInitiator;
	}

	[Caption("MenuItem_StopListing")]
	public class GuiStopSlideshowRule : GuiMacroRule
	{
		public int MonitorNumber;

		public string Role;

		public bool ExecuteOnInitiator;
	}

	[Caption("MacroRulesView_RunMacroRuleView")]
	public class GuiRunMacroRule : ConditionsRule
	{
		public string Macro;
	}

	[Caption("AutomaticRule_RunProgram")]
	public class GuiProgramRule : GuiMacroRule
	{
		[Caption("AutomaticRule_RunProgram_ExePath")]
		public string Command;

		public string Arguments;

		public string Role;

		public bool ExecuteOnInitiator;
	}

	/// <summary>
	/// Adds only a server name to the inherited command, arguments, role and initiator settings.
	/// </summary>
	[Caption("AutomaticRule_RunProgramServer")]
	public class GuiProgramServerRule : GuiProgramRule
	{
		[Caption("HostStatusInfoPresenter_HostName")]
		public string Server;
	}

	[Caption("AutomaticRule_SwitchingRelay")]
	public class GuiRelayRule : ConditionsRule
	{
		[Caption("AutomaticRule_SwitchingRelay_SwitchRelayFieldName")]
		public string Relay;

		public SwitchRelayAction.Types.SwitchDirective Effect;
	}

	[Caption("MacroRulesView_CancelAlertRuleView")]
	public class GuiCancelAlertRule : ConditionsRule
	{
		public string[] Zone;

		public CloseAlertAction.Types.Resolution Resolution;
	}

	/// <summary>
	/// Shared base for the record and alert rules: cameras, archive, pre-record time and frame
	/// rate, plus conditions through ConditionsRule.
	/// </summary>
	public abstract class BaseGuiRecordRule : ConditionsRule
	{
		[Caption("Rules_Camera")]
		public string[] Camera;

		[Caption("AutomaticRule_RecordToArchive_RecordInArchiveFieldName")]
		public string Archive;

		[Caption("ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_BufferingTimeProperty")]
		public TimeSpan PreRecord;

		[Caption("ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_CustomFrameRateProperty")]
		public float Fps;
	}

	[Caption("AutomaticRule_RecordToArchive")]
	public class GuiRecordRule : BaseGuiRecordRule, ICancellableRule, IConditionsRule
	{
		/// <summary>
		/// Declared as a property, while GuiVoiceOnClientStartRule keeps its CancelTimeout as a
		/// field and does not list ICancellableRule.
		/// </summary>
		[Caption("Rules_StopAfter")]
		public TimeSpan CancelTimeout { get; set; }

		public bool TimeoutOrCondition { get; set; }
	}

	[Caption("MacroGenerateAlert")]
	public class GuiAlertRule : BaseGuiRecordRule
	{
		[Caption("AutomaticRule_RecordToArchive_ArchiveRecordModeFieldName")]
		public RecordToArchiveMode AlertMode;

		[Caption("AutomaticRule_RecordToArchive_WriteToArchiveBeforeName")]
		public TimeSpan AlertOffset;

		public bool IsRandom;

		[Caption("Rules_AlertPriority")]
		public EAlertPriority Priority;

		/// <summary>
		/// This list and RequiredComment are not copied by Clone, so a cloned alert rule shares
		/// them with its source.
		/// </summary>
		[Caption("Rules_AlertUserRoles")]
		public List<string> UserRoles;

		[Caption("AlertTimeoutSettingsEditor_RequiredComment")]
		public List<AlertState.Types.ESeverity> RequiredComment;

		/// <summary>
		/// The value is a whole number of seconds, unlike the TimeSpan settings elsewhere.
		/// </summary>
		[Caption("AlertTimeoutSettingsEditor_AlertPendingMaxTimeInSecondsGroupBox")]
		public int PendingMaxTimeSeconds;
	}

	[Caption("MacroChangeDetectorState")]
	public class GuiDetectorStateRule : GuiMacroRule
	{
		[Caption("MacroChangeDetectorState_Detector")]
		public string Service;

		[Caption("MacroChangeDetectorState_Action")]
		public bool Enable;
	}

	[Caption("AutomaticRule_VoiceOnServerNotification")]
	public class GuiVoiceOnServerRule : ConditionsRule, ICancellableRule, IConditionsRule
	{
		[Caption("AutomaticRule_VoiceNotification_SpeakerNotifierFieldName")]
		public string Notifier;

		[Caption("AutomaticRule_VoiceNotification_AudioSource")]
		public string AudioSource;

		[Caption("Rules_StopAfter")]
		public TimeSpan CancelTimeout { get; set; }

		public bool TimeoutOrCondition { get; set; }
	}

	[Caption("AutomaticRule_VoiceFromClientNotification")]
	public class GuiVoiceFromClientStartRule : GuiMacroRule
	{
		[Caption("AutomaticRule_VoiceNotification_SpeakerNotifierFieldName")]
		public string ServerSpeaker;

		[Caption("AutomaticRule_VoiceFromClientNotification_MicName")]
		public ClientMicrophone ClientMic;

		[Caption("AutomaticRule_VoiceFromClientNotification_Sensivity")]
		public byte Sensivity;
	}

	[Caption("AutomaticRule_StopVoiceFromClientNotification")]
	public class GuiVoiceFromClientStopRule : GuiMacroRule
	{
		[Caption("AutomaticRule_VoiceNotification_SpeakerNotifierFieldName")]
		public string ServerSpeaker;

		[Caption("AutomaticRule_VoiceFromClientNotification_MicName")]
		public ClientMicrophone ClientMic;
	}

	[Caption("AutomaticRule_Acfa_PerformAction")]
	public class GuiAcfaPerformActionRule : GuiMacroRule
	{
		public string Component;

		public string ActionId;

		public AcfaPerformAction.Types.Parameter[] Parameters;
	}

	[Caption("AutomaticRule_VoiceOnClientStartNotification")]
	public class GuiVoiceOnClientStartRule : GuiMacroRule
	{
		[Caption("AutomaticRule_VoiceNotification_SpeakerNotifierFieldName")]
		public string ClientSpeaker;

		[Caption("(*.mp3, *.wav, *.mkv, *.avi)")]
		public string MediaFile;

		public string Role;

		public bool ExecuteOnInitiator;

		[Caption("Rules_StopAfter")]
		public TimeSpan CancelTimeout;
	}

	[Caption("AutomaticRule_VoiceOnClientStopNotification")]
	public class GuiVoiceOnClientStopRule : GuiMacroRule
	{
		[Caption("AutomaticRule_VoiceNotification_SpeakerNotifierFieldName")]
		public string ClientSpeaker;

		[Caption("Rules_StopAfter")]
		public TimeSpan CancelTimeout;
	}

	/// <summary>
	/// Inherits the export settings and Conditions from GuiBaseExportRule, so Clone deep-copies its
	/// conditions but shares the Camera and Tracks arrays.
	/// </summary>
	[Caption("AutomaticRule_SendEmail")]
	public class GuiMailRule : GuiBaseExportRule
	{
		[Caption("AutomaticRule_SendEmail_SmtpNotifierName")]
		public string Notifier;

		[Caption("AutomaticRule_SendEmail_EmailTextFieldName")]
		public string Text;

		[Caption("AutomaticRule_SendEmail_SubjectFieldName")]
		public string Subject;

		[Caption("AutomaticRule_SendEmail_To")]
		public string To;

		[Caption("AutomaticRule_VoiceNotification_DurationFieldName")]
		public TimeSpan Span;

		[Caption("AutomaticRule_SendEmail_AllInOne")]
		public bool AllInOne;
	}

	[Caption("AutomaticRule_SendPushNotification")]
	public class GuiPushRule : GuiBaseExportRule
	{
		[Caption("AutomaticRule_SendPushNotification_Title")]
		public string Title;

		[Caption("AutomaticRule_SendPushNotification_Subtitle")]
		public string Subtitle;

		[Caption("AutomaticRule_SendPushNotification_Body")]
		public string Body;

		[Caption("AutomaticRule_SendEmail_To")]
		public string To;

		[Caption("AutomaticRule_VoiceNotification_DurationFieldName")]
		public TimeSpan Span;

		[Caption("AutomaticRule_PushEvent_AllInOne")]
		public bool AllInOne;
	}

	[Caption("AutomaticRule_GoToPreset")]
	public class GuiPresetRule : GuiMacroRule
	{
		[Caption("AutomaticRule_GoToPreset_TelemetryNameFieldName")]
		public string Telemetry;

		[Caption("AutomaticRule_GoToPreset_PresetNumberFieldName")]
		public int PresetIndex;

		public int Speed;

		public int Priority;

		public TimeSpan KeepTime;
	}

	[Caption("AutomaticRule_PtzTour")]
	public class GuiTourRule : GuiMacroRule
	{
		[Caption("AutomaticRule_PtzTour_CommandFieldName")]
		public GotoPTZTourAction.Types.TourCommand Command;

		[Caption("AutomaticRule_GoToPreset_TelemetryNameFieldName")]
		public string Telemetry;

		[Caption("AutomaticRule_PtzTour_TourNameFieldName")]
		public string TourName;

		public int Priority;

		public TimeSpan KeepTime;
	}

	[Caption("MacroRulesView_WebActionRuleView")]
	public class GuiWebActionRule : GuiMacroRule
	{
		public WebQueryAction.Types.EAuthMethod Auth;
		public WebQueryAction.Types.EQueryMethod Method;
		public WebQueryAction.Types.EQueryProto Proto;
		public string Host;
		public uint Port;
		public string Path;
		/// <summary>
		/// Clone leaves the dictionary shared, so editing headers on a copied rule also changes the
		/// original.
		/// </summary>
		public IDictionary<string, string> Headers;
		public string Body;
		public string Login;
		public string Password;
		public string Token;
	}

	/// <summary>
	/// Conditions come from ConditionsRule and are deep-copied by Clone. The Camera and Tracks
	/// arrays are shared with clones.
	/// </summary>
	public class GuiBaseExportRule : ConditionsRule
	{
		[Caption("Rules_ExportAgent")]
		public string Agent;

		[Caption("Rules_Camera")]
		public string[] Camera;

		[Caption("Rules_Archive")]
		public string Archive;

		[Caption("Rules_Offset")]
		public TimeSpan Offset;

		[Caption("FileBrowser_FileNameColumnHeader_Text")]
		public string FileName;

		[Caption("MessageBoardEditor_Rules_Comment")]
		public string Comment;

		[Caption("ArchiveExport_AdvancedFormatSettings_Tracks")]
		public string[] Tracks;
	}

	[Caption("Rules_VideoExport")]
	public class GuiExportRule : GuiBaseExportRule
	{
		[Caption("AutomaticRule_VoiceNotification_DurationFieldName")]
		public TimeSpan Duration;

		[Caption("Rules_TimeZone")]
		public string TimeZone;

		public MaskingPrivacy MaskingPrivacy;

		public bool HighlightAreas;

		public ZoneOrDurationPropertyView.Modes Mode;
	}

	/// <summary>
	/// Identical data to GuiExportRule; only the type and caption differ.
	/// </summary>
	[Caption("MacroRulesView_ReplicationRuleView")]
	public class GuiReplicationRule : GuiExportRule { }

	/// <summary>
	/// Runs one of a camera's archive search queries for a role (SearchArchiveRuleView; stored as
	/// SearchArchiveRuleData by MacroTreeTransformer).
	/// </summary>
	[Caption("Rules_SearchArchive")]
	public class GuiSearchArchiveRule : GuiMacroRule
	{
		public string Camera;

		public string Query;

		public string Role;

		public bool ExecuteOnInitiator;
	}
}
