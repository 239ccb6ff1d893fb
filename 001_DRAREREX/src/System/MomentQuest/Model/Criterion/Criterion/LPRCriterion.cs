/*
 * Holds the filter parameters for an LPR search criterion and versions them for serialization.
 * Both constructors end by calling FillParameterList, which rebuilds ParameterList as the base
 * time filter followed by the nine fields of this class in a fixed order. The deserialization
 * constructor lets the base populate the fields first. It then creates defaults for any field left
 * null, so the criterion still exposes a full parameter list.
 */
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion;

[Serializable]
public class LPRCriterion : SerializableCriterion
{
    /// <summary>
    /// GetSerializationVersion reports this value. It equals the highest MinVersion among the
    /// entries below, since Speed and Direction carry 5. An added entry therefore needs its own
    /// MinVersion, with this value raised to match.
    /// </summary>
    protected const int CURRENT_VERSION = 5;

    [Framework.Utility.Serialize("Detector", MinVersion = 4)]
    private readonly AccessPointParameter _detector;
    [Framework.Utility.Serialize("LPR")]
    private readonly LPRParameter _lpr;
    [Framework.Utility.Serialize("Color", MinVersion = 3)]
    private readonly ColorRangeParameter _color;
    [Framework.Utility.Serialize("Model", MinVersion = 3)]
    private readonly ModelParameter _model;
    [Framework.Utility.Serialize("Vendor", MinVersion = 3)]
    private readonly VendorParameter _vendor;
    [Framework.Utility.Serialize("VehicleClass", MinVersion = 3)]
    private readonly VehicleClassParameter _class;
    [Framework.Utility.Serialize("VehicleHeadlights", MinVersion = 3)]
    private readonly VehicleHeadlightsParameter _headlights;
    [Framework.Utility.Serialize("Speed", MinVersion = 5)]
    private readonly SpeedSpanParameter _speed;
    [Framework.Utility.Serialize("Direction", MinVersion = 5)]
    private readonly VehicleDirectionParameter _direction;

    protected override int GetSerializationVersion() => CURRENT_VERSION;

    public LPRCriterion()
    {
        // Only the detector and LPR parameters start enabled and visible; the other seven keep
        // their types' default state.
        _detector = new AccessPointParameter { Enabled = true, IsVisible = true };
        _lpr = new LPRParameter { Enabled = true, IsVisible = true };
        _color = new ColorRangeParameter();
        _model = new ModelParameter();
        _vendor = new VendorParameter();
        _class = new VehicleClassParameter();
        _headlights = new VehicleHeadlightsParameter();
        _speed = new SpeedSpanParameter();
        _direction = new VehicleDirectionParameter();

        FillParameterList();
    }

    public LPRCriterion(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        // Each ??= fills only a field that the base deserialization left null. It uses the same
        // default as the parameterless constructor, so FillParameterList never adds a null for
        // these fields.
        _detector ??= new AccessPointParameter { Enabled = true, IsVisible = true };
        _lpr ??= new LPRParameter { Enabled = true, IsVisible = true };
        _color ??= new ColorRangeParameter();
        _model ??= new ModelParameter();
        _vendor ??= new VendorParameter();
        _class ??= new VehicleClassParameter();
        _headlights ??= new VehicleHeadlightsParameter();
        _speed ??= new SpeedSpanParameter();
        _direction ??= new VehicleDirectionParameter();

        FillParameterList();
    }

    protected override void FillParameterList()
    {
        base.FillParameterList();

        // The order of these calls becomes the order of the Parameters array, after the time
        // filter.
        ParameterList.Add(_detector);
        ParameterList.Add(_lpr);
        ParameterList.Add(_color);
        ParameterList.Add(_model);
        ParameterList.Add(_vendor);
        ParameterList.Add(_class);
        ParameterList.Add(_headlights);
        ParameterList.Add(_speed);
        ParameterList.Add(_direction);
    }
}
