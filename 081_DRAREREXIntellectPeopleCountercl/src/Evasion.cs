namespace DRAREREX.Intellect.PeopleCounter.classes
{
    /// <summary>
    /// This is the only category here with a zero member, so default(Evasion) is Unknow. Explicit
    /// values mean integer casts depend on them, so renumbering changes what stored numbers decode
    /// to.
    /// </summary>
    public enum Evasion
    {
        /// <summary>
        /// неизвестно.
        /// </summary>
        Unknow = 0,
        /// <summary>
        /// лицо не прикрыто.
        /// </summary>
        FaceNotCovered = 1,
        /// <summary>
        /// респиратор.
        /// </summary>
        WearingMask = 2,
        /// <summary>
        /// темные очки.
        /// </summary>
        DarkGlasses = 3,
        /// <summary>
        /// лицо частично прикрыто.
        /// </summary>
        FacePartiallyCovered = 4,
        /// <summary>
        /// лицо прикрыто балаклавой.
        /// </summary>
        Balaclava = 5,
        /// <summary>
        /// лицо прикрыто другой маской (карнавальной).
        /// </summary>
        AnotherMask = 6,
        /// <summary>
        /// неправильное ношение маски.
        /// </summary>
        MaskWornIncorrectly = 7,
    }
}
