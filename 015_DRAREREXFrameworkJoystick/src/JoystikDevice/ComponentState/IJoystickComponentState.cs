using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.Joystick.JoystikDevice.ComponentState
{
    /// <summary>
    /// класс описывает состояние контроллера джойстика (состояние публикуется системой в шину событий)
    /// </summary>
    public interface IJoystickComponentState<out T>
    {
        /// <summary>
        /// Номер компонента джойстика
        /// <remarks>Каждый компонент имеет свой номер, который задается в настройках джойстиков</remarks>
        /// </summary>
        int Number { get; }
        /// <summary>
        /// Значение компонента
        /// </summary>
        T Value { get; }

        /// <summary>
        /// Показывает, изменлось ли значение компоненты с предыдущего опроса
        /// </summary>
        bool IsChanged { get; }
    }
}
