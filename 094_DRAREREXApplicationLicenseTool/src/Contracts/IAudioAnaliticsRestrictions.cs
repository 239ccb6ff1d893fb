/*
 * Declares the audio analytics restriction counts, one per detector plus a total engine count,
 * with an emptiness check.
 */
namespace DRAREREX.Application.LicenseTool.Contracts
{
    public interface IAudioAnaliticsRestrictions
    {
        int GlassBreakageDetector { get; set; }
        int CarAlarmsDetector { get; set; }
        int AggressionEngineDetector { get; set; }
        int AudioAnaliticsEngines { get; set; }
        bool IsEmpty();
    }
}
