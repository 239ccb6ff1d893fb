using System;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView
{
  /// <summary>
  /// Represents image and top level parameters with one picker.
  /// </summary>
  public class OnePickerParameterView : BaseParameterView, IOnePickerParameterView
  {
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="OnePickerParameterView"/> class.
    /// </summary>
    /// <param name="factory">TheGraphicControlsFactory.</param>
    /// <param name="renderer">Skin renderer.</param>
    public OnePickerParameterView(IUIControlsFactory factory, IGraphicControlRenderer renderer)
      : base(factory, renderer)
    {
      _picker = Factory.CreateNumberPicker();
      // The picker sizes itself to its background image only once its own skin is applied, since
      // the image is not known before then.
      _picker.SkinApplied += picker_SkinApplied;
      Controls.Add(_picker);
    }

    #endregion

    #region IOnePickerParameterView Members
    /// <summary>
    /// Occurs when value changed.
    /// </summary>
    public event EventHandler ValueChanged
    {
      // Subscriptions go straight to the picker, so the sender handlers see is the picker, not
      // this view.
      add
      {
        _picker.ValueChanged += value;
      }
      remove
      {
        _picker.ValueChanged -= value;
      }
    }

    /// <summary>
    /// Gets or sets value of picker.
    /// </summary>
    public int PickerValue
    {
      get
      {
        return _picker.Value;
      }
      set
      {
        _picker.Value = value;
      }
    }

    /// <summary>
    /// Sets constraints on picker maximum and minimum values.
    /// </summary>
    public void SetMinMaxConstraints(int minValue, int maxValue)
    {
      _picker.SetMinMaxConstraints(minValue, maxValue);
    }

    #endregion

    #region Protected Methods
    /// <summary>
    ///  Applies parameter view skin.
    /// </summary>
    protected override void OnSkinApplied()
    {
      // Constraints are rebuilt on every skin application, after the picker has been placed.
      setConstraints();
      base.OnSkinApplied();
    }
    #endregion
    #region Private Methods
    /// <summary>
    /// Handlers picker skin changed events.
    /// </summary>
    private void picker_SkinApplied(object sender, EventArgs e)
    {
      var numberPicker = sender as INumberPicker;
      if (numberPicker != null)
        numberPicker.Size = ResourceManager.GetResourceSize(numberPicker.BackgroundImage);
    }

    /// <summary>
    ///   Change sizes of children widgets.
    /// </summary>
    private void setConstraints()
    {
      // Old constraints for both controls are removed first, so reapplying a skin does not add
      // duplicate constraints.
      SpringLayout.RemoveLayoutControl(HeaderLabel);
      SpringLayout.RemoveLayoutControl(_picker);

      SpringLayout.SetConstraint(Edge.VerticalCenter, _picker, 0, Edge.VerticalCenter, this);
      // The picker is anchored to the remove button and the label to the picker, so the label
      // takes whatever width is left on the left side.
      SpringLayout.SetConstraint(Edge.Right, _picker, -Offset, Edge.Left, RemoveParameterButton);

      SpringLayout.SetConstraint(Edge.Top, HeaderLabel, 0, Edge.Top, this);
      SpringLayout.SetConstraint(Edge.Bottom, HeaderLabel, 0, Edge.Bottom, this);
      SpringLayout.SetConstraint(Edge.Right, HeaderLabel, -Offset, Edge.Left, _picker);
      SpringLayout.SetConstraint(Edge.Left, HeaderLabel, 0, Edge.Left, this);
    }
    #endregion
    #region Private Fields
    private readonly INumberPicker _picker;
    #endregion
  }
}
