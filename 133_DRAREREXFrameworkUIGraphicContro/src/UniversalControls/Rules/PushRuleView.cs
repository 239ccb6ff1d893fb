/*
 * Edits a push notification rule with three text controls for title, subtitle and body, a
 * recipient picker, and an optional export agent that brings camera, archive, duration, offset and
 * all-in-one controls with it. CreateRequiredParameters copies Rule into the controls, and
 * OnModifiedChanged copies the controls back into Rule. OnAddParameter and OnRemoveParameter add
 * or strip the agent-dependent controls as the export agent appears or disappears. The text
 * controls are told apart only by position, so the order in FillProperties has to match every
 * First and ElementAt lookup below.
 */
using DRAREREX.Framework.UI.Contracts;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption(nameof(StringResources.MacroRulesView_PushRuleView))]
    public class PushRuleView : BaseExportRuleView<GuiPushRule>
    {
        protected override void FillProperties()
        {
            // Three text properties are registered because the code below addresses them by index
            // 0, 1 and 2 as title, subtitle and body.
            AddProperty<TextPropertyView>(3, 3);
            AddProperty<RecipientsPropertyView>(1, 1);
            AddProperty<ExportAgentPropertyView>(0, 1);
        }

        protected override void CreateRequiredParameters()
        {
            base.CreateRequiredParameters();

            // Without a source, no controls are filled and Rule is not read.
            if (Source != null)
            {
                // Only the title is marked as non-empty; subtitle and body may stay blank.
                var titleProperty = PropertyControls<TextPropertyView>().First();
                titleProperty.IsEmptyAllowed = false;
                titleProperty.Caption = StringResources.AutomaticRule_SendPushNotification_Title;
                titleProperty.Value = Rule.Title;

                var subtitleProperty = PropertyControls<TextPropertyView>().ElementAt(1);
                subtitleProperty.Caption = StringResources.AutomaticRule_SendPushNotification_Subtitle;
                subtitleProperty.Value = Rule.Subtitle;

                var bodyProperty = PropertyControls<TextPropertyView>().ElementAt(2);
                bodyProperty.Caption = StringResources.AutomaticRule_SendPushNotification_Body;
                bodyProperty.Multiline = true;
                bodyProperty.Value = Rule.Body;

                // A null recipient maps to the Empty value, which RecipientsPropertyView treats as
                // invalid, so a rule without a recipient shows as not valid.
                PropertyControls<RecipientsPropertyView>().First().Value
                    = Rule.To == null ? DisplayNameValue<string>.Empty : new DisplayNameValue<string>(Rule.To, Rule.To);

                // This block runs only when an export agent control exists and no duration
                // property is registered yet. It registers the duration property and creates its
                // view, then removes any offset and all-in-one views and creates them again after
                // the duration view.
                if (PropertyControls<ExportAgentPropertyView>().FirstOrDefault() != null)
                {
                    if (!Properties.Any(o => o.Type == typeof(DurationPropertyView)))
                    {
                        AddProperty<DurationPropertyView>(1, 1);
                        AddPropertyView(typeof(DurationPropertyView), true, -1);

                        if (PropertyControls<OffsetPropertyView>().FirstOrDefault() != null)
                        {
                            RemoveParameter(PropertyControls<OffsetPropertyView>().FirstOrDefault(), false);
                            AddPropertyView(typeof(OffsetPropertyView), true, -1);
                        }

                        if (PropertyControls<AllInOnePushEventPropertyView>().FirstOrDefault() != null)
                        {
                            RemoveParameter(PropertyControls<AllInOnePushEventPropertyView>().FirstOrDefault(), false);
                            AddPropertyView(typeof(AllInOnePushEventPropertyView), true, -1);
                        }
                    }
                }

                // These three writes run after the block above, so a duration view it just created
                // already receives Rule.Span. Offset and all-in-one also need a live control,
                // because they can be registered without one.
                if (Properties.Any(o => o.Type == typeof(DurationPropertyView)))
                    PropertyControls<DurationPropertyView>().First().Value = Rule.Span;

                if (Properties.Any(o => o.Type == typeof(OffsetPropertyView)) && PropertyControls<OffsetPropertyView>().Any())
                    PropertyControls<OffsetPropertyView>().First().Value = Rule.Offset;

                if (Properties.Any(o => o.Type == typeof(AllInOnePushEventPropertyView)) && PropertyControls<AllInOnePushEventPropertyView>().Any())
                    PropertyControls<AllInOnePushEventPropertyView>().First().Value = Rule.AllInOne;
            }
        }

        /// <summary>
        /// Undoes addExportAgent once the export agent control is gone. Controls are removed before
        /// their registrations, and Rule.Camera becomes a single empty string and Rule.Archive an
        /// empty string, so the rule keeps no camera or archive from the removed agent.
        /// </summary>
        protected override void OnRemoveParameter(object sender, global::System.EventArgs e)
        {
            base.OnRemoveParameter(sender, e);

            if (PropertyControls<ExportAgentPropertyView>().FirstOrDefault() == null)
            {
                RemoveParameter(PropertyControls<CameraPropertyView>().FirstOrDefault(), false);
                RemoveParameter(PropertyControls<ArchivePropertyView>().FirstOrDefault(), false);
                RemoveParameter(PropertyControls<DurationPropertyView>().FirstOrDefault(), false);
                RemoveParameter(PropertyControls<OffsetPropertyView>().FirstOrDefault(), false);
                RemoveParameter(PropertyControls<AllInOnePushEventPropertyView>().FirstOrDefault(), false);
                Properties.RemoveAt(Properties.FindIndex(o => o.Type == typeof(CameraPropertyView)));
                Properties.RemoveAt(Properties.FindIndex(o => o.Type == typeof(ArchivePropertyView)));
                Properties.RemoveAt(Properties.FindIndex(o => o.Type == typeof(DurationPropertyView)));
                Properties.RemoveAt(Properties.FindIndex(o => o.Type == typeof(OffsetPropertyView)));
                Properties.RemoveAt(Properties.FindIndex(o => o.Type == typeof(AllInOnePushEventPropertyView)));
                Rule.Camera = new[] { string.Empty };
                Rule.Archive = string.Empty;
            }
        }

        protected override void OnAddParameter(object sender, global::System.EventArgs e)
        {
            base.OnAddParameter(sender, e);

            // The sender carries the added property's view type in Data; a sender that is not an
            // IItem is ignored.
            var parameters = sender as IItem;
            if (parameters == null)
                return;

            if (parameters.Data as global::System.Type == typeof(ExportAgentPropertyView))
            {
                // Adding the export agent first ensures the dependent properties and views exist,
                // then reapplies values through SetValuesOfProperties, and finally loads the
                // duration from Rule.Span into the view addExportAgent guarantees.
                addExportAgent();
                SetValuesOfProperties();
                PropertyControls<DurationPropertyView>().First().Value = Rule.Span;
            }
            if (parameters.Data as global::System.Type == typeof(AllInOnePushEventPropertyView))
            {
                PropertyControls<AllInOnePushEventPropertyView>().First().Value = Rule.AllInOne;
            }
        }

        protected override void SetValuesOfProperties()
        {
            base.SetValuesOfProperties();

            if (Source == null)
                return;

            // The all-in-one property is registered only when an agent is needed and its control
            // exists; the duplicate check keeps repeated calls from registering it twice.
            var exportAgentProp = PropertyControls<ExportAgentPropertyView>().FirstOrDefault();
            if (IsAgentNeeded && exportAgentProp != null)
            {
                if (!Properties.Any(o => o.Type == typeof(AllInOnePushEventPropertyView)))
                    AddProperty<AllInOnePushEventPropertyView>(0, 1);
            }

            // The all-in-one view is added whenever Rule.AllInOne is true, regardless of the
            // registration step above.
            if (Rule.AllInOne)
            {
                AddPropertyView(typeof(AllInOnePushEventPropertyView), true, -1);
            }
        }

        /// <summary>
        /// Repeated calls are harmless: each type is registered only if missing. Views are created
        /// only for camera, archive and duration; offset and all-in-one are registered but get
        /// their views elsewhere, for example from SetValuesOfProperties when Rule.AllInOne is set.
        /// </summary>
        protected void addExportAgent()
        {
            if (!Properties.Any(o => o.Type == typeof(CameraPropertyView)))
                AddProperty<CameraPropertyView>(1, 1);
            if (!Properties.Any(o => o.Type == typeof(ArchivePropertyView)))
                AddProperty<ArchivePropertyView>(1, 1);
            if (!Properties.Any(o => o.Type == typeof(DurationPropertyView)))
                AddProperty<DurationPropertyView>(1, 1);
            if (!Properties.Any(o => o.Type == typeof(OffsetPropertyView)))
                AddProperty<OffsetPropertyView>(0, 1);
            if (!Properties.Any(o => o.Type == typeof(AllInOnePushEventPropertyView)))
                AddProperty<AllInOnePushEventPropertyView>(0, 1);

            if (PropertyControls<CameraPropertyView>().FirstOrDefault() == null)
                AddPropertyView(typeof(CameraPropertyView), true, -1);

            if (PropertyControls<ArchivePropertyView>().FirstOrDefault() == null)
                AddPropertyView(typeof(ArchivePropertyView), true, -1);

            if (PropertyControls<DurationPropertyView>().FirstOrDefault() == null)
                AddPropertyView(typeof(DurationPropertyView), true, -1);
        }

        protected override async Task OnModifiedChanged()
        {
            // ConfigureAwait(true) keeps the continuation on the captured context, so the control
            // reads that follow happen there.
            await base.OnModifiedChanged().ConfigureAwait(true);

            // Reads the same positions CreateRequiredParameters wrote, so reordering the text
            // properties would swap title, subtitle and body in the stored rule.
            Rule.Title = PropertyControls<TextPropertyView>().First().Value;
            Rule.Subtitle = PropertyControls<TextPropertyView>().ElementAt(1).Value;
            Rule.Body = PropertyControls<TextPropertyView>().ElementAt(2).Value;
            Rule.To = PropertyControls<RecipientsPropertyView>().First().Value.Value;

            if (Properties.Any(o => o.Type == typeof(DurationPropertyView)))
            {
                Rule.Span = PropertyControls<DurationPropertyView>().First().Value;
            }

            if (Properties.Any(o => o.Type == typeof(OffsetPropertyView)) && PropertyControls<OffsetPropertyView>().Any())
            {
                Rule.Offset = PropertyControls<OffsetPropertyView>().First().Value;
            }

            if (Properties.Any(o => o.Type == typeof(AllInOnePushEventPropertyView)) && PropertyControls<AllInOnePushEventPropertyView>().Any())
            {
                // All-in-one is stored as true only when the checkbox is ticked and the camera
                // selection qualifies. {"a","b"} qualifies by count, a GUID string qualifies, and
                // "srv/cam" with one slash qualifies. {"srv/a/b"}, with two slashes and no GUID,
                // gives false, and a null Camera gives false in every branch.
                Rule.AllInOne = (Rule.Camera?.Length > 1 || global::System.Guid.TryParse(Rule.Camera?.FirstOrDefault(), out _) ||
                    !string.IsNullOrEmpty(Rule.Camera?.FirstOrDefault()) && Rule.Camera.First().Count(c => c == '/') < 2)
                    && PropertyControls<AllInOnePushEventPropertyView>().First().Value;
            }
        }
    }
}
