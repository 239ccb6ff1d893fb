namespace DRAREREX.BusinessLayer.Contracts.Domain
{
    /// <summary>
    /// How a telemetry command gives its value: as a position, as a step from the current one, as a
    /// speed vector, or left to the device. The short names are those other callers use.
    /// </summary>
    public enum TelemetryParamMode
    {
        UnknownMode,
        AbsoluteMode,
        RelMode,
        VecMode,
        Automatic,
        Area,
        AbsoluteMove,
        CentralizeAbsolute,
        Absolute = AbsoluteMode,
        Relative = RelMode,
        Continuous = VecMode,
        Auto = Automatic,
        PanTiltSpeed = VecMode,
        FocusSpeed = VecMode,
        // The telemetry controller's names: continuous moves go as a speed vector, discrete ones as a step.
        ContinuousMove = VecMode,
        DiscreteMove = RelMode,
    }
}
