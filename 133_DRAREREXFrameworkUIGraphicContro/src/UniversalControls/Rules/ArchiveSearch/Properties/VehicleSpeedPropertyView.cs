/*
 * Edits a speed range with two spin boxes bounded 0 to 450 and mirrors it into Parameter.From/To
 * and Source.Filter.VehicleSpeed. The layout is built in Create rather than in a constructor. Each
 * spin's ValueChanged becomes an Rx subscription that runs RefillData, held in _cleanup until
 * Dispose. FillControls and FillData both end in updateVehicleSpeedFilter, which normalizes the
 * parameter and then replaces the filter's range.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using Padding = System.Windows.Forms.Padding;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
  /// <summary>
  /// Параметр OCR-результата - Скорость
  /// </summary>
  [Caption("LPRSearchRuleView_VehicleSpeed")]
  public class VehicleSpeedPropertyView : ArchiveSearchPropertyView<SpeedSpanParameter>
  {
    /// <summary>
    /// Holds both ValueChanged subscriptions, so disposing it detaches both spins at once.
    /// </summary>
    readonly CompositeDisposable _cleanup = new CompositeDisposable();
    SpinEdit _spinFrom = new UniversalControls.SpinEdit(66, false,false);
    SpinEdit _spinTo = new UniversalControls.SpinEdit(66, false, false);

    protected override void Create()
    {
      base.Create();
      var table = new TableLayout();
      table.Add(new Label(CaptionAttribute.GetCaption(GetType())), 0, 0, 1, 2);
      table.Add(new Separator(), 1, 0);
      table.Add(new Label(StringResources.Global_From), 2, 0);

      // The spin limits 0 and 450 match the bounds given to ValueRange in
      // updateVehicleSpeedFilter.
      _spinFrom.Min = 0;
      _spinFrom.Max = 450;
      table.Add(_spinFrom, 3, 0);
      table.Add(new Label(StringResources.Global_To), 2, 1);
      _spinTo.Min = 0;
      _spinTo.Max = 450;
      table.Add(_spinTo, 3, 1);
      table.Padding = new Padding(4,4,0,0);
      Layout = table;
      subscribeSpinValueChanged(_spinFrom, RefillData);
      subscribeSpinValueChanged(_spinTo, RefillData);
    }
    protected override void OnBeforeRemoved(bool byRemoveButton)
    {
      base.OnBeforeRemoved(byRemoveButton);
      if (byRemoveButton)
        Source.Filter.VehicleSpeed = null;
    }
    protected override Task FillControls()
    {
      _spinFrom.Value = Parameter.From;
      _spinTo.Value = Parameter.To;
      updateVehicleSpeedFilter();
      return Task.CompletedTask;
    }
    protected override void FillData()
    {
      Parameter.From = _spinFrom.Value;
      Parameter.To = _spinTo.Value;
      updateVehicleSpeedFilter();
    }
    
    public override void Dispose()
    {      
      // A second Dispose returns here, so base.Dispose runs only once.
      if (_cleanup.IsDisposed) return;
      _cleanup. Dispose();
      base.Dispose();       
    }

    void subscribeSpinValueChanged(SpinEdit edit, Action action)
    {
      // FromEventPattern attaches the handler on subscribe and detaches it when the subscription
      // added to _cleanup is disposed.
      _cleanup.Add(Observable.FromEventPattern(h => edit.ValueChanged += h, h => edit.ValueChanged -= h)
        .Subscribe(_ => action()));
    }
   
    private void updateVehicleSpeedFilter()
    {
      Parameter.NormalizeSpeedRange();
      // A new ValueRange replaces the filter's range on each call, built from From and To as they
      // stand after NormalizeSpeedRange. The 0 and 450 bounds match the spin limits.
      Source.Filter.VehicleSpeed = new ValueRange<int>(Parameter.From, Parameter.To, 0, 450);
    }
  }
}
