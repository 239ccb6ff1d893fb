namespace DRAREREX.Intellect.PeopleCounter.classes
{
    /// <summary>
    /// Values run from 1 to 6 with no zero member, so an uninitialised Emotion field holds 0, which
    /// is not a named emotion.
    /// </summary>
    public enum Emotion
    {
        /// <summary>
        /// злость.
        /// </summary>
        Anger = 1,
        /// <summary>
        /// страх.
        /// </summary>
        Fear = 2,
        /// <summary>
        /// счастье.
        /// </summary>
        Happiness = 3,
        /// <summary>
        /// без эмоций.
        /// </summary>
        NoEmotion = 4,
        /// <summary>
        /// грусть.
        /// </summary>
        Sadness = 5,
        /// <summary>
        /// удивление.
        /// </summary>
        Surprise = 6,
    }
}
