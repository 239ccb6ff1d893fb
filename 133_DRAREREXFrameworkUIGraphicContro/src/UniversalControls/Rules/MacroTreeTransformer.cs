/*
 * Converts macro configuration in both directions: between stored model objects (MacroConfig,
 * MacroRule trees and action messages) and the GuiMacro and GuiMacroRule view objects the UI
 * edits. ToView reads the mode and conditions, then walks nested timeout, after, wait, check and
 * action rules recursively through convert, turning each action into a view rule via a table keyed
 * by exact type. ToModel walks the same shape back through a second table. Client-side actions
 * travel as GuiAction entries whose Id is one of the lowercase GUID-string constants and whose
 * Data is serialized parameters, read by GuiActionDataParser in either serialized or
 * pipe-separated form. Camera lists are folded into plain, GroupAction or GroupActionEx wrappers
 * and unfolded on the way back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Events;
using Norvivio.Bl.Logic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.Utility;
using Action = Norvivio.Bl.Logic.Action;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    /// <summary>
    /// Holds two type-keyed conversion tables, a legacy data parser and the root container, all set
    /// once in the constructor and not changed afterwards, so one instance can convert any number
    /// of macros in turn.
    /// </summary>
    public class MacroTreeTransformer
    {
        /// <summary>
        /// GUID strings written to GuiAction.Id for client-side actions. createGuiActionRule and
        /// the legacy parser lowercase the stored id before comparing it with these constants, so
        /// every constant must stay lowercase or it will never match. The eight camera-open ids
        /// each pair with one OpenCameraViewMode value, in createOpenCameraLayoutAction and back
        /// again in createGuiActionRule.
        /// </summary>
        public const string LAYOUT_CAMERA_RULE_ID_SELECT = "ddadb4d9-280d-4d99-9cb5-e446b6e4ac1a";

        public const string LAYOUT_CAMERA_RULE_ID_ZOOM_IN = "5abf3151-6eb7-44d5-9454-a6d71f394524";

        public const string LAYOUT_CAMERA_RULE_ID_ZOOM_OUT = "66eae80e-d990-4cb1-99c0-6dfff9e3a371";

        public const string LAYOUT_CAMERA_RULE_ID_MAP = "77d4fa78-caba-4f1b-b371-89e5ab356fcd";

        public const string LAYOUT_CAMERA_RULE_ID_IMMERSION = "8a886dca-12e6-4d36-bee4-1a77f6713618";

        /// <summary>
        /// Despite its camera prefix, this id is kept out of the camera-open set. Its Data is
        /// SearchArchiveRuleData rather than ClientLayoutActionData, and no OpenCameraViewMode maps
        /// to it.
        /// </summary>
        public const string LAYOUT_CAMERA_RULE_ID_SEARCH_ARCHIVE = "2e0f4836-a097-4a11-b2df-6469492534d6";

        public const string LAYOUT_CAMERA_RULE_ID_ARCHIVE = "92048694-b615-45eb-98bc-86480a04a97a";

        public const string LAYOUT_CAMERA_RULE_ID_MARK = "89897d07-d657-4dad-b956-c94be23b43de";

        public const string LAYOUT_CAMERA_RULE_ID_UN_MARK = "3543169d-7921-407c-ba61-f1e1dbe6ee16";

        /// <summary>
        /// Data under this id carries a map identifier that createGuiActionRule reads with
        /// Guid.Parse. The legacy pipe parser has no branch for this id, so pipe-format data under
        /// it reaches the throwing fallback.
        /// </summary>
        public const string LAYOUT_OPEN_MAP_RULE_ID = "eb22d3b0-68cd-43ad-a9b9-590f1452204c";

        public const string LAYOUT_START_SLIDE_SHOW_RULE_ID = "36bb27a4-0fdb-4bee-b7c7-f3d5715d986e";

        public const string LAYOUT_STOP_SLIDE_SHOW_RULE_ID = "b90aa52d-0370-45ac-aafe-ecd82ca200c1";

        public const string LAYOUT_RULE_ID = "b359dd40-3fb6-4db0-9623-0d477f790808";

        public const string LAYOUT_RESTORE_RULE_ID = "e45a9fae-db61-49a6-84a8-96e88f131915";

        /// <summary>
        /// Data under this id is RunProgramParams, read back with RunProgramParams.Deserialize
        /// directly rather than through GuiActionDataParser, so no pipe-format fallback applies to
        /// it.
        /// </summary>
        public const string PROGRAM_RULE_ID = "566f7a47-7c72-4262-ac84-11caaad47d17";

        /// <summary>
        /// The four voice ids all carry ClientVoiceActionParams. The from-client pair stores a
        /// microphone and a server speaker; the on-client pair stores a client speaker and a cancel
        /// timeout.
        /// </summary>
        public const string VOICE_FROM_CLIENT_START_RULE_ID = "b9795a96-b239-4348-8743-fe56f9034572";

        public const string VOICE_FROM_CLIENT_STOP_RULE_ID = "eace6ba9-dd14-4222-a42d-00ca62ef9686";

        public const string VOICE_ON_CLIENT_START_RULE_ID = "575b101c-d2c2-4b0e-8360-179c069cf3a8";

        public const string VOICE_ON_CLIENT_STOP_RULE_ID = "922375ca-b254-4343-ad2a-edb5331b3ba5";

        /// <summary>
        /// Maps each model action type to a function that builds a GuiMacroRule. createGuiMacroRule
        /// and convert use it, and it returns null for any type that has no registration.
        /// </summary>
        private readonly Converter<GuiMacroRule> _guiConstructor;

        /// <summary>
        /// Maps each GUI rule type to its model form. The result type is object because the outputs
        /// vary: plain action messages, GroupAction or GroupActionEx wrappers, MacroCheckRule, or
        /// GuiAction.
        /// </summary>
        private readonly Converter<object> _macroConstructor;

        /// <summary>
        /// Reads GuiAction.Data for the layout and search-archive ids, accepting both the
        /// serialized form and the older pipe-separated form.
        /// </summary>
        private readonly GuiActionDataParser _guiActionDataParser;

        /// <summary>
        /// Supplies DomainName for rebuilt layout and camera rules, SponsorHostName for continuous
        /// macros, and Root.AudioInputDevices for matching local microphones.
        /// </summary>
        private readonly IRootContainer _root;

        public MacroTreeTransformer(IRootContainer root)
        {
            _guiConstructor = new Converter<GuiMacroRule>();
            _macroConstructor = new Converter<object>();
            _root = root;
            _guiActionDataParser = new GuiActionDataParser();
            // Lookups match the exact runtime type, so MMExportAction and MMExportActionEx need
            // separate entries, and the order of registration does not matter. The Action entry
            // unwraps the model's action oneof and feeds the inner message back through this same
            // table. Inner types with no entry here, such as VoiceNotificationAction or
            // ConfigureAction, convert to null.
            _guiConstructor.Add<ArmStateAction>(createArmRule).
                Add<GuiAction>(createGuiActionRule).
                Add<SpecialAction>(a => (new GuiProgramServerRule { Server = a.Server, Command = getValueOrEmpty(a.Script), Arguments = getValueOrEmpty(a.Arguments) })).
                Add<SinkAudioNotificationAction>(createVoiceOnServerRule).
                Add<EmainNotificationAction>(createMailRule).
                Add<PushEventAction>(createPushRule).
                Add<GotoPTZPresetAction>(createPresetRule).
                Add<GotoPTZTourAction>(createTourRule).
                Add<MMExportAction>(createExportRule).
                Add<MMExportActionEx>(createExportRule).
                Add<ReplicationAction>(createReplicationRule).
                Add<SwitchRelayAction>(createRelayRule).
                Add<CloseAlertAction>(createCloseAlertRule).
                Add<GroupAction>(createGroupRule).
                Add<GroupActionEx>(createGroupExRule).
                Add<WriteArchiveAction>(createRecordRule).
                Add<RaiseAlertAction>(createAlertRule).
                Add<ServiceStateAction>(createDetectorStateRule).
                Add<MacroCheckRule>(createCheckRule).
                Add<WebQueryAction>(createWebActionRule).
                Add<InvokeMacroAction>(a => new GuiRunMacroRule { Macro = a.Macro }).
                Add<AcfaPerformAction>(createAcfaPerformActionRule).
                Add<Action>(createGuiMacroRule);

            // GuiArmRule and GuiDisarmRule are registered separately because lookup uses the exact
            // type; the boolean passed to createArmAction becomes NewState. The inline
            // GuiVoiceOnClientStartRule entry stores no microphone and a sensitivity of 0, and
            // copies ExecuteOnInitiator after construction.
            _macroConstructor.Add<GuiArmRule>(r => createArmAction(r, true)).
                Add<GuiDisarmRule>(r => createArmAction(r, false)).
                Add<GuiSearchArchiveRule>(createSearchArchiveAction).
                Add<GuiOpenCameraLayoutRule>(createOpenCameraLayoutAction).
                Add<GuiStartSlideshowRule>(createStartSlideShowAction).
                Add<GuiStopSlideshowRule>(createStopSlideShowAction).
                Add<GuiOpenLayoutRule>(createOpenLayoutAction).
                Add<GuiShowMapLayoutRule>(createShowMapAction).
                Add<GuiRestoreLayoutRule>(createRestoreLayoutAction).
                Add<GuiProgramRule>(createRunProgramAction).
                Add<GuiProgramServerRule>(r => (new SpecialAction { Server = r.Server, Script = getValueOrEmpty(r.Command), Arguments = getValueOrEmpty(r.Arguments) })).
                Add<GuiVoiceOnServerRule>(createAudioNotificationAction).
                Add<GuiMailRule>(createMailAction).
                Add<GuiPushRule>(createPushAction).
                Add<GuiPresetRule>(createPresetAction).
                Add<GuiTourRule>(createTourAction).
                Add<GuiExportRule>(createExportAction).
                Add<GuiReplicationRule>(createReplicationAction).
                Add<GuiRelayRule>(r => new SwitchRelayAction { Relay = getValueOrEmpty(r.Relay), Effect = r.Effect }).
                Add<GuiCancelAlertRule>(createCancelAlertAction).
                Add<GuiRecordRule>(createRecordAction).
                Add<GuiAlertRule>(createGenerateAlertAction).
                Add<GuiDetectorStateRule>(createServiceStateAction).
                Add<GuiCheckArchiveRecordRule>(createMacroCheckRule).
                Add<GuiCheckArchiveProtectedRecordRule>(createMacroCheckProtectedRule).
                Add<GuiVoiceFromClientStartRule>(createVoiceFromClientStartAction).
                Add<GuiVoiceFromClientStopRule>(createVoiceFromClientStopAction).
                Add<GuiVoiceOnClientStartRule>(r => new GuiAction { Id = VOICE_ON_CLIENT_START_RULE_ID, Data = new ClientVoiceActionParams(getValueOrEmpty(r.ClientSpeaker), null, 0, r.CancelTimeout, r.Role, r.MediaFile) { ExecuteOnInitiator = r.ExecuteOnInitiator }.Serialize() }).
                Add<GuiVoiceOnClientStopRule>(createVoiceOnClientStopAction).
                Add<GuiWebActionRule>(createWebAction).
                Add<GuiRunMacroRule>(r => new InvokeMacroAction { Macro = r.Macro }).
                Add<GuiAcfaPerformActionRule>(createAcfaPerformAction).
                Add<GuiCheckCameraArmStateRule>(createArmStateCheck);
        }

        /// <summary>
        /// Any IProgrammingObject yields a GuiMacro with its Id and Name; Guid.Parse throws if
        /// obj.Guid is not a GUID. The remaining fields are filled only when the object is a
        /// MacroConfig, and other kinds come back with their view defaults.
        /// </summary>
        public GuiMacro ToView(IProgrammingObject obj)
        {
            var macroView = new GuiMacro {Id = Guid.Parse(obj.Guid), Name = obj.Name};
            var macro = obj as MacroConfig;
            if (macro != null)
            {
                var timeZoneExtra = macro.Mode.TimeZone;
                var autoruleExtra = macro.Mode.Autorule;
                var continuousExtra = macro.Mode.Continuous;
                // The timezone is taken from the first mode block that is present, in this order:
                // TimeZone, Autorule, Continuous. If none of them gives a value, it becomes an
                // empty string.
                macroView.TimeZone = timeZoneExtra?.TimezoneId
                    ?? autoruleExtra?.TimezoneId
                    ?? getValueOrEmpty(continuousExtra?.TimezoneId);
                // The start mode depends on the timezone just chosen. A macro that is enabled with
                // no usable timezone shows as ENABLED rather than TIMEZONE.
                macroView.Mode = getStartMode(macro.Mode.Enabled, macroView.TimeZone);
                // An Autorule block takes priority over a Continuous block. A macro with neither,
                // including the plain timezone and common modes, is shown as BY_EVENT.
                macroView.Type = autoruleExtra != null
                    ? GuiMacro.MacroType.DETECTOR_RULE
                    : continuousExtra != null
                        ? GuiMacro.MacroType.CONTINUOUS
                        : GuiMacro.MacroType.BY_EVENT;
                // OnlyIfArmed and Camera exist only for detector rules. For any other type they
                // fall back to false and null.
                macroView.OnlyIfArmed = autoruleExtra != null && autoruleExtra.OnlyIfArmed;
                macroView.Camera = autoruleExtra?.ZoneAp;
                macroView.IsAddToMenu = macro.Mode.IsAddToMenu;
                // ToArray gives the view an array separate from the model's list, so editing the
                // view's bindings does not change the config being read.
                macroView.CameraBindings = macro.CameraBindings.ToArray();
                if (continuousExtra != null)
                {
                    // The heartbeat is stored as whole milliseconds. For example, HeartbeatMs 1500
                    // shows as a TimeSpan of 1.5 seconds.
                    macroView.Heartbeat = TimeSpan.FromMilliseconds(continuousExtra.HeartbeatMs);
                    macroView.IsRandom = continuousExtra.Random;
                }

                // Conditions are cloned before being handed to the view, so edits in the UI do not
                // reach the stored MacroConfig. toList then orders them by their integer keys.
                macroView.Conditions = toList(macro.Conditions.Clone());
                // Rules are cloned for the same reason, then ordered by key and converted
                // recursively into GUI rules.
                macroView.EventRules = convert(toList(macro.Rules.Clone()));
            }

            return macroView;
        }

        /// <summary>
        /// Builds a new MacroConfig from the view. Mode, conditions, rules and bindings are written
        /// fresh, so nothing is carried over from an earlier model object.
        /// </summary>
        public IProgrammingObject ToModel(GuiMacro macro)
        {
            var config = new MacroConfig {Guid = macro.Id.ToString(), Name = macro.Name, Mode = getMacroMode(macro)};
            // Null entries are filtered out before cloning. The survivors are renumbered from 0 by
            // toDictionary, so a view list [c1, null, c2] is stored as keys 0 and 1.
            config.Conditions.Add(
                toDictionary(
                    from c in macro.Conditions
                    where c != null
                    select (c as MacroCondition).Clone()));

            // Nested rules are converted depth-first by the GUI-to-model overload of convert, then
            // keyed 0..n-1 in view order.
            config.Rules.Add(toDictionary(convert(macro.EventRules)));

            // Null bindings leave the config's list empty instead of failing in AddRange.
            if (macro.CameraBindings != null)
            {
                config.CameraBindings.AddRange(macro.CameraBindings);
            }

            return config;
        }

        /// <summary>
        /// Builds a GuiAction under PROGRAM_RULE_ID. Null command and arguments become empty
        /// strings; role and ExecuteOnInitiator are copied as they are.
        /// </summary>
        private GuiAction createRunProgramAction(GuiProgramRule r)
        {
            return new GuiAction
            {
                Id = PROGRAM_RULE_ID,
                Data = new RunProgramParams
                {
                    ExePath = getValueOrEmpty(r.Command),
                    RoleName = r.Role,
                    CommandLineParams = getValueOrEmpty(r.Arguments),
                    ExecuteOnInitiator = r.ExecuteOnInitiator
                }.Serialize()
            };
        }

        /// <summary>
        /// Restore stores only role, monitor and ExecuteOnInitiator. Layout and domain are not part
        /// of the data.
        /// </summary>
        private object createRestoreLayoutAction(GuiRestoreLayoutRule r)
        {
            return new GuiAction
            {
                Id = LAYOUT_RESTORE_RULE_ID,
                Data = new ClientLayoutActionData
                {
                    RoleName = r.Role,
                    MonitorNumber = r.MonitorNumber,
                    ExecuteOnInitiator = r.ExecuteOnInitiator
                }.Serialize()
            };
        }

        /// <summary>
        /// Stores the layout id with domain, role and monitor. When reading back,
        /// createGuiActionRule replaces the domain with the root container's DomainName instead of
        /// the stored value.
        /// </summary>
        private object createOpenLayoutAction(GuiOpenLayoutRule r)
        {
            return new GuiAction
            {
                Id = LAYOUT_RULE_ID,
                Data =
                    new ClientLayoutActionData
                    {
                        DomainName = r.DomainName,
                        RoleName = r.Role,
                        LayoutId = r.Layout,
                        MonitorNumber = r.MonitorNumber,
                        ExecuteOnInitiator = r.ExecuteOnInitiator
                    }.Serialize()
            };
        }

        /// <summary>
        /// The slideshow number is written only for start. The stop variant leaves SlideshowNumber
        /// at its default.
        /// </summary>
        private object createStartSlideShowAction(GuiStartSlideshowRule r)
        {
            return new GuiAction
            {
                Id = LAYOUT_START_SLIDE_SHOW_RULE_ID,
                Data = new ClientLayoutActionData
                {
                    RoleName = r.Role,
                    MonitorNumber = r.MonitorNumber,
                    SlideshowNumber = r.SlideshowNumber,
                    ExecuteOnInitiator = r.ExecuteOnInitiator
                }.Serialize()
            };
        }

        private object createStopSlideShowAction(GuiStopSlideshowRule r)
        {
            return new GuiAction
            {
                Id = LAYOUT_STOP_SLIDE_SHOW_RULE_ID,
                Data =
                    new ClientLayoutActionData
                    {
                        RoleName = r.Role,
                        MonitorNumber = r.MonitorNumber,
                        ExecuteOnInitiator = r.ExecuteOnInitiator
                    }.Serialize()
            };
        }

        /// <summary>
        /// Copies every WebQueryAction field onto the view rule with no null or empty handling.
        /// </summary>
        private GuiMacroRule createWebActionRule(WebQueryAction a)
        {
            return new GuiWebActionRule
            {
                Auth = a.Auth,
                Method = a.Method,
                Proto = a.Proto,
                Host = a.Host,
                Path = a.Path,
                Port = a.Port,
                Headers = a.Headers,
                Body = a.Body,
                Login = a.Login,
                Password = a.Password,
                Token = a.Token
            };
        }

        /// <summary>
        /// String fields pass through getValueOrEmpty so the model never receives null. Auth,
        /// Method, Proto and Port are copied as they are.
        /// </summary>
        private object createWebAction(GuiWebActionRule r)
        {
            var action = new WebQueryAction
            {
                Auth = r.Auth,
                Method = r.Method,
                Proto = r.Proto,
                Host = getValueOrEmpty(r.Host),
                Path = getValueOrEmpty(r.Path),
                Port = r.Port,
                Body = getValueOrEmpty(r.Body),
                Login = getValueOrEmpty(r.Login),
                Password = getValueOrEmpty(r.Password),
                Token = getValueOrEmpty(r.Token),
            };

            // Headers are added one entry at a time into the action's own collection; a null
            // header set leaves that collection empty.
            r.Headers?.ForEach(x => action.Headers.Add(x.Key, x.Value));
            return action;
        }

        /// <summary>
        /// For the protected-record check, the view's failure rules are stored as model success
        /// rules and the view's success rules as model failure rules. createCheckRecordArchiveRule
        /// swaps them back for CtCheckRecordSafety, so the view keeps its own meaning on a round
        /// trip.
        /// </summary>
        private object createMacroCheckProtectedRule(GuiCheckArchiveProtectedRecordRule ruleView)
        {
            return new MacroCheckRule
            {
                Record = new RecordCheck
                {
                    Camera = getValueOrEmpty(ruleView.Camera),
                    Archive = getValueOrEmpty(ruleView.Archive),
                    DepthMs = (int)ruleView.CheckDepth.TotalMilliseconds,
                    Type = RecordCheck.Types.CheckType.CtCheckRecordSafety
                },

                SuccessRules = {toDictionary(convert( ruleView.FailureRules))},
                FailureRules = {toDictionary(convert(ruleView.SuccessRules))}
            };
        }

        /// <summary>
        /// Stores success and failure branches in their own slots. The check depth is truncated to
        /// whole milliseconds, so a CheckDepth of 2.5 ms becomes 2.
        /// </summary>
        private object createMacroCheckRule(GuiCheckArchiveRecordRule ruleView)
        {
            return new MacroCheckRule
            {
                Record = new RecordCheck
                {
                    Camera = getValueOrEmpty(ruleView.Camera),
                    Archive = getValueOrEmpty(ruleView.Archive),
                    DepthMs = (int)ruleView.CheckDepth.TotalMilliseconds,
                    Type = RecordCheck.Types.CheckType.CtCheckRecord
                },

                SuccessRules = { toDictionary(convert(ruleView.SuccessRules)) },
                FailureRules = { toDictionary(convert(ruleView.FailureRules)) }
            };
        }

        /// <summary>
        /// Dispatches on which check oneof is set: Arming becomes a camera arm-state check and
        /// Record becomes an archive record check. Any other case returns null.
        /// </summary>
        private GuiMacroRule createCheckRule(MacroCheckRule checkRule)
        {
            switch (checkRule.TypeCase)
            {
                case MacroCheckRule.TypeOneofCase.Arming:
                    return createCheckCameraArmStateRule(checkRule);

                case MacroCheckRule.TypeOneofCase.Record:
                    return createCheckRecordArchiveRule(checkRule);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds the view check from a Record check. The variant chosen depends on the check type;
        /// depth, camera and archive are then filled the same way for both.
        /// </summary>
        private GuiCheckArchiveRecordRule createCheckRecordArchiveRule(MacroCheckRule checkRule)
        {
            var checkConfig = checkRule.Record;

            GuiCheckArchiveRecordRule result;
            switch (checkConfig.Type)
            {
                case RecordCheck.Types.CheckType.CtCheckRecord:
                    result = new GuiCheckArchiveRecordRule
                    {
                        SuccessRules = convert(toList(checkRule.SuccessRules)),
                        FailureRules = convert(toList(checkRule.FailureRules))
                    };

                    break;

                // Reverses the swap made in createMacroCheckProtectedRule: model failure rules
                // become view success rules, and model success rules become view failure rules.
                case RecordCheck.Types.CheckType.CtCheckRecordSafety:
                    result = new GuiCheckArchiveProtectedRecordRule
                    {
                        SuccessRules = convert(toList(checkRule.FailureRules)),
                        FailureRules = convert(toList(checkRule.SuccessRules))
                    };

                    break;

                // Record check types other than the two above raise NotImplementedException, which
                // aborts the whole ToView call.
                default:
                    throw new NotImplementedException($"Unknown record type: {checkConfig.Type}");
            }

            // The depth is read back from milliseconds; DepthMs 60000 shows as one minute.
            result.CheckDepth = TimeSpan.FromMilliseconds(checkConfig.DepthMs);
            result.Camera = checkConfig.Camera;
            result.Archive = checkConfig.Archive;
            return result;
        }

        /// <summary>
        /// Maps the enabled flag and timezone text to a start mode. Disabled always wins. When
        /// enabled, a null or empty timezone, or one that parses to Guid.Empty, gives ENABLED; any
        /// other text, including text that is not a GUID, gives TIMEZONE.
        /// </summary>
        private GuiMacro.StartMode getStartMode(bool enabled, string timeZone)
        {
            if (!enabled)
            {
                return GuiMacro.StartMode.DISABLED;
            }

            Guid timezoneId;
            return string.IsNullOrEmpty(timeZone) || Guid.TryParse(timeZone, out timezoneId) && timezoneId == Guid.Empty
                ? GuiMacro.StartMode.ENABLED
                : GuiMacro.StartMode.TIMEZONE;
        }

        /// <summary>
        /// Exactly one mode block is set. Detector rules get Autorule, continuous macros get
        /// Continuous, a TIMEZONE start with a non-empty timezone gets TimeZone, and everything
        /// else gets Common.
        /// </summary>
        private MacroMode getMacroMode(GuiMacro macro)
        {
            var mode = new MacroMode();

            if (macro.Type == GuiMacro.MacroType.DETECTOR_RULE)
            {
                mode.Autorule = new MacroModeAutorule {TimezoneId = macro.TimeZone, OnlyIfArmed = macro.OnlyIfArmed, ZoneAp = macro.Camera};
            }
            else if (macro.Type == GuiMacro.MacroType.CONTINUOUS)
            {
                // The server written here is the root container's SponsorHostName, not a value
                // from the view. Saving a continuous macro therefore binds it to the current host.
                mode.Continuous = new MacroModeContinuous
                {
                    TimezoneId = macro.TimeZone,
                    Server = _root.SponsorHostName,
                    HeartbeatMs = (int) macro.Heartbeat.TotalMilliseconds,
                    Random = macro.IsRandom
                };
            }
            else if (macro.Mode == GuiMacro.StartMode.TIMEZONE && !string.IsNullOrEmpty(macro.TimeZone))
            {
                // Reached only for BY_EVENT macros. An empty timezone under TIMEZONE mode falls
                // through to Common instead.
                mode.TimeZone = new MacroModeTimeZone {TimezoneId = macro.TimeZone};
            }
            else
            {
                mode.Common = new MacroModeCommon();
            }

            // Enabled is true for any StartMode whose numeric value is not zero. Reordering the
            // enum members would change the result.
            mode.Enabled = (uint) macro.Mode != 0;
            mode.IsAddToMenu = macro.IsAddToMenu;
            return mode;
        }

        /// <summary>
        /// Returns the values sorted by key, so a map {2:c, 0:a, 1:b} becomes [a, b, c], whatever
        /// order the map enumerates in.
        /// </summary>
        private List<T> toList<T>(IDictionary<int, T> dictionary)
        {
            return (from pair in dictionary orderby pair.Key select pair.Value).ToList();
        }

        /// <summary>
        /// Drops null items, then keys the rest 0, 1, 2 in list order; an empty or all-null input
        /// gives an empty dictionary. Dropping nulls here is what lets a rule that failed to
        /// convert vanish instead of leaving a gap.
        /// </summary>
        private IDictionary<int, T> toDictionary<T>(IEnumerable<T> list)
        {
            var result = new Dictionary<int, T>();
            var l = list.Where(o => o != null).ToList();
            for (var i = 0; i < l.Count; i++)
            {
                result.Add(i, l[i]);
            }

            return result;
        }

        /// <summary>
        /// Turns stored rules into view rules. Each MacroRule is tested against timeout, after,
        /// wait, action, check and abort in that order, and the first one set decides the view
        /// type. A rule with none set adds nothing.
        /// </summary>
        private List<GuiMacroRule> convert(List<MacroRule> rules)
        {
            var result = new List<GuiMacroRule>();
            foreach (var rule in rules)
            {
                if (rule.Timeout != null)
                {
                    // A plain delay. TimeoutMs 3000 becomes a three-second
                    // GuiMacroWaitTimeoutRule.
                    result.Add(new GuiMacroWaitTimeoutRule { Timeout = TimeSpan.FromMilliseconds(rule.Timeout.TimeoutMs) });
                }
                else if (rule.After != null)
                {
                    // Both child lists are converted recursively, so nested after-rules of any
                    // depth keep their order.
                    result.Add(new GuiMacroWaitAfterPreviousRule
                    {
                        Timeout = TimeSpan.FromMilliseconds(rule.After.TimeoutMs),
                        Rules = convert(toList(rule.After.Rules)),
                        TimeoutRules = convert(toList(rule.After.TimeoutRules))
                    });
                }
                else if (rule.Wait != null)
                {
                    var wait = rule.Wait;
                    // Cancel conditions go to the view as they are, ordered by key. Event and
                    // timeout branches are converted recursively.
                    var guiWaitRule = new GuiMacroWaitRule
                    {
                        Timeout = TimeSpan.FromMilliseconds(wait.TimeoutMs),
                        Conditions = toList(wait.CancelConditions),
                        EventRules = convert(toList(wait.EventRules)),
                        TimeoutRules = convert(toList(wait.TimeoutRules))
                    };

                    result.Add(guiWaitRule);
                }
                else if (rule.Action != null)
                {
                    var action = rule.Action;
                    // The inner Action message is passed to the Action entry of the table, which
                    // unwraps its oneof and converts the concrete action. A null result means no
                    // view rule exists for it, and the rule is skipped.
                    var guiRule = _guiConstructor.Convert(action.Action);
                    if (guiRule != null)
                    {
                        // Cancel settings come from the surrounding MacroActionRule.
                        // TimeoutOrCondition is true only with at least one condition and a
                        // positive TimeoutMs, and CancelTimeout is taken when there are no
                        // conditions or when that flag holds. No conditions with 5000 ms gives a
                        // five-second timeout; two conditions with 0 ms leave CancelTimeout
                        // untouched; two conditions with 3000 ms set the flag and three seconds.
                        // This runs after the per-type converter, so it overwrites any
                        // CancelTimeout that converter set.
                        ICancellableRule cancellable = guiRule as ICancellableRule;
                        if (cancellable != null)
                        {
                            cancellable.Conditions = toList(action.CancelConditions);
                            var hasConditions = cancellable.Conditions.Any();
                            cancellable.TimeoutOrCondition = hasConditions && action.TimeoutMs > 0;
                            if (!hasConditions || cancellable.TimeoutOrCondition)
                            {
                                cancellable.CancelTimeout = TimeSpan.FromMilliseconds(action.TimeoutMs);
                            }
                        }
                        else
                        {
                            // Export rules are not cancellable but still carry cancel conditions,
                            // so only the condition list is copied and no timeout is applied.
                            var export = guiRule as GuiExportRule;
                            if (export != null)
                            {
                                export.Conditions = toList(action.CancelConditions);
                            }
                        }

                        result.Add(guiRule);
                    }
                }
                else if (rule.Check != null)
                {
                    var check = rule.Check;
                    // The check is routed through the table to createCheckRule, which picks
                    // arm-state or record by the oneof.
                    var guiRule = _guiConstructor.Convert(check);
                    result.Add(guiRule);
                }
                else if (rule.Abort != null)
                {
                    // An abort rule has no parameters; it becomes a BreakExecutionRule marker.
                    result.Add(new BreakExecutionRule());
                }
            }

            return result;
        }

        /// <summary>
        /// Turns view rules into stored rules. Every input produces one MacroRule, even when no
        /// branch gets filled, so the output has the same length and order as the input.
        /// </summary>
        private List<MacroRule> convert(List<GuiMacroRule> rules)
        {
            var result = new List<MacroRule>();
            foreach (var rule in rules)
            {
                // Each stored rule's Path is the string form of the view rule's Guid.
                var modelRule = new MacroRule {Path = rule.Guid.ToString()};

                if (rule is GuiMacroWaitTimeoutRule timeout)
                {
                    modelRule.Timeout = new MacroTimeoutRule {TimeoutMs = (int) timeout.Timeout.TotalMilliseconds};
                }
                else if (rule is GuiMacroWaitAfterPreviousRule after)
                {
                    var modelAfter = new MacroAfterRule {TimeoutMs = (int) after.Timeout.TotalMilliseconds};
                    modelAfter.Rules.Add(toDictionary(convert(after.Rules)));
                    modelAfter.TimeoutRules.Add(toDictionary(convert(after.TimeoutRules)));
                    modelRule.After = modelAfter;
                }
                else if (rule is GuiMacroWaitRule wait)
                {
                    var modelWait = new MacroWaitRule
                    {
                        TimeoutMs = (int) wait.Timeout.TotalMilliseconds
                    };
                    modelWait.CancelConditions.Add(toDictionary(wait.Conditions));
                    modelWait.EventRules.Add(toDictionary(convert(wait.EventRules)));
                    modelWait.TimeoutRules.Add(toDictionary(convert(wait.TimeoutRules)));
                    modelRule.Wait = modelWait;
                }
                else if (rule is GuiCheckArchiveRecordRule check)
                {
                    // The protected-record view type is matched here too, since this test also
                    // accepts types derived from GuiCheckArchiveRecordRule; the table then picks
                    // the right builder by exact type.
                    var modelCheck = _macroConstructor.Convert(rule) as MacroCheckRule;
                    // For the protected variant, FailureRules holds the view's success branch. If
                    // the first rule there is a replication action, it is forced to
                    // RmOfflineFragment with a span equal to the check depth; a CheckDepth of 10
                    // minutes gives SpanMs 600000.
                    if (modelCheck.Record.Type == RecordCheck.Types.CheckType.CtCheckRecordSafety && modelCheck.FailureRules.Count > 0)
                    {
                        if (modelCheck.FailureRules[0].Action?.Action.Replication != null)
                        {
                            modelCheck.FailureRules[0].Action.Action.Replication.Mode = ReplicationAction.Types.EMode.RmOfflineFragment;
                            modelCheck.FailureRules[0].Action.Action.Replication.SpanMs = modelCheck.Record.DepthMs;
                        }
                    }

                    modelRule.Check = modelCheck;
                }
                else if (rule is GuiCheckCameraArmStateRule)
                {
                    // Arm-state checks need no change after conversion.
                    modelRule.Check = _macroConstructor.Convert(rule) as MacroCheckRule;
                }
                else if (rule is BreakExecutionRule)
                {
                    modelRule.Abort = new MacroAbortRule();
                }
                else
                {
                    // Every other view type goes through the table. The result is placed into the
                    // matching oneof field of a new Action; an object of any type not listed below
                    // leaves the Action empty.
                    var action = _macroConstructor.Convert(rule);
                    if (action != null)
                    {
                        var modelAction = new MacroActionRule {Action = new Action()};
                        // The switch matches by type, so GroupAction, GroupActionEx and GuiAction
                        // results from the builders land in their own fields just as plain actions
                        // do.
                        switch(action)
                        {
                            case WriteArchiveAction writeArchiveAction:
                                modelAction.Action.WriteArchive = writeArchiveAction;
                                break;

                            case SwitchRelayAction switchRelayAction:
                                modelAction.Action.SwitchRelay = switchRelayAction;
                                break;

                            case GotoPTZPresetAction gotoPTZPresetAction:
                                modelAction.Action.GotoPtz = gotoPTZPresetAction;
                                break;

                            case GotoPTZTourAction gotoPTZTourAction:
                                modelAction.Action.GotoPtzTour = gotoPTZTourAction;
                                break;

                            case VoiceNotificationAction voiceNotificationAction:
                                modelAction.Action.VoiceNotification = voiceNotificationAction;
                                break;

                            case SinkAudioNotificationAction sinkAudioNotificationAction:
                                modelAction.Action.AudioNotification = sinkAudioNotificationAction;
                                break;

                            case EmainNotificationAction emainNotificationAction:
                                modelAction.Action.EmailNotification = emainNotificationAction;
                                break;

                            case PushEventAction pushEventAction:
                                modelAction.Action.PushEvent = pushEventAction;
                                break;

                            case GuiAction guiAction:
                                modelAction.Action.Gui = guiAction;
                                break;

                            case MMExportAction exportAction:
                                modelAction.Action.Export = exportAction;
                                break;

                            case SpecialAction specialAction:
                                modelAction.Action.Special = specialAction;
                                break;

                            case ReplicationAction replicationAction:
                                modelAction.Action.Replication = replicationAction;
                                break;

                            case ServiceStateAction serviceStateAction:
                                modelAction.Action.ServiceState = serviceStateAction;
                                break;

                            case WebQueryAction webQueryAction:
                                modelAction.Action.WebQuery = webQueryAction;
                                break;

                            case RaiseAlertAction raiseAlertAction:
                                modelAction.Action.RaiseAlert = raiseAlertAction;
                                break;

                            case ArmStateAction armStateAction:
                                modelAction.Action.ArmState = armStateAction;
                                break;

                            case ConfigureAction configureAction:
                                modelAction.Action.Configure = configureAction;
                                break;

                            case InvokeMacroAction invokeMacroAction:
                                modelAction.Action.Macro = invokeMacroAction;
                                break;

                            case GroupAction groupAction:
                                modelAction.Action.Group = groupAction;
                                break;

                            case GroupActionEx groupActionEx:
                                modelAction.Action.GroupEx = groupActionEx;
                                break;

                            case MMExportActionEx exportActionEx:
                                modelAction.Action.ExportEx = exportActionEx;
                                break;

                            case CloseAlertAction closeAlertAction:
                                modelAction.Action.CloseAlert = closeAlertAction;
                                break;

                            case AcfaPerformAction acfaPerformAction:
                                modelAction.Action.Acfa = acfaPerformAction;
                                break;
                        }

                        // Reverse of the cancel logic in the other overload. CancelConditions is
                        // tested after toDictionary has dropped nulls, so a list of only nulls
                        // counts as empty and the timeout is written.
                        if (rule is ICancellableRule cancellable)
                        {
                            modelAction.CancelConditions.Add(toDictionary(cancellable.Conditions));
                            if (!modelAction.CancelConditions.Any() || cancellable.TimeoutOrCondition)
                            {
                                modelAction.TimeoutMs = (int) cancellable.CancelTimeout.TotalMilliseconds;
                                if (modelAction.Action.WriteArchive != null)
                                {
                                    // When the timeout is stored on the action rule, the record
                                    // action's own post-event timeout is cleared, so the duration
                                    // is not held in two places. This applies only to a plain
                                    // WriteArchive, not to one inside a group wrapper.
                                    modelAction.Action.WriteArchive.PostEventTimeoutMs = 0;
                                }
                            }
                        }
                        else if (rule is GuiExportRule export)
                        {
                            // Export conditions are stored without any timeout, matching the read
                            // side.
                            modelAction.CancelConditions.Add(toDictionary(export.Conditions));
                        }

                        modelRule.Action = modelAction;
                    }
                }

                // The rule is added even when no converter matched, in which case it carries only
                // its Path.
                result.Add(modelRule);
            }

            return result;
        }

        /// <summary>
        /// MapId is written in its string form so that the read side can parse it with Guid.Parse.
        /// </summary>
        private Norvivio.Bl.Logic.GuiAction createShowMapAction(GuiShowMapLayoutRule r)
        {
            return
                new GuiAction
                {
                    Id = LAYOUT_OPEN_MAP_RULE_ID,
                    Data = new ClientLayoutActionData
                    {
                        RoleName = r.Role,
                        MonitorNumber = r.MonitorNumber,
                        Map = r.MapId.ToString(),
                        MapGeoPosition = r.GeoPosition,
                        ExecuteOnInitiator = r.ExecuteOnInitiator
                    }.Serialize()
                };
        }

        /// <summary>
        /// Chooses the GuiAction id from the open mode, and stores only the first camera of the
        /// list as Object.
        /// </summary>
        private GuiAction createOpenCameraLayoutAction(GuiOpenCameraLayoutRule r)
        {
            string id;
            switch (r.Mode)
            {
                case OpenCameraViewMode.SELECT:
                    id = LAYOUT_CAMERA_RULE_ID_SELECT;
                    break;

                case OpenCameraViewMode.ZOOM_IN:
                    id = LAYOUT_CAMERA_RULE_ID_ZOOM_IN;
                    break;

                case OpenCameraViewMode.ZOOM_OUT:
                    id = LAYOUT_CAMERA_RULE_ID_ZOOM_OUT;
                    break;

                case OpenCameraViewMode.MAP:
                    id = LAYOUT_CAMERA_RULE_ID_MAP;
                    break;

                case OpenCameraViewMode.IMMERSION:
                    id = LAYOUT_CAMERA_RULE_ID_IMMERSION;
                    break;

                case OpenCameraViewMode.ARCHIVE:
                    id = LAYOUT_CAMERA_RULE_ID_ARCHIVE;
                    break;

                case OpenCameraViewMode.MARK:
                    id = LAYOUT_CAMERA_RULE_ID_MARK;
                    break;

                case OpenCameraViewMode.UNMARK:
                    id = LAYOUT_CAMERA_RULE_ID_UN_MARK;
                    break;

                default:
                    // A mode with no constant produces an empty id. createGuiActionRule then
                    // matches nothing for it and returns null on the next load.
                    id = string.Empty;
                    break;
            }

            var camera = r.Camera;
            return
                new GuiAction
                {
                    Id = id,
                    Data =
                        new ClientLayoutActionData
                        {
                            DomainName = r.DomainName,
                            RoleName = r.Role,
                            Object = camera != null ? camera.FirstOrDefault() : null,
                            MonitorNumber = r.MonitorNumber,
                            ExecuteOnInitiator = r.ExecuteOnInitiator
                        }.Serialize()
                };
        }

        /// <summary>
        /// Rebuilds a view rule from a GuiAction by comparing its lowercased Id with the constants
        /// in turn. Layout-style data goes through GuiActionDataParser; program and voice data use
        /// their own Deserialize. An unknown id returns null, and the caller then drops the rule.
        /// </summary>
        private GuiMacroRule createGuiActionRule(GuiAction action)
        {
            var actionId = action.Id.ToLower(); // for non actual version any symbol in lower case
            if (actionId == LAYOUT_OPEN_MAP_RULE_ID)
            {
                // Guid.Parse throws if the stored map value is not a GUID, which aborts the
                // conversion.
                var data = _guiActionDataParser.Parse<ClientLayoutActionData>(action.Data, action.Id);
                var roleName = data.GetRoleNameOrEmpty();
                return new GuiShowMapLayoutRule
                {
                    Role = roleName,
                    ExecuteOnInitiator = data.ExecuteOnInitiator,
                    MonitorNumber = data.MonitorNumber,
                    MapId = Guid.Parse(data.Map),
                    GeoPosition = data.MapGeoPosition
                };
            }

            // The eight camera-open ids share one data shape and differ only in the view mode
            // chosen below.
            if (actionId.In(LAYOUT_CAMERA_RULE_ID_SELECT,
                LAYOUT_CAMERA_RULE_ID_ZOOM_IN,
                LAYOUT_CAMERA_RULE_ID_ZOOM_OUT,
                LAYOUT_CAMERA_RULE_ID_MAP,
                LAYOUT_CAMERA_RULE_ID_IMMERSION,
                LAYOUT_CAMERA_RULE_ID_ARCHIVE,
                LAYOUT_CAMERA_RULE_ID_MARK,
                LAYOUT_CAMERA_RULE_ID_UN_MARK))
            {
                OpenCameraViewMode mode;
                switch (actionId)
                {
                    case LAYOUT_CAMERA_RULE_ID_SELECT: mode = OpenCameraViewMode.SELECT; break;
                    case LAYOUT_CAMERA_RULE_ID_ZOOM_IN: mode = OpenCameraViewMode.ZOOM_IN; break;
                    case LAYOUT_CAMERA_RULE_ID_ZOOM_OUT: mode = OpenCameraViewMode.ZOOM_OUT; ;  break;
                    case LAYOUT_CAMERA_RULE_ID_MAP: mode = OpenCameraViewMode.MAP;  break;
                    case LAYOUT_CAMERA_RULE_ID_IMMERSION: mode = OpenCameraViewMode.IMMERSION;  break;
                    case LAYOUT_CAMERA_RULE_ID_ARCHIVE: mode = OpenCameraViewMode.ARCHIVE; break;
                    case LAYOUT_CAMERA_RULE_ID_MARK: mode = OpenCameraViewMode.MARK; break;
                    case LAYOUT_CAMERA_RULE_ID_UN_MARK: mode = OpenCameraViewMode.UNMARK; break;
                    default: mode = default; break;
                }

                // The original Id, not the lowercased one, is passed to the parser; the legacy
                // path lowercases it again itself.
                var data = _guiActionDataParser.Parse<ClientLayoutActionData>(action.Data, action.Id);

                var camera = data.Object;
                var roleName = data.GetRoleNameOrEmpty();
                var monitorNumber = data.MonitorNumber;
                // The camera comes back as a one-item array, or null when absent. The domain is
                // taken from the root container, not from the stored data.
                return new GuiOpenCameraLayoutRule
                {
                    Mode = mode,
                    Camera = camera != null ? new[] { camera } : null,
                    Role = roleName,
                    ExecuteOnInitiator = data.ExecuteOnInitiator,
                    DomainName = _root.DomainName,
                    MonitorNumber = monitorNumber,
                };
            }

            if (actionId == LAYOUT_CAMERA_RULE_ID_SEARCH_ARCHIVE)
            {
                // Camera name, query and role are read from SearchArchiveRuleData. Legacy pipe
                // data here always gives an empty query and ExecuteOnInitiator false.
                var data = _guiActionDataParser.Parse<SearchArchiveRuleData>(action.Data, action.Id);
                return new GuiSearchArchiveRule
                {
                    Camera = data.CameraName,
                    Query = data.Query,
                    Role = data.RoleName,
                    ExecuteOnInitiator = data.ExecuteOnInitiator
                };
            }

            if (actionId == LAYOUT_RULE_ID)
            {
                var data = _guiActionDataParser.Parse<ClientLayoutActionData>(action.Data, action.Id);
                return new GuiOpenLayoutRule
                {
                    Layout = data.LayoutId ?? string.Empty,
                    MonitorNumber = data.MonitorNumber,
                    Role = data.GetRoleNameOrEmpty(),
                    ExecuteOnInitiator = data.ExecuteOnInitiator,
                    DomainName = _root.DomainName
                };
            }

            if (actionId == LAYOUT_RESTORE_RULE_ID)
            {
                var data = _guiActionDataParser.Parse<ClientLayoutActionData>(action.Data, action.Id);
                return new GuiRestoreLayoutRule
                {
                    MonitorNumber = data.MonitorNumber,
                    Role = data.GetRoleNameOrEmpty(),
                    ExecuteOnInitiator = data.ExecuteOnInitiator
                };
            }

            if (actionId == LAYOUT_START_SLIDE_SHOW_RULE_ID)
            {
                var data = _guiActionDataParser.Parse<ClientLayoutActionData>(action.Data, action.Id);
                return new GuiStartSlideshowRule
                {
                    Role = data.GetRoleNameOrEmpty(),
                    MonitorNumber = data.MonitorNumber,
                    SlideshowNumber = data.SlideshowNumber,
                    ExecuteOnInitiator = data.ExecuteOnInitiator
                };
            }

            if (actionId == LAYOUT_STOP_SLIDE_SHOW_RULE_ID)
            {
                var data = _guiActionDataParser.Parse<ClientLayoutActionData>(action.Data, action.Id);
                return new GuiStopSlideshowRule
                {
                    Role = data.GetRoleNameOrEmpty(),
                    MonitorNumber = data.MonitorNumber,
                    ExecuteOnInitiator = data.ExecuteOnInitiator
                };
            }

            if (actionId == PROGRAM_RULE_ID)
            {
                // Role and other fields are copied without the GetRoleNameOrEmpty normalisation
                // that the layout branches use.
                var data = RunProgramParams.Deserialize(action.Data);
                return new GuiProgramRule
                {
                    Command = data.ExePath,
                    Arguments = data.CommandLineParams,
                    Role = data.RoleName,
                    ExecuteOnInitiator = data.ExecuteOnInitiator
                };
            }

            if (actionId == VOICE_FROM_CLIENT_START_RULE_ID)
            {
                // The microphone is resolved against this machine's audio devices by
                // getClientMicrophone.
                var data = ClientVoiceActionParams.Deserialize(action.Data);

                return new GuiVoiceFromClientStartRule
                {
                    ServerSpeaker = data.Speaker,
                    ClientMic = getClientMicrophone(data),
                    Sensivity = data.Sensivity
                };
            }

            if (actionId == VOICE_FROM_CLIENT_STOP_RULE_ID)
            {
                var data = ClientVoiceActionParams.Deserialize(action.Data);

                return new GuiVoiceFromClientStopRule
                {
                    ServerSpeaker = data.Speaker,
                    ClientMic = getClientMicrophone(data)
                };
            }

            if (actionId == VOICE_ON_CLIENT_START_RULE_ID)
            {
                // Timeouts for client voice rules are kept in whole seconds.
                // CancelTimeoutTotalSeconds 30 comes back as 30 seconds.
                var data = ClientVoiceActionParams.Deserialize(action.Data);

                return new GuiVoiceOnClientStartRule
                {
                    ClientSpeaker = data.Speaker,
                    Role = data.RoleName,
                    MediaFile = data.MediaFile,
                    CancelTimeout = TimeSpan.FromSeconds(data.CancelTimeoutTotalSeconds),
                    ExecuteOnInitiator = data.ExecuteOnInitiator
                };
            }

            if (actionId == VOICE_ON_CLIENT_STOP_RULE_ID)
            {
                var data = ClientVoiceActionParams.Deserialize(action.Data);

                return new GuiVoiceOnClientStopRule
                {
                    ClientSpeaker = data.Speaker,
                    CancelTimeout = TimeSpan.FromSeconds(data.CancelTimeoutTotalSeconds)
                };
            }

            // Ids not matched above, including the empty id written for an unknown camera mode,
            // give null.
            return null;
        }

        /// <summary>
        /// When the stored host name matches this machine's name, compared case-insensitively, the
        /// microphone is looked up among local input devices by MicId, and null is returned if none
        /// matches. For any other host a ClientMicrophone is built from the stored host, id and
        /// name.
        /// </summary>
        private ClientMicrophone getClientMicrophone(ClientVoiceActionParams parameters)
        {
            if (string.Equals(parameters.HostName, Environment.MachineName, StringComparison.InvariantCultureIgnoreCase))
            {
                var device = _root.Root.AudioInputDevices.FirstOrDefault(a => a.DeviceId == parameters.MicId);
                return device == null ? null : new ClientMicrophone(device);
            }

            return new ClientMicrophone(parameters.HostName, parameters.MicId, parameters.MicName);
        }

        /// <summary>
        /// The role and ExecuteOnInitiator flag are passed into the SearchArchiveRuleData
        /// constructor together with the camera and query.
        /// </summary>
        private Norvivio.Bl.Logic.GuiAction createSearchArchiveAction(GuiSearchArchiveRule rule)
        {
            return new GuiAction
            {
                Id = LAYOUT_CAMERA_RULE_ID_SEARCH_ARCHIVE,
                Data = new SearchArchiveRuleData(rule.Camera, rule.Query, rule.Role, rule.ExecuteOnInitiator).Serialize()
            };
        }

        /// <summary>
        /// NewState true gives GuiArmRule and false gives GuiDisarmRule. The zone becomes a
        /// one-item camera array, or null.
        /// </summary>
        private GuiArmRule createArmRule(ArmStateAction a)
        {
            var result = a.NewState
                ? new GuiArmRule() as GuiArmRule
                : new GuiDisarmRule();

            result.Camera = getCamera(a.Zone);
            return result;
        }

        /// <summary>
        /// Reads the camera from the Arming oneof. Both branches are converted recursively from
        /// their key-ordered lists.
        /// </summary>
        private GuiCheckCameraArmStateRule createCheckCameraArmStateRule(MacroCheckRule checkRule)
        {
            return new GuiCheckCameraArmStateRule
            {
                Camera = checkRule.Arming.Camera,
                SuccessRules = convert(toList(checkRule.SuccessRules)),
                FailureRules = convert(toList(checkRule.FailureRules)),
            };
        }

        /// <summary>
        /// Builds an arm-state check whose branches are keyed 0..n-1 in view order.
        /// </summary>
        private object createArmStateCheck(GuiCheckCameraArmStateRule ruleView)
        {
            return new MacroCheckRule
            {
                Arming = new ArmStateCheck {Camera = ruleView.Camera},
                SuccessRules = { toDictionary(convert(ruleView.SuccessRules)) },
                FailureRules = { toDictionary(convert(ruleView.FailureRules)) }
            };
        }

        /// <summary>
        /// Recipients are joined with ';'. Video export fields are read only when AtachVideo is
        /// set, so a mail without video leaves them at their defaults.
        /// </summary>
        private GuiMailRule createMailRule(EmainNotificationAction a)
        {
            var rule = new GuiMailRule
            {
                Notifier = a.Notifier,
                Text = a.MsgText,
                Subject = a.Subject,
                To = StringHelper.Join(a.Recipients, ";"),
            };

            if (a.AtachVideo)
            {
                rule.Agent = a.ExportAgent;
                rule.Camera = getCamera(a.Camera);
                rule.Archive = a.Archive;
                rule.Offset = TimeSpan.FromMilliseconds(a.OffsetMs);
                rule.Span = TimeSpan.FromMilliseconds(a.SpanMs);
                // AllInOne is true when the action's own Camera field holds a GUID.
                // createMailAction uses it to keep such a value on the plain action instead of
                // wrapping it in a GroupAction.
                rule.AllInOne = Guid.TryParse(a.Camera, out var value);
            }

            return rule;
        }

        /// <summary>
        /// Only the first recipient is shown, and video fields are always read, since push actions
        /// have no attach flag. AllInOne follows the same GUID test as for mail.
        /// </summary>
        private GuiPushRule createPushRule(PushEventAction a)
        {
            var rule = new GuiPushRule
            {
                Title = a.Title,
                Subtitle = a.Subtitle,
                Body = a.Body,
                To = a.Recipients.FirstOrDefault(),
                Agent = a.ExportAgent,
                Camera = getCamera(a.Camera),
                Archive = a.Archive,
                Offset = TimeSpan.FromMilliseconds(a.OffsetMs),
                Span = TimeSpan.FromMilliseconds(a.SpanMs),
                AllInOne = Guid.TryParse(a.Camera, out var value)
            };
            return rule;
        }

        private object createMailAction(GuiMailRule rule)
        {
            // Only the GroupActionEx outcome is used here. Whether a single GUID becomes a
            // GroupAction is decided by oneCameraSelected below, not by identifyTargetRule.
            identifyTargetRule(rule.Camera, out var groupActionEx, out var groupAction, out var action);
            var camera = rule.Camera?.FirstOrDefault();
            // AtachVideo is true whenever an export agent is set, so clearing the agent also drops
            // the video fields.
            var result = new EmainNotificationAction
            {
                Notifier = rule.Notifier,
                MsgText = getValueOrEmpty(rule.Text),
                Subject = rule.Subject,
                AtachVideo = rule.Agent.IsNullOrEmpty() == false
            };

            // To is split on both ';' and ',', and empty pieces are removed, so "a;b,,c" gives
            // three recipients. To must not be null.
            result.Recipients.Add(rule.To.Split(new[] {';', ','}, StringSplitOptions.RemoveEmptyEntries));
            // A single GUID target becomes a GroupAction unless AllInOne is set. With camera [G]
            // and AllInOne false the result is GroupAction{Group=G} with an empty Camera; with
            // AllInOne true it stays a plain action with Camera G.
            var oneCameraSelected = !rule.AllInOne && Guid.TryParse(camera, out var value);
            if (result.AtachVideo)
            {
                result.ExportAgent = rule.Agent;
                result.SpanMs = (int)rule.Span.TotalMilliseconds;
                result.OffsetMs = (int) rule.Offset.TotalMilliseconds;
                // Under a group wrapper the target lives in the wrapper, so the inner Camera is
                // emptied.
                result.Camera = groupActionEx || oneCameraSelected ? string.Empty : getValueOrEmpty(camera);
                result.Archive = getValueOrEmpty(rule.Archive);
            }

            // Several targets, or one non-GUID target with at most one '/', are split by
            // fillObjectsGroups into Groups and Objects.
            if (groupActionEx)
            {
                var groupRule = new GroupActionEx
                {
                    EmailNotification = result
                };

                fillObjectsGroups(rule.Camera, groupRule);
                return groupRule;
            }

            if (oneCameraSelected)
            {
                return new GroupAction
                {
                    EmailNotification = result,
                    Group = camera
                };
            }

            return result;
        }

        /// <summary>
        /// Mirrors createMailAction but always writes the video fields, and stores To as a single
        /// recipient without splitting.
        /// </summary>
        private object createPushAction(GuiPushRule rule)
        {
            identifyTargetRule(rule.Camera, out var groupActionEx, out var groupAction, out var action);
            var camera = rule.Camera?.FirstOrDefault();
            var oneCameraSelected = !rule.AllInOne && Guid.TryParse(camera, out var value);
            var result = new PushEventAction
            {
                Title = rule.Title,
                Subtitle = getValueOrEmpty(rule.Subtitle),
                Body = getValueOrEmpty(rule.Body),
                ExportAgent = rule.Agent,
                SpanMs = (int)rule.Span.TotalMilliseconds,
                OffsetMs = (int)rule.Offset.TotalMilliseconds,
                Camera = groupActionEx || oneCameraSelected ? string.Empty : getValueOrEmpty(camera),
                Archive = getValueOrEmpty(rule.Archive),
            };
            result.Recipients.Add(rule.To);

            if (groupActionEx)
            {
                var groupRule = new GroupActionEx
                {
                    PushEvent = result
                };

                fillObjectsGroups(rule.Camera, groupRule);
                return groupRule;
            }

            if (oneCameraSelected)
            {
                return new GroupAction
                {
                    PushEvent = result,
                    Group = camera
                };
            }

            return result;
        }

        /// <summary>
        /// Parameters are copied into a new array.
        /// </summary>
        private GuiMacroRule createAcfaPerformActionRule(AcfaPerformAction action)
        {
            return new GuiAcfaPerformActionRule
            {
                Component = action.Object,
                ActionId = action.ActionId,
                Parameters = action.Parameters.ToArray()
            };
        }

        /// <summary>
        /// Component and ActionId become empty strings when null.
        /// </summary>
        private object createAcfaPerformAction(GuiAcfaPerformActionRule rule)
        {
            var action = new AcfaPerformAction
            {
                Object = getValueOrEmpty(rule.Component),
                ActionId = getValueOrEmpty(rule.ActionId)
            };

            // Null or empty parameter lists leave the action's list empty.
            if (rule.Parameters?.Any() ?? false)
            {
                action.Parameters.AddRange(rule.Parameters);
            }

            return action;
        }

        /// <summary>
        /// Unwraps a single-group action. The inner rule is built by the normal builder, and its
        /// target is then replaced by the group id as a one-item array. Any oneof case not listed
        /// leaves the result null.
        /// </summary>
        private GuiMacroRule createGroupRule(GroupAction a)
        {
            GuiMacroRule rule = null;
            switch (a.ActionCase)
            {
                case GroupAction.ActionOneofCase.EmailNotification:
                    var emailRule = createMailRule(a.EmailNotification);
                    emailRule.Camera = getCamera(a.Group);
                    rule = emailRule;
                    break;

                case GroupAction.ActionOneofCase.PushEvent:
                    var pushRule = createPushRule(a.PushEvent);
                    pushRule.Camera = getCamera(a.Group);
                    rule = pushRule;
                    break;

                case GroupAction.ActionOneofCase.Export:
                    var exportRule = createExportRule(a.Export);
                    exportRule.Camera = getCamera(a.Group);
                    rule = exportRule;
                    break;

                // ExportEx keeps the cameras from its own contexts rather than taking them from
                // the group.
                case GroupAction.ActionOneofCase.ExportEx:
                    rule = createExportRule(a.ExportEx);
                    break;

                case GroupAction.ActionOneofCase.Replication:
                    var replicationRule = createReplicationRule(a.Replication);
                    replicationRule.Camera = getCamera(a.Group);
                    rule = replicationRule;
                    break;

                case GroupAction.ActionOneofCase.WriteArchive:
                    var recordRule = createRecordRule(a.WriteArchive);
                    recordRule.Camera = getCamera(a.Group);
                    rule = recordRule;
                    break;

                case GroupAction.ActionOneofCase.CloseAlert:
                    // The close-alert resolution is read from the inner action; the zone is the
                    // group id.
                    rule = new GuiCancelAlertRule { Zone = getCamera(a.Group), Resolution = a.CloseAlert.Resolution};
                    break;

                case GroupAction.ActionOneofCase.RaiseAlert:
                    var alertRule = createAlertRule(a.RaiseAlert);
                    alertRule.Camera = getCamera(a.Group);
                    // The random flag lives on the group wrapper, not on the inner alert action.
                    alertRule.IsRandom = a.Random;
                    rule = alertRule;
                    break;
                case GroupAction.ActionOneofCase.ArmState:
                    var armRule = createArmRule(a.ArmState);
                    armRule.Camera = getCamera(a.Group);
                    rule = armRule;
                    break;
                // For service state, the group id becomes the service itself rather than a camera
                // list.
                case GroupAction.ActionOneofCase.ServiceState:
                    var stateRule = createDetectorStateRule(a.ServiceState);
                    stateRule.Service = a.Group;
                    rule = stateRule;
                    break;
            }

            return rule;
        }

        /// <summary>
        /// Wraps a single value as a one-item array, keeping null as null.
        /// </summary>
        private string[] getCamera(string value)
        {
            return value == null ? null : new[] { value };
        }

        /// <summary>
        /// Unwraps a multi-target action. Every case except ExportEx takes the combined target
        /// list; cases not listed give null.
        /// </summary>
        private GuiMacroRule createGroupExRule(GroupActionEx a)
        {
            GuiMacroRule rule = null;
            // Groups come before objects, so a view list saved in mixed order comes back with all
            // group ids first.
            var data = a.Groups.Concat(a.Objects).ToArray();
            switch (a.ActionCase)
            {
                case GroupActionEx.ActionOneofCase.EmailNotification:
                    var emailRule = createMailRule(a.EmailNotification);
                    emailRule.Camera = data;
                    rule = emailRule;
                    break;

                case GroupActionEx.ActionOneofCase.PushEvent:
                    var pushRule = createPushRule(a.PushEvent);
                    pushRule.Camera = data;
                    rule = pushRule;
                    break;

                case GroupActionEx.ActionOneofCase.Export:
                    var exportRule = createExportRule(a.Export);
                    exportRule.Camera = data;
                    rule = exportRule;
                    break;

                case GroupActionEx.ActionOneofCase.ExportEx:
                    rule = createExportRule(a.ExportEx);
                    break;

                case GroupActionEx.ActionOneofCase.Replication:
                    var replicationRule = createReplicationRule(a.Replication);
                    replicationRule.Camera = data;
                    rule = replicationRule;
                    break;

                case GroupActionEx.ActionOneofCase.WriteArchive:
                    var recordRule = createRecordRule(a.WriteArchive);
                    recordRule.Camera = data;
                    rule = recordRule;
                    break;

                case GroupActionEx.ActionOneofCase.CloseAlert:
                    rule = new GuiCancelAlertRule { Zone = data, Resolution = a.CloseAlert.Resolution };
                    break;

                case GroupActionEx.ActionOneofCase.RaiseAlert:
                    var alertRule = createAlertRule(a.RaiseAlert);
                    alertRule.Camera = data;
                    alertRule.IsRandom = a.Random;
                    rule = alertRule;
                    break;

                case GroupActionEx.ActionOneofCase.ArmState:
                    var armRule = createArmRule(a.ArmState);
                    armRule.Camera = data;
                    rule = armRule;
                    break;
                case GroupActionEx.ActionOneofCase.ServiceState:
                    var stateRule = createDetectorStateRule(a.ServiceState);
                    // A service-state rule holds one service, so only the first target is kept.
                    stateRule.Service = data.FirstOrDefault();
                    rule = stateRule;
                    break;
            }

            return rule;
        }

        /// <summary>
        /// RamAlwaysIfNoActiveAlert maps to RecordAndAlertIfNoActive and every other mode to
        /// RecordAndAlert. The offset is read from milliseconds.
        /// </summary>
        private GuiAlertRule createAlertRule(RaiseAlertAction a)
        {
            var result = new GuiAlertRule
            {
                Camera = getCamera(a.Zone),
                Archive = a.Archive,
                AlertOffset = TimeSpan.FromMilliseconds(a.OffsetMs),
                AlertMode = a.Mode == RaiseAlertAction.Types.RaiseAlertMode.RamAlwaysIfNoActiveAlert
                    ? RecordToArchiveMode.RecordAndAlertIfNoActive
                    : RecordToArchiveMode.RecordAndAlert,
                Priority = a.Priority,
                UserRoles = new List<string>(a.UserRoles),
                RequiredComment = new List<AlertState.Types.ESeverity>(),
                PendingMaxTimeSeconds = a.PendingMaxTimeSeconds,
            };

            // Each flag of the required-comment block adds one severity: false alarm gives
            // SvFalse, suspicious gives Warning, confirmed gives SvAlarm. An absent block leaves
            // the list empty.
            if (a.RequiredComment != null)
            {
                if (a.RequiredComment.FalseAlarm)
                {
                    result.RequiredComment.Add(AlertState.Types.ESeverity.SvFalse);
                }

                if (a.RequiredComment.SuspiciousSituation)
                {
                    result.RequiredComment.Add(AlertState.Types.ESeverity.Warning);
                }

                if (a.RequiredComment.ConfirmedAlarm)
                {
                    result.RequiredComment.Add(AlertState.Types.ESeverity.SvAlarm);
                }
            }

            return result;
        }

        /// <summary>
        /// Copies the service name and the enable flag.
        /// </summary>
        private GuiDetectorStateRule createDetectorStateRule(ServiceStateAction a)
        {
            return new GuiDetectorStateRule { Service = a.Service, Enable = a.Enable };
        }

        /// <summary>
        /// Reached through the table's Action entry. The set oneof member is passed back into the
        /// same table, so each concrete action reaches its own builder; an unset oneof, or a member
        /// type with no entry, gives null.
        /// </summary>
        private GuiMacroRule createGuiMacroRule(Action action)
        {
            switch (action.TypeCase)
            {
                case Action.TypeOneofCase.WriteArchive:
                    return _guiConstructor.Convert(action.WriteArchive);

                case Action.TypeOneofCase.SwitchRelay:
                    return _guiConstructor.Convert(action.SwitchRelay);

                case Action.TypeOneofCase.GotoPtz:
                    return _guiConstructor.Convert(action.GotoPtz);

                case Action.TypeOneofCase.GotoPtzTour:
                    return _guiConstructor.Convert(action.GotoPtzTour);

                case Action.TypeOneofCase.VoiceNotification:
                    return _guiConstructor.Convert(action.VoiceNotification);

                case Action.TypeOneofCase.AudioNotification:
                    return _guiConstructor.Convert(action.AudioNotification);

                case Action.TypeOneofCase.EmailNotification:
                    return _guiConstructor.Convert(action.EmailNotification);

                case Action.TypeOneofCase.PushEvent:
                    return _guiConstructor.Convert(action.PushEvent);

                case Action.TypeOneofCase.Gui:
                    return _guiConstructor.Convert(action.Gui);

                case Action.TypeOneofCase.Export:
                    return _guiConstructor.Convert(action.Export);

                case Action.TypeOneofCase.ExportEx:
                    return _guiConstructor.Convert(action.ExportEx);

                case Action.TypeOneofCase.Special:
                    return _guiConstructor.Convert(action.Special);

                case Action.TypeOneofCase.Replication:
                    return _guiConstructor.Convert(action.Replication);

                case Action.TypeOneofCase.ServiceState:
                    return _guiConstructor.Convert(action.ServiceState);

                case Action.TypeOneofCase.WebQuery:
                    return _guiConstructor.Convert(action.WebQuery);

                case Action.TypeOneofCase.RaiseAlert:
                    return _guiConstructor.Convert(action.RaiseAlert);
                case Action.TypeOneofCase.ArmState:
                    return _guiConstructor.Convert(action.ArmState);
                case Action.TypeOneofCase.Configure:
                    return _guiConstructor.Convert(action.Configure);
                case Action.TypeOneofCase.Macro:
                    return _guiConstructor.Convert(action.Macro);
                case Action.TypeOneofCase.Group:
                    return _guiConstructor.Convert(action.Group);

                case Action.TypeOneofCase.GroupEx:
                    return _guiConstructor.Convert(action.GroupEx);

                case Action.TypeOneofCase.CloseAlert:
                    return _guiConstructor.Convert(action.CloseAlert);

                case Action.TypeOneofCase.Acfa:
                    return _guiConstructor.Convert(action.Acfa);

                default:
                    return null;
            }
        }

        /// <summary>
        /// The post-event timeout is shown as the rule's CancelTimeout, which the cancel logic in
        /// convert may later overwrite from the surrounding action rule.
        /// </summary>
        private GuiRecordRule createRecordRule(WriteArchiveAction a)
        {
            return new GuiRecordRule
            {
                Camera = getCamera(a.Camera),
                Archive = a.Archive,
                CancelTimeout = TimeSpan.FromMilliseconds(a.PostEventTimeoutMs),
                PreRecord = TimeSpan.FromMilliseconds(a.MinPrerecordMs),
                Fps = a.Fps
            };
        }

        /// <summary>
        /// The replication mode is translated by getMode, and the span is read back from
        /// milliseconds as Duration.
        /// </summary>
        private GuiReplicationRule createReplicationRule(ReplicationAction a)
        {
            return new GuiReplicationRule
            {
                Mode = getMode(a.Mode),
                Duration = TimeSpan.FromMilliseconds(a.SpanMs),
                TimeZone = a.TimezoneId,
                Offset = TimeSpan.FromMilliseconds(a.OffsetMs),
                Camera = getCamera(a.Camera),
                Archive = a.Archive
            };
        }

        /// <summary>
        /// Relay and effect are copied as they are; the reverse inline entry only replaces a null
        /// relay with an empty string.
        /// </summary>
        private GuiRelayRule createRelayRule(SwitchRelayAction a)
        {
            return new GuiRelayRule { Relay = a.Relay, Effect = a.Effect };
        }

        /// <summary>
        /// The zone becomes a one-item array, or null.
        /// </summary>
        private GuiCancelAlertRule createCloseAlertRule(CloseAlertAction a)
        {
            return new GuiCancelAlertRule { Zone = getCamera(a.Zone), Resolution = a.Resolution };
        }

        /// <summary>
        /// Five replication modes map one-to-one to view modes; anything else shows as None.
        /// </summary>
        private ZoneOrDurationPropertyView.Modes getMode(ReplicationAction.Types.EMode eMode)
        {
            switch (eMode)
            {
                case ReplicationAction.Types.EMode.RmBlindReplication: return ZoneOrDurationPropertyView.Modes.SnapshotOrWholePeriod;
                case ReplicationAction.Types.EMode.RmOfflineFragment: return ZoneOrDurationPropertyView.Modes.Offline;
                case ReplicationAction.Types.EMode.RmTimezoneFragment: return ZoneOrDurationPropertyView.Modes.Zone;
                case ReplicationAction.Types.EMode.RmSpecifiedFragment: return ZoneOrDurationPropertyView.Modes.Duration;
                case ReplicationAction.Types.EMode.RmRuntimeFragment: return ZoneOrDurationPropertyView.Modes.Event;
                default: return ZoneOrDurationPropertyView.Modes.None;
            }
        }

        /// <summary>
        /// Inverse of the replication getMode, except that None and any unknown mode become
        /// RmBlindReplication, which reads back as SnapshotOrWholePeriod.
        /// </summary>
        private ReplicationAction.Types.EMode getEMode(ZoneOrDurationPropertyView.Modes mode)
        {
            switch (mode)
            {
                case ZoneOrDurationPropertyView.Modes.SnapshotOrWholePeriod: return ReplicationAction.Types.EMode.RmBlindReplication;
                case ZoneOrDurationPropertyView.Modes.Offline: return ReplicationAction.Types.EMode.RmOfflineFragment;
                case ZoneOrDurationPropertyView.Modes.Zone: return ReplicationAction.Types.EMode.RmTimezoneFragment;
                case ZoneOrDurationPropertyView.Modes.Duration: return  ReplicationAction.Types.EMode.RmSpecifiedFragment;
                case ZoneOrDurationPropertyView.Modes.Event: return  ReplicationAction.Types.EMode.RmRuntimeFragment;
                default: return ReplicationAction.Types.EMode.RmBlindReplication;
            }
        }

        private GuiPresetRule createPresetRule(GotoPTZPresetAction a)
        {
            // Model speed is a fraction and the view uses percent: 0.75 becomes 75, and casting to
            // int truncates 0.756 to 75. KeepTime is in seconds.
            return new GuiPresetRule
            {
                Telemetry = a.Telemetry,
                PresetIndex = a.PresetNumber,
                Speed = (int)(a.Speed * 100),
                Priority = a.Priority,
                KeepTime = TimeSpan.FromSeconds(a.KeepTime)
            };
        }

        /// <summary>
        /// Divides by 100.0 so that integer percent becomes a fractional speed: 75 becomes 0.75.
        /// </summary>
        private GotoPTZPresetAction createPresetAction(GuiPresetRule r)
        {
            return new GotoPTZPresetAction
            {
                Telemetry = r.Telemetry,
                PresetNumber = r.PresetIndex,
                Speed = r.Speed / 100.0,
                Priority = r.Priority,
                KeepTime = (int)r.KeepTime.TotalSeconds
            };
        }

        /// <summary>
        /// Copies the command, telemetry, tour name and priority; KeepTime is read from seconds.
        /// </summary>
        private GuiTourRule createTourRule(GotoPTZTourAction a)
        {
            return new GuiTourRule
            {
                Command = a.CommandType,
                Telemetry = a.Telemetry,
                TourName = a.TourName,
                Priority = a.Priority,
                KeepTime = TimeSpan.FromSeconds(a.KeepTime)
            };
        }

        /// <summary>
        /// Telemetry and tour name become empty strings when null.
        /// </summary>
        private GotoPTZTourAction createTourAction(GuiTourRule r)
        {
            var result = new GotoPTZTourAction
            {
                CommandType = r.Command,
                Telemetry = getValueOrEmpty(r.Telemetry),
                TourName = getValueOrEmpty(r.TourName)
            };

            // Priority and keep time matter only for starting a tour, so other commands leave them
            // at their defaults.
            if (r.Command == GotoPTZTourAction.Types.TourCommand.TcStart)
            {
                result.Priority = r.Priority;
                result.KeepTime = (int)r.KeepTime.TotalSeconds;
            }

            return result;
        }

        private GuiExportRule createExportRule(MMExportAction a)
        {
            // Masking is decoded from two flags: no ApplyMask gives NotApply, ApplyMask with
            // InvertMask gives ApplyAndInvert, and ApplyMask alone gives Apply. The single camera
            // becomes a one-item array.
            return new GuiExportRule
            {
                Mode = getMode(a.Mode),
                Duration = TimeSpan.FromMilliseconds(a.SpanMs),
                TimeZone = a.Timezone,
                Offset = TimeSpan.FromMilliseconds(a.OffsetMs),
                Agent = a.ExportAgent,
                Camera = getCamera(a.Camera),
                Archive = a.Archive,
                FileName = a.FilenameFormat,
                Comment = a.CommentFormat,
                Tracks = a.Tracks.ToArray(),
                HighlightAreas = a.HighlightAreas,
                MaskingPrivacy = a.ApplyMask ? a.InvertMask ? MaskingPrivacy.ApplyAndInvert : MaskingPrivacy.Apply : MaskingPrivacy.NotApply
            };
        }

        /// <summary>
        /// Cameras come from each camera context in order. The archive is taken from the first
        /// context only, and tracks from all contexts are flattened into one list.
        /// </summary>
        private GuiExportRule createExportRule(MMExportActionEx a)
        {
            return new GuiExportRule
            {
                Mode = getExportExMode(a.Mode),
                Duration = TimeSpan.FromMilliseconds(a.SpanMs),
                TimeZone = a.Timezone,
                Offset = TimeSpan.FromMilliseconds(a.OffsetMs),
                Agent = a.ExportAgent,
                FileName = a.FilenameFormat,
                Comment = a.CommentFormat,
                Camera = (from c in a.CameraContexts select c.Camera).ToArray(),
                Archive = a.CameraContexts.FirstOrDefault()?.Archive,
                Tracks = (from c in a.CameraContexts from t in c.Tracks select t).ToArray(),
                HighlightAreas = a.HighlightAreas,
                MaskingPrivacy = a.ApplyMask ? a.InvertMask ? MaskingPrivacy.ApplyAndInvert : MaskingPrivacy.Apply : MaskingPrivacy.NotApply
            };
        }

        /// <summary>
        /// Four export modes map to view modes; anything else shows as None.
        /// </summary>
        private ZoneOrDurationPropertyView.Modes getMode(MMExportAction.Types.ExportMode exportMode)
        {
            switch (exportMode)
            {
                case MMExportAction.Types.ExportMode.EmSnapshot: return ZoneOrDurationPropertyView.Modes.SnapshotOrWholePeriod;
                case MMExportAction.Types.ExportMode.EmTimezoneFragment: return ZoneOrDurationPropertyView.Modes.Zone;
                case MMExportAction.Types.ExportMode.EmSpecifiedFragment: return ZoneOrDurationPropertyView.Modes.Duration;
                case MMExportAction.Types.ExportMode.EmRuntimeFragment: return ZoneOrDurationPropertyView.Modes.Event;
                default: return ZoneOrDurationPropertyView.Modes.None;
            }
        }

        /// <summary>
        /// Same mapping as for MMExportAction, applied to the extended action's own enum.
        /// </summary>
        private ZoneOrDurationPropertyView.Modes getExportExMode(MMExportActionEx.Types.ExportMode exportMode)
        {
            switch (exportMode)
            {
                case MMExportActionEx.Types.ExportMode.EmSnapshot: return ZoneOrDurationPropertyView.Modes.SnapshotOrWholePeriod;
                case MMExportActionEx.Types.ExportMode.EmTimezoneFragment: return ZoneOrDurationPropertyView.Modes.Zone;
                case MMExportActionEx.Types.ExportMode.EmSpecifiedFragment: return ZoneOrDurationPropertyView.Modes.Duration;
                case MMExportActionEx.Types.ExportMode.EmRuntimeFragment: return ZoneOrDurationPropertyView.Modes.Event;
                default: return ZoneOrDurationPropertyView.Modes.None;
            }
        }

        /// <summary>
        /// Offline has no export equivalent, so it, None and unknown modes all save as EmSnapshot.
        /// </summary>
        private MMExportAction.Types.ExportMode getExportMode(ZoneOrDurationPropertyView.Modes mode)
        {
            switch (mode)
            {
                case ZoneOrDurationPropertyView.Modes.SnapshotOrWholePeriod: return MMExportAction.Types.ExportMode.EmSnapshot;
                case ZoneOrDurationPropertyView.Modes.Zone: return MMExportAction.Types.ExportMode.EmTimezoneFragment;
                case ZoneOrDurationPropertyView.Modes.Duration: return  MMExportAction.Types.ExportMode.EmSpecifiedFragment;
                case ZoneOrDurationPropertyView.Modes.Event: return  MMExportAction.Types.ExportMode.EmRuntimeFragment;
                default: return MMExportAction.Types.ExportMode.EmSnapshot;
            }
        }

        /// <summary>
        /// A single GUID target becomes a GroupAction, several targets or a one-slash path become a
        /// GroupActionEx, and anything else stays a plain action. The inner Camera is emptied only
        /// for the GroupActionEx case.
        /// </summary>
        private object createReplicationAction(GuiReplicationRule rule)
        {
            identifyTargetRule(rule.Camera, out var groupActionEx, out var groupAction, out var action);
            var camera = rule.Camera?.FirstOrDefault();
            var result = new ReplicationAction
            {
                OffsetMs = (int) rule.Offset.TotalMilliseconds,
                Camera = groupActionEx ? string.Empty : getValueOrEmpty(camera),
                Archive = getValueOrEmpty(rule.Archive),
                Mode = getEMode(rule.Mode),
                TimezoneId = getValueOrEmpty(rule.TimeZone),
                SpanMs = (int)rule.Duration.TotalMilliseconds
            };

            if (groupActionEx)
            {
                var groupRule = new GroupActionEx
                {
                    Replication = result
                };

                fillObjectsGroups(rule.Camera, groupRule);
                return groupRule;
            }

            if (groupAction)
            {
                return new GroupAction
                {
                    Replication = result,
                    Group = camera
                };
            }

            return result;
        }

        /// <summary>
        /// Always saves as MMExportAction, even when the view rule was loaded from
        /// MMExportActionEx.
        /// </summary>
        private object createExportAction(GuiExportRule rule)
        {
            identifyTargetRule(rule.Camera, out var groupActionEx, out var groupAction, out var action);
            var camera = rule.Camera?.FirstOrDefault();
            var result = new MMExportAction
            {
                ExportAgent = rule.Agent,
                OffsetMs = (int)rule.Offset.TotalMilliseconds,
                Camera = groupActionEx ? string.Empty : getValueOrEmpty(camera),
                Archive = getValueOrEmpty(rule.Archive),
                Mode = getExportMode(rule.Mode),
                Timezone = rule.TimeZone,
                SpanMs = (int)rule.Duration.TotalMilliseconds,
                ApplyMask = rule.MaskingPrivacy != MaskingPrivacy.NotApply,
                InvertMask = rule.MaskingPrivacy == MaskingPrivacy.ApplyAndInvert,
                HighlightAreas = rule.HighlightAreas
            };

            // The file name and comment templates are set only when non-empty, so null or empty
            // view values leave the model fields at their defaults.
            if (!string.IsNullOrEmpty(rule.FileName))
            {
                result.FilenameFormat = rule.FileName;
            }

            if (!string.IsNullOrEmpty(rule.Comment))
            {
                result.CommentFormat = rule.Comment;
            }

            // A null track list adds no tracks.
            if (rule.Tracks != null)
            {
                result.Tracks.AddRange(rule.Tracks);
            }

            if (groupActionEx)
            {
                var groupRule = new GroupActionEx
                {
                    Export = result
                };

                fillObjectsGroups(rule.Camera, groupRule);
                return groupRule;
            }

            if (groupAction)
            {
                return new GroupAction
                {
                    Export = result,
                    Group = camera
                };
            }

            return result;
        }

        private object createAudioNotificationAction(GuiVoiceOnServerRule r)
        {
            // The sink action's own timeout is used only when cancel conditions exist and
            // TimeoutOrCondition is off. With conditions, the flag off and a 20-second
            // CancelTimeout this stores 20000; in every other case it stores 0, and the timeout
            // lives on the action rule instead.
            var command = new SinkAudioNotificationAction
            {
                SinkEndpoint = r.Notifier,
                TimeoutMs = (int)((r.Conditions.Any() && !r.TimeoutOrCondition ? r.CancelTimeout : TimeSpan.Zero)).TotalMilliseconds
            };

            // The source string is split on ';'. The first piece is the source endpoint, and the
            // last piece becomes the state control when there are two or more: "mic;ctl" gives
            // source "mic" and state "ctl".
            var sources = r.AudioSource.SplitBySeparator(";");
            if (sources.Any())
            {
                command.SourceEndpoint = sources.First();
                if (sources.Length > 1)
                {
                    command.StateControl = sources.Last();
                }
            }

            return command;
        }

        /// <summary>
        /// Joins source and state control with ';' so that createAudioNotificationAction can split
        /// them again. CancelTimeout here may be overwritten by the cancel logic in convert.
        /// </summary>
        private GuiVoiceOnServerRule createVoiceOnServerRule(SinkAudioNotificationAction a)
        {
            var result = new GuiVoiceOnServerRule();
            result.Notifier = a.SinkEndpoint;
            result.AudioSource = new[] { a.SourceEndpoint, a.StateControl }.JoinToString(";");
            result.CancelTimeout = TimeSpan.FromMilliseconds(a.TimeoutMs);
            return result;
        }

        /// <summary>
        /// Chooses the model form for a target list. Null or empty gives a plain action. A single
        /// entry that is empty or has more than one '/' gives a plain action, and a single GUID
        /// gives GroupAction. Everything else gives GroupActionEx: one non-GUID entry with at most
        /// one '/', or two or more entries.
        /// </summary>
        private void identifyTargetRule(string[] data, out bool isGroupActionEx, out bool isGroupAction, out bool isAction)
        {
            isGroupActionEx = false;
            isGroupAction = false;
            isAction = false;
            if (data.IsNullOrEmpty())
            {
                isAction = true;
                return;
            }

            if (data.Length == 1)
            {
                var camera = data.First();
                // For example ["a/b/c"] stays a plain action, while ["a/b"] falls through to
                // GroupActionEx.
                if (camera.IsNullOrEmpty() || camera.Count(c => c == '/') > 1)
                {
                    isAction = true;
                    return;
                }

                if (Guid.TryParse(data.First(), out _))
                {
                    isGroupAction = true;
                    return;
                }
            }

            isGroupActionEx = true;
        }

        /// <summary>
        /// The inner camera is emptied under either group wrapper. The archive is also emptied when
        /// there is no camera, so an archive is only ever stored together with a single camera.
        /// </summary>
        private object createRecordAction(GuiRecordRule rule)
        {
            identifyTargetRule(rule.Camera, out var groupActionEx, out var groupAction, out var action);
            var camera = rule.Camera?.FirstOrDefault();
            var result = new WriteArchiveAction
            {
                Camera = groupActionEx || groupAction ? string.Empty : getValueOrEmpty(camera),
                Archive = groupActionEx || groupAction || camera.IsNullOrEmpty() ? string.Empty : getValueOrEmpty(rule.Archive),
                PostEventTimeoutMs = (int)rule.CancelTimeout.TotalMilliseconds,
                MinPrerecordMs = (int)rule.PreRecord.TotalMilliseconds,
                Fps = rule.Fps
            };

            if (groupActionEx)
            {
                var groupRule = new GroupActionEx
                {
                    WriteArchive = result
                };

                fillObjectsGroups(rule.Camera, groupRule);
                return groupRule;
            }

            if (groupAction)
            {
                return new GroupAction
                {
                    WriteArchive = result,
                    Group = camera
                };
            }

            return result;
        }

        private object createCancelAlertAction(GuiCancelAlertRule rule)
        {
            identifyTargetRule(rule.Zone, out var groupActionEx, out var groupAction, out var action);
            var zone = rule.Zone?.FirstOrDefault();
            // CloseLocked is always set to true on save, and the view does not read it back.
            var result = new CloseAlertAction
            {
                Zone = groupActionEx || groupAction ? string.Empty : getValueOrEmpty(zone),
                Resolution = rule.Resolution,
                CloseLocked = true
            };

            if (groupActionEx)
            {
                var groupRule = new GroupActionEx
                {
                    CloseAlert = result
                };

                fillObjectsGroups(rule.Zone, groupRule);
                return groupRule;
            }

            if (groupAction)
            {
                return new GroupAction
                {
                    CloseAlert = result,
                    Group = zone
                };
            }

            return result;
        }

        /// <summary>
        /// Builds the alert the same way as createRecordAction, then adds roles, required comments
        /// and the group wrapper.
        /// </summary>
        private object createGenerateAlertAction(GuiAlertRule rule)
        {
            identifyTargetRule(rule.Camera, out var groupActionEx, out var groupAction, out var action);
            var camera = rule.Camera?.FirstOrDefault();
            var result = new RaiseAlertAction
            {
                Zone = groupActionEx || groupAction ? string.Empty : getValueOrEmpty(camera),
                Archive = groupActionEx || groupAction || camera.IsNullOrEmpty() ? string.Empty : getValueOrEmpty(rule.Archive),
                OffsetMs = (int)rule.AlertOffset.TotalMilliseconds,
                Priority = rule.Priority,
                Mode = rule.AlertMode == RecordToArchiveMode.RecordAndAlertIfNoActive
                    ? RaiseAlertAction.Types.RaiseAlertMode.RamAlwaysIfNoActiveAlert
                    : RaiseAlertAction.Types.RaiseAlertMode.RamAlways,
                PendingMaxTimeSeconds = rule.PendingMaxTimeSeconds
        };

            if (rule.UserRoles != null)
            {
                result.UserRoles.Add(rule.UserRoles);
            }

            // The required-comment block is written only when at least one severity is chosen, and
            // each flag records whether that severity is in the list.
            if (rule.RequiredComment?.Any() ?? false)
            {
                result.RequiredComment = new Norvivio.Bl.Logic.MandatoryComment
                {
                    FalseAlarm = rule.RequiredComment.Contains(AlertState.Types.ESeverity.SvFalse),
                    SuspiciousSituation = rule.RequiredComment.Contains(AlertState.Types.ESeverity.Warning),
                    ConfirmedAlarm = rule.RequiredComment.Contains(AlertState.Types.ESeverity.SvAlarm)
                };
            }

            if (groupActionEx)
            {
                var groupRule = new GroupActionEx
                {
                    RaiseAlert = result
                };

                fillObjectsGroups(rule.Camera, groupRule);
                return groupRule;
            }

            // The random flag is carried on the GroupAction wrapper.
            if (groupAction)
            {
                return new GroupAction
                {
                    RaiseAlert = result,
                    Group = camera,
                    Random = rule.IsRandom
                };
            }

            return result;
        }

        /// <summary>
        /// A service given as a GUID is treated as a group: the inner Service is emptied and the
        /// GUID goes into GroupAction.Group. Any other value stays a plain action.
        /// </summary>
        private object createServiceStateAction(GuiDetectorStateRule r)
        {
            var isGroup = Guid.TryParse(r.Service, out _);
            var result = new ServiceStateAction
            {
                Service = isGroup ? string.Empty : getValueOrEmpty(r.Service),
                Enable = r.Enable,
            };

            if (!isGroup)
            {
                return result;
            }

            return new GroupAction { ServiceState = result, Group = r.Service };
        }

        /// <summary>
        /// Follows the same target rules as the other group-capable builders. The arm flag comes
        /// from which view type was registered.
        /// </summary>
        private object createArmAction(GuiArmRule rule, bool arm)
        {
            identifyTargetRule(rule.Camera, out var groupActionEx, out var groupAction, out var action);
            var camera = rule.Camera?.FirstOrDefault();
            var result = new ArmStateAction()
            {
                Zone = groupActionEx || groupAction ? string.Empty : getValueOrEmpty(camera),
                NewState = arm
            };

            if (groupActionEx)
            {
                var groupRule = new GroupActionEx
                {
                    ArmState = result
                };

                fillObjectsGroups(rule.Camera, groupRule);
                return groupRule;
            }

            if (groupAction)
            {
                return new GroupAction
                {
                    ArmState = result,
                    Group = camera
                };
            }

            return result;
        }

        /// <summary>
        /// GUID strings go to Groups and other non-empty values go to Objects; null or empty
        /// entries are dropped. The list itself must not be null.
        /// </summary>
        private void fillObjectsGroups(string[] objectOrGroup, GroupActionEx target)
        {
            foreach (var value in objectOrGroup)
            {
                if (Guid.TryParse(value, out var _))
                {
                    target.Groups.Add(value);
                    continue;
                }

                if (!value.IsNullOrEmpty())
                {
                    target.Objects.Add(value);
                }
            }
        }

        /// <summary>
        /// Turns null or empty into string.Empty so that model string fields never receive null.
        /// </summary>
        private string getValueOrEmpty(string value)
        {
            return value.IsNullOrEmpty() ? string.Empty : value;
        }

        /// <summary>
        /// Stores the server speaker, microphone and sensitivity with a zero timeout and empty role
        /// and media file.
        /// </summary>
        private object createVoiceFromClientStartAction(GuiVoiceFromClientStartRule r)
        {
            return new Norvivio.Bl.Logic.GuiAction
            {
                Id = VOICE_FROM_CLIENT_START_RULE_ID,
                Data = new ClientVoiceActionParams(getValueOrEmpty(r.ServerSpeaker), r.ClientMic, r.Sensivity, TimeSpan.Zero, string.Empty, string.Empty).Serialize()
            };
        }

        /// <summary>
        /// Like the start action, but the sensitivity is fixed at 0.
        /// </summary>
        private object createVoiceFromClientStopAction(GuiVoiceFromClientStopRule r)
        {
            return new Norvivio.Bl.Logic.GuiAction
            {
                Id = VOICE_FROM_CLIENT_STOP_RULE_ID,
                Data = new ClientVoiceActionParams(getValueOrEmpty(r.ServerSpeaker), r.ClientMic, 0, TimeSpan.Zero, string.Empty, string.Empty).Serialize()
            };
        }

        /// <summary>
        /// Stores the client speaker and cancel timeout, with no microphone and empty role and
        /// media file.
        /// </summary>
        private object createVoiceOnClientStopAction(GuiVoiceOnClientStopRule r)
        {
            return new GuiAction
            {
                Id = VOICE_ON_CLIENT_STOP_RULE_ID,
                Data = new ClientVoiceActionParams(getValueOrEmpty(r.ClientSpeaker), null, 0, r.CancelTimeout, string.Empty, string.Empty).Serialize()
            };
        }

        /// <summary>
        /// A lookup from exact argument type to a conversion delegate, filled in the constructor
        /// and used read-only afterwards.
        /// </summary>
        private class Converter<TResult>
        {
            private readonly Dictionary<Type, Delegate> _converters = new Dictionary<Type, Delegate>();

            /// <summary>
            /// Registering the same type again replaces the earlier delegate. The method returns
            /// the converter itself so that registrations can be chained.
            /// </summary>
            public Converter<TResult> Add<TArg>(Func<TArg, TResult> converter)
            {
                _converters[typeof(TArg)] = converter;
                return this;
            }

            /// <summary>
            /// Looks up o.GetType(), so a derived type needs its own entry. An unregistered type
            /// returns default(TResult), which is null for the reference types used here. o must
            /// not be null.
            /// </summary>
            public TResult Convert(object o)
            {
                if (!_converters.TryGetValue(o.GetType(), out var converter))
                {
                    return default(TResult);
                }

                // DynamicInvoke wraps any exception thrown by the delegate in a
                // TargetInvocationException.
                return (TResult)converter.DynamicInvoke(o);
            }
        }

        /// <summary>
        /// Parses GuiAction.Data, choosing between the serialized form and the older pipe-separated
        /// form.
        /// </summary>
        public class GuiActionDataParser
        {
            private readonly Dictionary<Type, Delegate> _oldFormatParsers = new Dictionary<Type, Delegate>();

            /// <summary>
            /// Legacy parsers exist only for SearchArchiveRuleData and ClientLayoutActionData;
            /// every other type is always deserialized.
            /// </summary>
            public GuiActionDataParser()
            {
                add<SearchArchiveRuleData>(parserOpenCameraMomentQuestData);
                add<ClientLayoutActionData>(parserClientLayoutActionData);
            }

            /// <summary>
            /// Data containing '|' goes to the legacy parser registered for TResult, if there is
            /// one. Null or empty data, data without '|', and types with no legacy parser all go to
            /// SerializeHelper.
            /// </summary>
            public TResult Parse<TResult>(string data, string id) where TResult : SerializableGuiActionRuleData
            {
                if (!string.IsNullOrEmpty(data) && data.Contains("|") && _oldFormatParsers.TryGetValue(typeof(TResult), out var parser))
                {
                    return (TResult)parser.DynamicInvoke(data, id);
                }

                return SerializeHelper.DeserializeObject<TResult>(data);
            }

            /// <summary>
            /// Field positions in the pipe form depend on the id, so the id chooses the layout
            /// below. A missing or non-numeric monitor field gives 0.
            /// </summary>
            private ClientLayoutActionData parserClientLayoutActionData(string data, string id)
            {
                var parts = data.Split('|');
                id = id?.ToLower(); // for non actual version any symbol in lower case
                // Layout order: 0 layout id, 1 monitor, 2 domain, 3 role. "L1|2|D|R" gives layout
                // L1 on monitor 2.
                if (id == LAYOUT_RULE_ID)
                {
                    return new ClientLayoutActionData
                    {
                        LayoutId = parts.ElementAtOrDefault(0),
                        MonitorNumber = int.TryParse(parts.ElementAtOrDefault(1), out var monitorNumber) ? monitorNumber : 0,
                        DomainName = parts.ElementAtOrDefault(2),
                        RoleName = parts.ElementAtOrDefault(3)
                    };
                }

                // Restore order: 1 monitor, 2 role.
                if (id == LAYOUT_RESTORE_RULE_ID)
                {
                    return new ClientLayoutActionData
                    {
                        RoleName = parts.ElementAtOrDefault(2),
                        MonitorNumber = int.TryParse(parts.ElementAtOrDefault(1), out var monitorNumber) ? monitorNumber : 0
                    };
                }

                if (id == LAYOUT_START_SLIDE_SHOW_RULE_ID || id == LAYOUT_STOP_SLIDE_SHOW_RULE_ID)
                {
                    var isStart = id == LAYOUT_START_SLIDE_SHOW_RULE_ID;
                    // A missing or non-numeric slideshow number defaults to 0 for start and -1 for
                    // stop; the role is at 0 and the monitor at 1.
                    var slideshowNumber = int.TryParse(parts.ElementAtOrDefault(2), out var number) ? number : isStart ? 0 : -1;
                    return new ClientLayoutActionData
                    {
                        RoleName = parts.ElementAtOrDefault(0),
                        MonitorNumber = int.TryParse(parts.ElementAtOrDefault(1), out var monitorNumber) ? monitorNumber : 0,
                        SlideshowNumber = slideshowNumber
                    };
                }

                // Camera order: 0 object, 1 domain, 2 role, 3 monitor. "cam|D|R|x" gives monitor 0
                // because "x" does not parse.
                if (id.In(LAYOUT_CAMERA_RULE_ID_SELECT,
                    LAYOUT_CAMERA_RULE_ID_ZOOM_IN,
                    LAYOUT_CAMERA_RULE_ID_ZOOM_OUT,
                    LAYOUT_CAMERA_RULE_ID_MAP,
                    LAYOUT_CAMERA_RULE_ID_IMMERSION,
                    LAYOUT_CAMERA_RULE_ID_MARK,
                    LAYOUT_CAMERA_RULE_ID_UN_MARK,
                    LAYOUT_CAMERA_RULE_ID_ARCHIVE))
                {
                    return new ClientLayoutActionData
                    {
                        Object = parts.ElementAtOrDefault(0),
                        DomainName = parts.ElementAtOrDefault(1),
                        RoleName = parts.ElementAtOrDefault(2),
                        MonitorNumber = int.TryParse(parts.ElementAtOrDefault(3), out var monitorNumber) ? monitorNumber : 0
                    };
                }

                // Any other id, including the open-map id, throws here when its data is in pipe
                // form.
                throw new Exception("Data parsing for " + id + " is not supported. New serializable format should be used.");
            }

            /// <summary>
            /// Uses the first word as the camera name, with an empty query and ExecuteOnInitiator
            /// false; the role comes from LineDelimitedGuiActionRuleData.
            /// </summary>
            private SearchArchiveRuleData parserOpenCameraMomentQuestData(string data, string id)
            {
                var lineData = new LineDelimitedGuiActionRuleData(data);
                return new SearchArchiveRuleData(lineData.Words.First(), string.Empty, lineData.RoleName, false);
            }

            /// <summary>
            /// Keyed by result type, so a later registration for the same type replaces the earlier
            /// one.
            /// </summary>
            private void add<TResult>(global::System.Func<string, string, TResult> oldFormatParser)
            {
                _oldFormatParsers[typeof(TResult)] = oldFormatParser;
            }
        }
    }
}
