namespace DRAREREX.Intellect.PeopleCounter.classes
{
    /// <summary>
    /// Cap (1) and Caps (11) carry the same description but are distinct numeric values, so they
    /// compare unequal and must be handled separately. WithoutHeadgear is 13, not 0, so
    /// default(Headwear) is the unnamed value 0.
    /// </summary>
    public enum Headwear
    {
        /// <summary>
        /// Кепка.
        /// </summary>
        Cap = 1,
        /// <summary>
        /// Бандана.
        /// </summary>
        Bandana = 2,
        /// <summary>
        /// Панама.
        /// </summary>
        Takes = 3,
        /// <summary>
        /// Шляпа.
        /// </summary>
        Hat = 4,
        /// <summary>
        /// Шапка с наушниками.
        /// </summary>
        EarFlaps = 5,
        /// <summary>
        /// Шапка с меховым капюшоном.
        /// </summary>
        FurHood = 6,
        /// <summary>
        /// Шапка с помпоном.
        /// </summary>
        Points = 7,
        /// <summary>
        /// Шляпа женская.
        /// </summary>
        HatW = 8,
        /// <summary>
        /// Шлем.
        /// </summary>
        Helmet = 9,
        /// <summary>
        /// Капюшон.
        /// </summary>
        Hood = 10,
        /// <summary>
        /// Кепка.
        /// </summary>
        Caps = 11,
        /// <summary>
        /// Шарф.
        /// </summary>
        Scarf = 12,
        /// <summary>
        /// Без головного убора.
        /// </summary>
        WithoutHeadgear = 13,
        /// <summary>
        /// Фуражка.
        /// </summary>
        Furajka = 14,
    }
}
