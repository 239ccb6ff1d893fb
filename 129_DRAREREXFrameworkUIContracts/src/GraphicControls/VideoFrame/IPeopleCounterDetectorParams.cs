/*
 * Carries people-counter values as unsigned in, out and indoor counts, an indoor threshold, and a
 * byte switch for indoor counting.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface IPeopleCounterDetectorParams
    {
        byte EnablePeopleIndoorCount { get; }
        uint ThresholdPeopleIndoor { get; }
        uint PeopleNumOut { get; }
        uint PeopleNumIn { get; }
        uint PeopleNumIndoor { get; }
    }
}
