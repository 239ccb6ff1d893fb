/*
 * Edits a grouping-tags rule with any number of string combos, one per tag.
 * CreateRequiredParameters adds a combo for each stored tag, and the IsModified setter writes the
 * combo values back into Rule.Tags. UpdateCombos runs after a combo is inserted and after each
 * modification. It removes combos that repeat a tag or name none of the available tags, then
 * limits each remaining combo to tags no other combo holds. CanCreateProperties offers nothing new
 * once every available tag is in use.
 */
using Norvivio.Bl.Logic;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.Macro;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using garvito.ngp.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class CounterTagsRuleView : MacroObjectRuleView<GuiCounterTagsRule>
    {
        protected override void FillProperties()
        {
            base.FillProperties();
            AddProperty<ComboPropertyView<string>>(0, int.MaxValue, false);
        }

        public override bool IsModified {
            set {
                base.IsModified = value;
                // Values are stored in view order, empty ones included.
                Rule.Tags = PropertyControls<ComboPropertyView<string>>().Select(combo => combo.Value).ToArray();
            }
        }

        public static bool CanCreate(MacroDataSource source)
        {
            // True when the source yields at least one tag.
            return getTags(source).Any();
        }

        protected override void CreateRequiredParameters()
        {
            base.CreateRequiredParameters();
            if (DataSource != null)
            {
                // A null Rule.Tags adds no combos, but UpdateControls still runs.
                Rule.Tags?.ForEach(tag => (AddPropertyView(typeof(ComboPropertyView<string>), false) as
                    ComboPropertyView<string>).Value = tag);
                UpdateControls();
            }
        }

        static IEnumerable<TagDescription> getTags(MacroDataSource source)
            => Enumerable.Empty<TagDescription>();

        protected override void OnInsertPropertyView(ViewWithProperties view, int index)
        {
            base.OnInsertPropertyView(view, index);

            // Only string combos get the grouping caption and trigger UpdateCombos, so inserting
            // one immediately narrows every combo's choices.
            if (view is ComboPropertyView<string> combo)
            {
                combo.Caption = StringResources.Rules_GroupingTag;
                UpdateCombos();
            }
        }

        protected override async Task OnModifiedChanged()
        {
            await base.OnModifiedChanged();
            UpdateCombos();
        }

        List<TagDescription> getExistingTags(TagDescription[] tags, bool removeDublicates = false)
        {
            // With tags A and B and combos holding A, A, X and empty, the result is [A]. With
            // removeDublicates, the second A and the X combos are removed, while the empty combo
            // is skipped and kept.
            var existingTags = new List<TagDescription>();
            var viewsToRemove = new List<ComboPropertyView<string>>();
            PropertyControls<ComboPropertyView<string>>()
                .Where(view => !string.IsNullOrEmpty(view.Value))
                .ForEach(view => {
                    var tag = tags.FirstOrDefault(t => t.Tag == view.Value);
                    if (tag != null && !existingTags.Contains(tag))
                    {
                        existingTags.Add(tag);
                    }
                    else if (removeDublicates)
                    {
                        viewsToRemove.Add(view);
                    }
                });
            // Views are removed after the walk so the collection is not changed while it is being
            // enumerated.
            viewsToRemove.ForEach(view => RemoveParameter(view, false));
            return existingTags;
        }

        public void UpdateCombos()
        {
            var tags = getTags(Source).ToArray();
            var existingTags = getExistingTags(tags, true);

            PropertyControls<ComboPropertyView<string>>()
                .ForEach(view => {
                    // A combo may keep its own tag plus any tag not held elsewhere. With tags A,
                    // B, C and combos on A and B, the first is offered A and C, and the second B
                    // and C.
                    var available = tags.Where(tag => (tag.Tag == view.Value) || !existingTags.Contains(tag))
                        .Select(tag => new ItemDescription(tag.Name, tag.Tag, ""))
                        .ToArray();
                    // When nothing is available, the combo keeps its previous items instead of
                    // getting an empty list.
                    if (available.Any())
                    {
                        view.SetItems(available);
                    }
                });

            UpdateControls();
        }

        protected override IEnumerable<ViewProperty> CanCreateProperties {
            get {
                var tags = getTags(Source).ToArray();
                // This call runs without removal, so reading the property never removes views.
                var existingTags = getExistingTags(tags);

                if (!tags.Any(tag => !existingTags.Contains(tag)))
                {
                    return Enumerable.Empty<ViewProperty>();
                }

                return base.CanCreateProperties;
            }
        }
    }

    [Caption(nameof(StringResources.Rules_Grouping))]
    public class GuiCounterTagsRule : GuiMacroRule
    {
        public string[] Tags;
    }

    [Caption(nameof(StringResources.Rules_CounterAction))]
    public class GuiCounterActionRule : GuiMacroRule
    {
        public string CounterId;

        public Norvivio.Bl.Logic.CounterAction.Types.EOperation Action;
    }
}
