/*
 * Shows two number pickers with a label under each. The first pair is pinned to the panel's
 * bottom-left corner and the second to its bottom-right. When the user changes a picker, the
 * matching FirstPropertyChanged or SecondPropertyChanged event is raised with the new integer.
 * Values set through SetFirstPropertyValue or SetSecondPropertyValue are written with a suppress
 * flag, so they raise no event. The constraints depend on the label heights and are rebuilt
 * whenever a label resizes. When the skin is applied, both pickers take PickerSize and the image
 * box moves to XImageLocation.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.System.MomentQuest.Contract.Control.Parameters;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.MomentQuest.GraphicControls.ControlPanel
{    
    /// <summary>
    /// The constructor's widthControl parameter becomes the first picker, and the values it reports
    /// are FirstPropertyValue.
    /// </summary>
    public class TwoPropertiesPanel : BaseParameterView, ITwoPropertiesPanel
    {
        public const string X_IMAGE_BOX_SKIN_ID = "{6394F42D-6CF3-4732-A6F3-FCC5070BAA54}";
        private INumberPicker _firstValueControl;
        private INumberPicker _secondValueControl;
        private readonly IImageBox _xImage;
        /// <summary>
        /// Each flag is true only during its Set*PropertyValue call, so that picker's ValueChanged
        /// handler returns without raising an event.
        /// </summary>
        private bool _suppressFirstPropertyChanged;
        private bool _suppressSecondPropertyChanged;
        private ILabel _firstLabel;
        private ILabel _secondLabel;
        
        public TwoPropertiesPanel(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory, IToggleButton button, INumberPicker widthControl, INumberPicker secondValueControl, IToggleButton visibleButton, ILabel firstLabel, ILabel secondLabel) 
              : base(skinId, renderer, factory.LayerFactory, button, visibleButton)
        {
            Guard.ArgumentNotNull(factory, "factory");

            inizializeFirstPropertyControl(widthControl);
            inizializeSecondPropertyControl(secondValueControl);
            _xImage = factory.CreateImageBox(X_IMAGE_BOX_SKIN_ID);
            Controls.Add(_xImage);
            _firstLabel = Guard.ArgumentNotNull(firstLabel, "firstLabel");
            _secondLabel = Guard.ArgumentNotNull(secondLabel, "secondLabel");
            
            // The constraints depend on the taller label's height, so they are rebuilt whenever
            // either label's size changes.
            _firstLabel.SizeChanged += label_SizeChanged;
            _secondLabel.SizeChanged += label_SizeChanged;
            Controls.Add(_firstLabel);
            Controls.Add(_secondLabel);
            setControlConstraints();
        }
        
        /// <summary>
        /// Raised only for changes that did not come through SetFirstPropertyValue, and carries the
        /// picker's value read when the event is raised.
        /// </summary>
        public event DataEventHandler<int> FirstPropertyChanged;
        
        public event DataEventHandler<int> SecondPropertyChanged;
        
        public int FirstPropertyValue
        {
            get { return _firstValueControl.Value;  }
        }

        public int SecondPropertyValue
        {
            get { return _secondValueControl.Value;  }
        }

        public void SetFirstPropertyValue(int propertyValue)
        {
            // Example: SetFirstPropertyValue(5) updates the picker silently, but a user edit to 6
            // afterwards raises FirstPropertyChanged with 6.
            _suppressFirstPropertyChanged = true;
            _firstValueControl.Value = propertyValue;
            _suppressFirstPropertyChanged = false;
        }
        
        public void SetSecondPropertyValue(int propertyValue)
        {
            _suppressSecondPropertyChanged = true;
            _secondValueControl.Value = propertyValue;
            _suppressSecondPropertyChanged = false;
        }

        public Point XImageLocation
        {
            get; set;
        }

        /// <summary>
        /// Applied to both pickers in OnSkinApplied, so both have the same size and a value set
        /// later takes effect at the next skin application.
        /// </summary>
        public Size PickerSize
        {
            get;
            set;
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            _firstValueControl.Size = PickerSize;
            _secondValueControl.Size = PickerSize;
            _xImage.Location = XImageLocation;
        }

        protected override void SetEnableToValueControls()
        {
            base.SetEnableToValueControls();
            // Both pickers are enabled exactly when the panel is active. Unlike the checkbox pair,
            // they have no per-value rule.
            _firstValueControl.IsEnabled = IsActive;
            _secondValueControl.IsEnabled = IsActive;
        }        
        
        private void inizializeFirstPropertyControl(INumberPicker firstValueControl)
        {
            _firstValueControl = Guard.ArgumentNotNull(firstValueControl, "widthControl");
            Controls.Add(_firstValueControl);
            // The handler is attached after the control is stored, so any later value change,
            // including one made in the constructor, goes through the suppress check.
            _firstValueControl.ValueChanged += firstValueControl_ValueChanged;
        }
        
        private void firstValueControl_ValueChanged(object sender, EventArgs e)
        {
            // Returns early when the change came from SetFirstPropertyValue, so a programmatic
            // update is not reported back to listeners as a user edit.
            if (_suppressFirstPropertyChanged)
            {
                return;
            }
            onFirstPropertyChanged();
        }        
        
        private void inizializeSecondPropertyControl(INumberPicker secondValueControl)
        {
            _secondValueControl = Guard.ArgumentNotNull(secondValueControl, "secondValueControl");
            Controls.Add(_secondValueControl);
            _secondValueControl.ValueChanged += secondValueControl_ValueChanged;
        }
        
        private void secondValueControl_ValueChanged(object sender, EventArgs e)
        {
            if (_suppressSecondPropertyChanged)
            {
                return;
            }
            onSecondPropertyChanged();
        }
        
        private void label_SizeChanged(object sender, EventArgs e)
        {
            setControlConstraints();
        }
        
        private void setControlConstraints()
        {
            setFirstPropertyControlConstraints();
            setSecondPropertyControlConstraints();
        }
        
        private void setFirstPropertyControlConstraints()
        {
            // The old constraints of this pair are removed before new ones are set, so a rebuild
            // after a label resize does not stack on earlier constraints.
            SpringLayout.RemoveLayoutControl(_firstValueControl);
            SpringLayout.RemoveLayoutControl(_firstLabel);
            SpringLayout.SetConstraint(Edge.Left, _firstLabel, 0, Edge.Left, this);
            SpringLayout.SetConstraint(Edge.Bottom, _firstLabel, 0, Edge.Bottom, this);
            SpringLayout.SetConstraint(Edge.Left, _firstValueControl, 0, Edge.Left, this);
            // The picker's bottom is placed above the panel's bottom by the taller label's height,
            // so both pickers line up whatever the label text is. Example: label heights 30 and 45
            // give an offset of -45.
            SpringLayout.SetConstraint(Edge.Bottom, _firstValueControl, -Math.Max(_firstLabel.Height, _secondLabel.Height), Edge.Bottom, this);
        }
        
        private void setSecondPropertyControlConstraints()
        {
            SpringLayout.RemoveLayoutControl(_secondValueControl);
            SpringLayout.RemoveLayoutControl(_secondLabel);
            // This mirrors the first pair against the right edge and uses the same offset of the
            // taller label's height, so the two pickers stay level.
            SpringLayout.SetConstraint(Edge.Right, _secondLabel, 0, Edge.Right, this);
            SpringLayout.SetConstraint(Edge.Bottom, _secondLabel, 0, Edge.Bottom, this);
            SpringLayout.SetConstraint(Edge.Right, _secondValueControl, 0, Edge.Right, this);
            SpringLayout.SetConstraint(Edge.Bottom, _secondValueControl, -Math.Max(_firstLabel.Height, _secondLabel.Height), Edge.Bottom, this);
        }
        
        private void onSecondPropertyChanged()
        {
            // Sends the picker's current value as event data, so handlers need not read
            // SecondPropertyValue.
            SecondPropertyChanged.Call(this, _secondValueControl.Value);
        }
        
        private void onFirstPropertyChanged()
        {
            FirstPropertyChanged.Call(this, _firstValueControl.Value);
        }
    }
}
