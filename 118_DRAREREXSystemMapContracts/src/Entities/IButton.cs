namespace DRAREREX.System.Map.Contracts.Entities
{
    /// <summary>
    /// Represents corresponding entity which behave as button
    /// </summary>
    public interface IButton : ISceneEntity
    {
        /// <summary>
        /// Indicates whether entity was hovered by mouse
        /// </summary>
        bool IsHovered { get; }

        /// <summary>
        /// Indicates whether entity receved mouse press but mouse release event is not obtained yet
        /// </summary>
        bool IsPressed { get; }

        /// <summary>
        /// Indicates that button is selected (pressed without mous release state)
        /// </summary>
        bool IsChecked { get; }
    }
}
