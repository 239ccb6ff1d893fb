/*
 * Builds an editor panel for a rule with a time limit: a caption label, a time-only duration
 * editor, a "timeout or condition" checkbox, and the inherited condition list spanning the full
 * width below them. Changes to the duration or to the checkbox go through onChanged, which clears
 * the checkbox when the duration is zero or there are no conditions, then calls RefillData. The
 * Duration and TimeoutOrCondition setters go through RefillControls.
 */
using System;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
  [Caption(nameof(DRAREREX.Framework.UI.LocalizableResources.StringResources.Rules_StopAfter))]
  public class CancelAfterPropertyView : FiltersPropertyView
  {
    private readonly TimeEdit _duration = new TimeEdit();
    private readonly Label _captionLabel = new Label(null);
    private readonly bool _isRemovable = true;
    private readonly CheckBox _timeoutOrConditionCheckBox = new CheckBox("Button.CheckBox", null, false);

    public CancelAfterPropertyView()
    {
      AddEndingCondition = true;
    }

    protected override void CreateAdditionalControls()
    {
      var layout = new TableLayout();

      Caption = CaptionAttribute.GetCaption(GetType());

      layout.Add(_captionLabel, 0, 0);
      layout.Add(new Separator(), 1, 0);

      _duration.SetTimeOnly();
      layout.Add(_duration, 2, 0);

      _timeoutOrConditionCheckBox.Text = "-" + LocalizableResources.StringResources.Rules_TimeoutOrCondition + "-";
      _timeoutOrConditionCheckBox.Margin = new global::System.Windows.Forms.Padding(17, 0, 0, 0);
      layout.Add(_timeoutOrConditionCheckBox, 2, 1);
      // The checkbox starts hidden and is shown when a condition is added, or when
      // TimeoutOrCondition is set while at least one condition exists.
      _timeoutOrConditionCheckBox.IsVisible = false;
      _timeoutOrConditionCheckBox.CheckedChanged += onChanged;

      layout.Add(CreateItemsLayout(),0,2,3,1);

      _duration.ValueChanged += onChanged;

      Layout = layout;
    }

    protected override void OnAddParameter(object sender, EventArgs e)
    {
      _timeoutOrConditionCheckBox.IsVisible = true;
      base.OnAddParameter(sender, e);
    }

    protected override void OnRemoveParameter(object sender, EventArgs e)
    {
      // Evaluated before base.OnRemoveParameter runs, so any change the base call makes to
      // Conditions is not yet counted here.
      _timeoutOrConditionCheckBox.IsVisible = Conditions.Count > 1;
      base.OnRemoveParameter(sender, e);
    }

    public string Caption
    {
      set
      {
        _captionLabel.Text = value;
      }
    }

    public TimeSpan Duration
    {
      get { return _duration.Duration; }
      set
      {
        RefillControls(()=> _duration.Duration = value);
      }
    }

    public bool TimeoutOrCondition
    {
      get { return _timeoutOrConditionCheckBox.IsChecked; }
      set
      {
        RefillControls(()=> _timeoutOrConditionCheckBox.IsChecked = value);
        _timeoutOrConditionCheckBox.IsVisible = Conditions.Count > 0;
      }
    }

    private void onChanged(object sender, EventArgs e)
    {
      // For example, setting the duration to 00:00:00 or having no conditions unchecks the box, so
      // after each edit the checkbox is never left on without both a nonzero duration and a
      // condition.
      if (Duration == TimeSpan.Zero || Conditions.Any() == false)
      {
        _timeoutOrConditionCheckBox.IsChecked = false;
      }
      RefillData();
    }

    public override string GetStatus()
    {
       // Uses the default TimeSpan format, so five minutes reads as 00:05:00.
       return _duration.Duration.ToString();
    }

    protected override bool CanRemove
    {
      set
      {
        // Since _isRemovable is always true here, the value passes through unchanged.
        base.CanRemove = value && _isRemovable;
      }
    }
  }
}
