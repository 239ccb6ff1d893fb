using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;
using DRAREREX.Framework.Contracts.Joystick;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    /// <summary>
    /// Base for viewer commands driven by one stick axis. A subclass sets AxesIndex in its
    /// constructor, and the command acts on the axis position.
    /// </summary>
    public abstract class BaseAxesCommand : IDesktopUSBCommand, IJoysticCommand
    {
		/// <summary>
		/// Индекс оси, при отклонении которой данная команда может быть отработана;
		/// </summary>
        protected int AxesIndex { get; set; }

		/// <summary>
		/// Текущее положение оси, определяющее направление;
		/// </summary>
        protected float Direction { get; private set; }

		/// <summary>
		/// Выполнить комманду, если соблюдены необходимые условия;
		/// </summary>
        public abstract void Execute(IDesktopUSBCommandExecutor desktopUsbService);

        #region IJoystickCommand members.

		/// <summary>
		/// Проверить соответствует ли текущее состояние джойстика заданному;
		/// </summary>
        public bool Match(JoystickState state)
        {
            // An index outside the reported axis count means no match, so a device with fewer axes
            // never triggers the command.
            bool correctIndex = (AxesIndex >= 0 && AxesIndex < state.Axes.Length);

            // Only axes that moved beyond the deadband in this update count as changed.
            return correctIndex && state.Axes[AxesIndex].IsChanged;
        }

		/// <summary>
		/// Установить параметры команды исходя из состояния контроллера;
		/// </summary>
        public void SetParameters(JoystickState state)
        {
            // Must be called only after Match succeeded; otherwise an index out of range fails the
            // guard.
            Guard.ArgumentInRangeInclusive(AxesIndex, "AxesIndex", 0, state.Axes.Length - 1);
            Direction = (float)state.Axes[AxesIndex].Value;
        }
        #endregion
    }
}
