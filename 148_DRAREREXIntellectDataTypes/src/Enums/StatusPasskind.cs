namespace DRAREREX.Intellect.DataTypes.Enums
{
    /// <summary>
    /// Card status filter; values are stored as numbers, so the order must stay fixed.
    /// </summary>
    public enum StatusPasskind
    {
        /// <summary>
        /// Просроченные карты
        /// </summary>
        expired = 0,
        /// <summary>
        /// Действующие карты
        /// </summary>
        acting=1,
        /// <summary>
        /// Удаленные карты
        /// </summary>
        deleted=2
    }
}
