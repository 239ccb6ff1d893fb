/*
 * Adds optional masking-privacy and highlight-areas parameters to the time-limited export rule
 * view. A control for each parameter is created only when the rule already sets that field. Edits
 * are copied back into the rule while the view is modified, and removing a control resets its
 * field to a neutral value (NotApply or false). Each override calls the base first, so the time
 * limit handling runs before these optional fields.
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    using global::System.Linq;
    using global::System.Threading.Tasks;

    using DRAREREX.Framework.UI.LocalizableResources;

    [Caption(nameof(StringResources.MacroRulesView_ExportRuleView))]
    public class ExportRuleView : Base2ExportRuleView<GuiExportRule>
    {
        protected override void FillProperties()
        {
            base.FillProperties();

            AddProperty<MaskingPrivacyPropertyView>(0, 1);
            AddProperty<HighlightAreasPropertyView>(0, 1);
        }

        protected override void CreateRequiredParameters()
        {
            base.CreateRequiredParameters();

            if (Source == null)
            {
                return;
            }

            // With a false flag no control is added, and the user may add one later.
            if (Rule.HighlightAreas)
            {
                AddPropertyView(typeof(HighlightAreasPropertyView), true);
                // FirstOrDefault allows for AddPropertyView yielding no control of this type, in
                // which case the value is simply not shown.
                var propertyView = PropertyControls<HighlightAreasPropertyView>().FirstOrDefault();
                if (propertyView != null)
                {
                    propertyView.Value = Rule.HighlightAreas;
                }
            }

            // NotApply adds no masking control, and the method ends here.
            if (Rule.MaskingPrivacy == BusinessLayer.Contracts.Configuration.MaskingPrivacy.NotApply)
            {
                return;
            }

            AddPropertyView(typeof(MaskingPrivacyPropertyView), true);
            var propertyView2 = PropertyControls<MaskingPrivacyPropertyView>().FirstOrDefault();
            if (propertyView2 != null)
            {
                propertyView2.Value = Rule.MaskingPrivacy;
            }
        }

        protected override async Task OnModifiedChanged()
        {
            await base.OnModifiedChanged();

            // An unmodified view leaves the rule untouched. A missing control also leaves its
            // field unchanged, because OnRemoveParameter resets fields when their controls are
            // removed.
            if (!IsModified)
            {
                return;
            }

            var maskingView = PropertyControls<MaskingPrivacyPropertyView>().FirstOrDefault();
            if (maskingView != null)
            {
                Rule.MaskingPrivacy = maskingView.Value;
            }

            var highlightAreasView = PropertyControls<HighlightAreasPropertyView>().FirstOrDefault();
            if (highlightAreasView != null)
            {
                Rule.HighlightAreas = highlightAreasView.Value;
            }
        }

        /// <summary>
        /// After the base removes a control, each optional field whose control is now gone is
        /// reset. For example, removing the highlight control sets HighlightAreas to false, so the
        /// rule no longer carries that setting.
        /// </summary>
        protected override void OnRemoveParameter(object sender, global::System.EventArgs e)
        {
            base.OnRemoveParameter(sender, e);

            if (!PropertyControls<MaskingPrivacyPropertyView>().Any())
            {
                Rule.MaskingPrivacy = BusinessLayer.Contracts.Configuration.MaskingPrivacy.NotApply;
            }

            if (!PropertyControls<HighlightAreasPropertyView>().Any())
            {
                Rule.HighlightAreas = false;
            }
        }
    }
}
