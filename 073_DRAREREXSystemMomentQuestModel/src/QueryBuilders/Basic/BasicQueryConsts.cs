/*
 * Holds shared numeric constants: a float cap, episode and line-intersection durations in seconds,
 * and a default long-stay duration.
 */
namespace DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic
{
    public static class BasicQueryConsts
    {
        public const float MAX_FLOAT_VALUE = 10000f;
        public const int MAX_EPISODE_DURATION_IN_SECONDS = 99;
        public const int LINE_INTERSECTION_DURATION_IN_SECONDS = 3;
        public const int LONG_STAY_IN_ZONE_DEFAULT_DURATION = 10;
    }
}
