namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
    /// <summary>
    /// Вид отображения элементов объектного дерева
    /// </summary>
    public enum ViewType
    {
        /// <summary>
        /// Устройства
        /// </summary>
        Device = 0,

        /// <summary>
        /// Компоненты ACFA
        /// </summary>
        AcfaComponent = 1,

        /// <summary>
        /// Группы
        /// </summary>
        Group = 2,

        /// <summary>
        /// Раскладки
        /// </summary>
        Layout = 3,

        /// <summary>
        /// Программирование
        /// </summary>
        Programming = 4,

        // another generation's tab, for its callers (133 ObjectTreeSidePanel); the tab control has none
        SearchView = 5,

        // another generation's tab, for its caller (133 ObjectTreeTabPanel); the tab control has none
        UIOptions = 6
    }
}
