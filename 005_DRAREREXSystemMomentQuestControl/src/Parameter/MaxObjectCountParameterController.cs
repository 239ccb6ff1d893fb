/*
 * Keeps a MaxObjectCountParameter and a one-value picker view in sync in both directions. The
 * constructor checks the parameter type, limits the picker to 1–99, shows the current count and
 * then subscribes to view changes. A picker edit writes the count back and runs the corrector, and
 * a parameter change refreshes the picker. Dispose removes both handlers before base cleanup.
 */
using System;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.MomentQuest.Contract.Controller;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Controllers.Parameter
{
    public class MaxObjectCountParameterController : BaseParameterController
    {
        private readonly MaxObjectCountParameter _parameter;
        private readonly IOnePickerParameterView _view;

        public MaxObjectCountParameterController(IParameter parameter, IOnePickerParameterView view, IParameterCorrector corrector) : base(view, parameter, corrector)
        {
            // The as-cast gives null for any other parameter type, so the guard below rejects it.
            // IsSupported is the matching check.
            _parameter = parameter as MaxObjectCountParameter;
            Guard.ArgumentNotNull(_parameter, "_parameter"); 
            _view = Guard.ArgumentNotNull(view, "view");
            initializeView();
            _parameter.PropertyChanged += parameter_PropertyChanged;
        }

        public override void Dispose()
        {
            _view.ValueChanged -= view_ValueChanged;
            _parameter.PropertyChanged -= parameter_PropertyChanged;
            base.Dispose();
        }

        public static bool IsSupported(IParameter parameter)
        {
            return parameter is MaxObjectCountParameter;
        }

        private void initializeView()
        {
            _view.SetMinMaxConstraints(1, 99);
            setViewProperty();
            // Subscribing after the first value is pushed means that push does not run
            // view_ValueChanged.
            _view.ValueChanged += view_ValueChanged;
        }

        private void setViewProperty()
        {
            _view.PickerValue = (int)_parameter.ObjectCount;
        }

        private void view_ValueChanged(object sender, EventArgs e)
        {            
            _parameter.ObjectCount = (uint)_view.PickerValue;
            // If correction raises PropertyChanged, the handler below pushes the corrected count
            // back to the picker.
            Corrector.Correct(_parameter);
        }

        private void parameter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change refreshes the picker, not just ObjectCount.
            setViewProperty();
        }
    }
}
