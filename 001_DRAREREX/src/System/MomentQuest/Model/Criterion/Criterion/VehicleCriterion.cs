/*
 * Holds the filter parameters for a vehicle search criterion: the same detector, colour, model,
 * vendor, class, headlights, speed and direction parameters as LPRCriterion, without the LPR
 * parameter. Unlike LPRCriterion, none of the entries sets a MinVersion, and CURRENT_VERSION stays
 * at 1. Both constructors finish with FillParameterList, which puts the time filter first and then
 * the eight fields in declaration order.
 */
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion;

[Serializable]
public class VehicleCriterion : SerializableCriterion
{
    protected const int CURRENT_VERSION = 1;

    [Framework.Utility.Serialize("Detector")]
    private readonly AccessPointParameter _detector;
    [Framework.Utility.Serialize("Color")]
    private readonly ColorRangeParameter _color;
    [Framework.Utility.Serialize("Model")]
    private readonly ModelParameter _model;
    [Framework.Utility.Serialize("Vendor")]
    private readonly VendorParameter _vendor;
    [Framework.Utility.Serialize("VehicleClass")]
    private readonly VehicleClassParameter _class;
    [Framework.Utility.Serialize("VehicleHeadlights")]
    private readonly VehicleHeadlightsParameter _headlights;
    [Framework.Utility.Serialize("Speed")]
    private readonly SpeedSpanParameter _speed;
    [Framework.Utility.Serialize("Direction")]
    private readonly VehicleDirectionParameter _direction;

    protected override int GetSerializationVersion() => CURRENT_VERSION;

    public VehicleCriterion()
    {
        // Only the detector starts enabled and visible; the other seven parameters keep their
        // types' default state.
        _detector = new AccessPointParameter { Enabled = true, IsVisible = true };
        _color = new ColorRangeParameter();
        _model = new ModelParameter();
        _vendor = new VendorParameter();
        _class = new VehicleClassParameter();
        _headlights = new VehicleHeadlightsParameter();
        _speed = new SpeedSpanParameter();
        _direction = new VehicleDirectionParameter();

        FillParameterList();
    }

    public VehicleCriterion(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        // Any field that the base deserialization left null gets the same default as the
        // parameterless constructor. As a result, none of these eight entries in ParameterList is
        // null.
        _detector ??= new AccessPointParameter { Enabled = true, IsVisible = true };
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

        // The order here sets the order of the Parameters array, which comes after the time
        // filter.
        ParameterList.Add(_detector);
        ParameterList.Add(_color);
        ParameterList.Add(_model);
        ParameterList.Add(_vendor);
        ParameterList.Add(_class);
        ParameterList.Add(_headlights);
        ParameterList.Add(_speed);
        ParameterList.Add(_direction);
    }
}
