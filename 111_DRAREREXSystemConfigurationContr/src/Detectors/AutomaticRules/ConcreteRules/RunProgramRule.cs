/*
 * Lets a user set up an automatic rule that runs a program, using two editable text properties for
 * the executable path and its command-line parameters. When an existing GUI action is given, its
 * serialized data fills those properties. Applying the rule serializes the values back into a GUI
 * action under a fixed identifier. Reinitialize restores the properties from the parameters that
 * were last loaded or applied.
 */
using System;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog;
using RuleProperties = DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog.RuleProperties;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules.ConcreteRules
{
    public class RunProgramRule : RuleBase
    {
        /// <summary>
        /// Fixed identifier under which every edited run-program action is handed to the collector
        /// in ApplyCurrentValuesToRule.
        /// </summary>
        public const string ID_VALUE_FOR_ACTIVATED_RULE = "566F7A47-7C72-4262-AC84-11CAAAD47D17";        
        
        /// <summary>
        /// Null for a rule created from scratch; replaced with the collector's result each time
        /// changed values are applied.
        /// </summary>
        private RuleAction.GuiAction? _guiAction;
        /// <summary>
        /// Last parameters loaded from or written to the action; Reinitialize copies them back into
        /// the two property views.
        /// </summary>
        private RunProgramParams _currentParams;
        private readonly RuleProperties.StringRulePropertyView _exePathProperty;
        private readonly RuleProperties.StringRulePropertyView _commandLineParam;

        public RunProgramRule(IRulesRestrictionController restrictionController, RuleAction.GuiAction? rule) : base(restrictionController)
        {
            _guiAction = rule;
            Name = StringResources.AutomaticRule_RunProgram;
         
            _exePathProperty = AutomaticRulesControlsFactory.CreateStringRulePropertyView(string.Empty, false);
            _exePathProperty.Title = StringResources.AutomaticRule_RunProgram_ExePath;
            _exePathProperty.Description = StringResources.AutomaticRule_RunProgram_ExePath;
            AddAndSubscribeProperty(_exePathProperty);

            _commandLineParam = AutomaticRulesControlsFactory.CreateStringRulePropertyView(string.Empty, true);
            _commandLineParam.Title = StringResources.AutomaticRule_RunProgram_CommandLineFieldName;
            _commandLineParam.Description = StringResources.AutomaticRule_RunProgram_CommandLine;                      
            AddAndSubscribeProperty(_commandLineParam);

            // Only an existing action carries serialized data to show; a new rule keeps the empty
            // values the views were created with.
            if (_guiAction != null)
            {
                _currentParams = RunProgramParams.Deserialize(rule.Value.Data);
                _exePathProperty.Value = _currentParams.ExePath;
                _commandLineParam.Value = _currentParams.CommandLineParams;
            }

            // Set last, after both properties are registered and filled from any existing action.
            IsFullyCreated = true;
        }

        public override RuleType Type { get { return RuleType.RunProgram; } }

        protected override void RefillBusinessObjects()
        {
        }

        protected override void ApplyCurrentValuesToRule(IAutomaticRulesCollector collector)
        {
            // An untouched rule passes the original action back as it is instead of re-serializing
            // it.
            if (EditingStatus == EditingStatus.Unchanged)
            {
                collector.CollectGuiActionRule(_guiAction);
            }
            else
            {
                // Edited values are captured into fresh parameters, so a later Reinitialize shows
                // what was applied rather than what was first loaded.
                _currentParams = new RunProgramParams(_exePathProperty.Value, _commandLineParam.Value);
                // The collector's returned action is kept, so a later unchanged apply passes this
                // new action instead of the original.
                _guiAction = collector.CollectGuiActionRule(new Guid(ID_VALUE_FOR_ACTIVATED_RULE), _currentParams.Serialize());
            }            
        }

        public override void Reinitialize()
        {
            base.Reinitialize();

            _exePathProperty.Value = _currentParams.ExePath;
            _commandLineParam.Value = _currentParams.CommandLineParams;
        }
    }
}
