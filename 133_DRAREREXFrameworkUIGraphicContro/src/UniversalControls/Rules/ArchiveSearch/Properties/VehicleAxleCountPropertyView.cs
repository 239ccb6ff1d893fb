/*
 * Edits a vehicle axle count with a spin limited to 0..50 and mirrors it into Parameter.Count and
 * Source.Filter.VehicleAxleCount. Create builds the layout and subscribes spin changes to
 * RefillData through Rx. The subscription is held in _cleanup until Dispose. FillControls and
 * FillData both end in updateFilter, so the filter always follows the parameter.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DRAREREX.Framework;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using DRAREREX.Framework.UI.Layouts;
using System.Threading.Tasks;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    [Caption("LPRSearchRuleView_AxleCount")]
    public class VehicleAxleCountPropertyView : ArchiveSearchPropertyView<VehicleAxleCountParameter>
    {
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();
        private readonly SpinEdit _spinCount = new SpinEdit(66);

        protected override void Create()
        {
            base.Create();

            var layout = new TableLayout();
            // The label text comes from the class's Caption attribute, not from a fixed resource.
            layout.Add(new Label {Text = CaptionAttribute.GetCaption(GetType())}, 0, 0, 1, 2);
            layout.Add(new Separator(), 1, 0);
            // Zero is allowed here, unlike the similarity spin in the prompt view, which starts at
            // 1.
            _spinCount.Min = 0;
            _spinCount.Max = 50;
            layout.Add(_spinCount, 2, 0);

            layout.Padding = new global::System.Windows.Forms.Padding(4, 4, 0, 0);

            Layout = layout;

            // The subscription is made after the spin is configured, so the Min and Max setup
            // above does not reach RefillData through it.
            subscribeSpinValueChanged(_spinCount, RefillData);
        }

        protected override void OnBeforeRemoved(bool byRemoveButton)
        {
            base.OnBeforeRemoved(byRemoveButton);
            // Only removal by the button clears the filter to null; other removals keep the count.
            if (byRemoveButton)
                Source.Filter.VehicleAxleCount = null;
        }

        protected override Task FillControls()
        {
            _spinCount.Value = Parameter.Count;
            updateFilter();
            return Task.CompletedTask;
        }

        protected override void FillData()
        {
            Parameter.Count = _spinCount.Value;
            updateFilter();
        }

        public override void Dispose()
        {
            // The IsDisposed check stops a second Dispose call from running base.Dispose again.
            if (_cleanup.IsDisposed)
                return;
            _cleanup.Dispose();
            base.Dispose();
        }

        private void subscribeSpinValueChanged(SpinEdit edit, Action action)
        {
            // FromEventPattern attaches the handler on Subscribe and detaches it when the
            // subscription is disposed, so disposing _cleanup unhooks the spin.
            _cleanup.Add(Observable.FromEventPattern(a => edit.ValueChanged += a, r => edit.ValueChanged -= r)
                .Subscribe(_ => action()));
        }

        private void updateFilter()
        {
            Source.Filter.VehicleAxleCount = Parameter.Count;
        }
    }
}
