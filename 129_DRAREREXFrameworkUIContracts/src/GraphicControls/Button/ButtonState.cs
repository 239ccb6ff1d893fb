using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Button
{
    /// <summary>
    /// Состояния кнопки
    /// </summary>
    [Flags]
    public enum ButtonState
    {
        /// <summary>
        /// Кнопка находится в нормальном состоянии
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Кнопка находится в состои наведения курсора мыши
        /// </summary>
        Hovered = 0x01,

        /// <summary>
        /// Кнопка нажата
        /// </summary>
        Pressed = 0x02,

        /// <summary>
        /// Кнопка отмечена
        /// </summary>
        Checked = 0x04,

        /// <summary>
        /// Клавиатурный фокус ввода находится на кнопке
        /// </summary>
        Focused = 0x08,

        /// <summary>
        /// The pointer is over the button's arrow part (drawn as hovered).
        /// </summary>
        Arrow = 0x10,

        /// <summary>
        /// Names of the map toolbar's tabs for their kept (checked: MapTab.IsSelected reads IsChecked) and hovered bits.
        /// </summary>
        PressedBit = Checked,
        HoverBit = Hovered,
        // The story board's name for the normal state (133 StoryBoard).
        Default = Normal,
        // The status board editor's name (034 StatusBoardEditor) for the released button of its radio pair.
        Unchecked = Normal,
        // The moment search views' names (133 CriteriaView, CriterionView) for the released and hovered button
        Idle = Normal,
        Hot = Hovered
    }
}
