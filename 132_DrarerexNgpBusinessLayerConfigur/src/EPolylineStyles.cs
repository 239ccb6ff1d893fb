namespace Drarerex.Ngp.BusinessLayer.Configuration
{
    /// <summary>
    /// Представляет набор допустимых значений стиля линии.
    /// </summary>
    public enum EPolylineStyles
    {
        /// <summary>
        /// None is 0, so a default-initialised value means no line is drawn.
        /// </summary>
        None = 0,

        Solid = 1,

        Dot = 2,

        Dash = 3
    }
}
