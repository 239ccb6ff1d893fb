/*
 * Edits an object-type flag set with one checkbox for each entry in OBJECT_TYPES. The flags of the
 * checked and enabled boxes are OR-ed into Parameter.ObjectType whenever any box changes. The view
 * also follows the source filter: when the detector type is or was the neuro tracker, a filter
 * validity change refreshes both the boxes and the parameter. Under the neuro tracker the group
 * box is disabled and unchecked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Norvivio.Bl.Vmda;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    [Caption("ParameterView_ObjectTypeParameter")]
    public class ObjectTypePropertyView : ArchiveSearchPropertyView<DRAREREX.System.MomentQuest.Model.Criterion.Parameters.ObjectTypeParameter>
    {
        /// <summary>
        /// Maps each object-type flag to its checkbox. It is filled in Create from OBJECT_TYPES and
        /// read by FillControls and FillData.
        /// </summary>
        private readonly Dictionary< ObjectType, CheckBox> _boxes = new Dictionary< ObjectType, CheckBox>();
        /// <summary>
        /// Holds the detector type name seen at the last handled filter change, so that a switch
        /// away from the neuro tracker is still noticed.
        /// </summary>
        private string _detectorTypeName = "";

        protected override void Create()
        {
            base.Create();
            BoxLayout layout = new BoxLayout();

            layout.Items.Add(new Label(CaptionAttribute.GetCaption(GetType())));
            foreach ((ObjectType ObjectType, string TypeDescription) item in OBJECT_TYPES)
            {
                CheckBox box = new CheckBox("Button.CheckBox")
                {
                    Text = item.TypeDescription, 
                    Margin = new global::System.Windows.Forms.Padding(8, 0, 0, 0)
                };
                box.CheckedChanged += (o, e) => RefillData();
                layout.Items.Add(box);
                _boxes[item.ObjectType] = box;
            }
            
            Layout = layout;
        }

        public override object DataSource
        {
            set
            {
                // The old filter is unsubscribed before the source is replaced, so it no longer
                // calls back into this view.
                if (Source != null)
                {
                    Source.Filter.ValidChanged -= filter_ValidChanged;
                }

                base.DataSource = value;

                if (Source == null) return;

                RefillControls();
                Source.Filter.ValidChanged += filter_ValidChanged;
            }
        }

        private void filter_ValidChanged(object sender, DataEventArgs<bool> e)
        {
            // Changes are ignored unless the new or the previous detector type is the neuro
            // tracker. For example, switching between two other types does nothing, while
            // switching from the neuro tracker to another type refreshes the view.
            if ((DetectorTypes)Source.Filter.DetectorTypeName != DetectorTypes.NeuroTracker &&
                (DetectorTypes)_detectorTypeName != DetectorTypes.NeuroTracker)
            {
                return;
            }

            _detectorTypeName = Source.Filter.DetectorTypeName;
            RefillControls();
            RefillData();
        }

        protected override async Task FillControls()
        {
            // A null source counts as an empty detector type name, which is not the neuro tracker.
            var isNeuroDetector = (DetectorTypes)(Source?.Filter.DetectorTypeName ?? "") == DetectorTypes.NeuroTracker;
            _boxes.ForEach(p =>
            {
                // The flag is true only for the group box under the neuro tracker. That box is
                // then shown unchecked and disabled, and every other box mirrors the parameter's
                // flag.
                bool visible = isNeuroDetector && p.Key == ObjectType.Group;
                p.Value.IsChecked = Parameter.ObjectType.IsSet(p.Key) && !visible;
                p.Value.IsEnabled = !visible;
            });
        }

        protected override void FillData()
        {
            ObjectType type = 0;
            // Disabled boxes are left out, so the group flag is dropped under the neuro tracker.
            // For example, Human and Vehicle checked give Human | Vehicle, and no checked boxes
            // give 0.
            _boxes.Where(p => p.Value.IsChecked && p.Value.IsEnabled).ForEach(p => type |= p.Key);

            Parameter.ObjectType = type;
        }

        private static readonly (ObjectType ObjectType, string TypeDescription)[] OBJECT_TYPES =
        {
            (ObjectType.Human, StringResources.ObjectTypeParameterController_ManTitle),
            (ObjectType.Group, StringResources.ObjectTypeParameterController_GroupTitle),
            (ObjectType.Vehicle, StringResources.ObjectTypeParameterController_CarTitle),
        };
    }
}
