namespace DRAREREX.Intellect.DataTypes
{
    /// <summary>
    /// Шаг усреднения.
    /// </summary>
    public enum AveragingStep : int
    {
        /// <summary>
        /// Values 7 and 8 are not used; OneMonth is 9 and ThreeDays is 10, so stored numbers must
        /// not be renumbered.
        /// </summary>
        FifteenMinutes = 0,
        ThirtyMinutes = 1,
        OneHour = 2,
        ThreeHour = 3,
        SixHour = 4,
        OneDay = 5,
        OneWeek = 6,
        OneMonth = 9,
        ThreeDays = 10
    }
}
