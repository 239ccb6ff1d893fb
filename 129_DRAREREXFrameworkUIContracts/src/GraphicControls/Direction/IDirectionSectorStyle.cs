namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Direction
{
    /// <summary>
    /// Image file names for the three visual states of a direction sector.
    /// </summary>
    public interface IDirectionSectorStyle
    {
        /// <summary>
        /// Имя файла для отрисовки unclick состояния.
        /// </summary>
        string NormalImage { get; }

        /// <summary>
        /// Имя файла для отрисовки hover состояния.
        /// </summary>
        string HoveredImage { get; }

        /// <summary>
        /// Имя файла для отрисовки нажатого состояния.
        /// </summary>
        string PressedImage { get; }
    }
}
