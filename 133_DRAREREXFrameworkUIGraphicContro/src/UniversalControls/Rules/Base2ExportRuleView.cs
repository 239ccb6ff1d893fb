/*
 * Adds a zone-or-duration time limit parameter to the export rule view and exposes the rule's
 * macro conditions. FillProperties registers the time limit control. Once a Source is bound,
 * CreateRequiredParameters copies Mode, TimeZone and Duration from the rule into that control, and
 * OnModifiedChanged copies them back, so the rule and the view stay in step both ways.
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    using global::System.Linq;
    using global::System.Threading.Tasks;

    using DRAREREX.Framework.UI.LocalizableResources;

    [Caption(nameof(StringResources.MacroRulesView_ExportRuleView))]
    public class Base2ExportRuleView<T> : BaseExportRuleView<T>, IMacroConditions
        where T : GuiExportRule
    {
        /// <summary>
        /// Returns the rule's own list, so changes made through IMacroConditions alter the rule
        /// directly.
        /// </summary>
        public global::System.Collections.Generic.List<Norvivio.Bl.Logic.MacroCondition> Conditions => Rule.Conditions;

        /// <summary>
        /// Write-only, and hands the text straight to the rule.
        /// </summary>
        public string ConditionsString { set => Rule.ConditionsString = value; }

        protected override void FillProperties()
        {
            base.FillProperties();

            AddProperty<ZoneOrDurationPropertyView>(1, 1);
        }

        protected override void CreateRequiredParameters()
        {
            base.CreateRequiredParameters();

            if (Source != null)
            {
                // First() throws if the control is missing, so FillProperties must have added it
                // before this runs.
                var timeLimitExportParameter = PropertyControls<ZoneOrDurationPropertyView>().First();
                timeLimitExportParameter.Mode = Rule.Mode;
                timeLimitExportParameter.Zone = Rule.TimeZone;
                timeLimitExportParameter.Duration = Rule.Duration;
            }
        }

        protected override async Task OnModifiedChanged()
        {
            await base.OnModifiedChanged();

            // This read-back happens on every change, whether or not the view is marked modified.
            var timeLimitExportParameter = PropertyControls<ZoneOrDurationPropertyView>().First();
            Rule.Mode = timeLimitExportParameter.Mode;
            Rule.TimeZone = timeLimitExportParameter.Zone;
            Rule.Duration = timeLimitExportParameter.Duration;
        }
    }
}
