namespace DRAREREX.BusinessLayer.Contracts.Domain
{
    /// <summary>
    /// Absolute pan, tilt and zoom of a camera together with a mask value, fixed at construction.
    /// </summary>
    public class AbsolutePositionInformation
    {
        #region  Constructors

        /// <summary>
        /// Конструктор класса AbsolutePositionInformation.
        /// </summary>
        /// <param name="pan">Угол поворота по горизонтали.</param>
        /// <param name="tilt">Угол поворота по вертикали.</param>
        /// <param name="zoom">Кратность приближения.</param>
        /// <param name="mask">Маска.</param>
        public AbsolutePositionInformation(int pan, int tilt, int zoom, int mask)
        {
            this.Pan = pan;
            this.Tilt = tilt;
            this.Zoom = zoom;
            this.Mask = mask;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Возвращает угол поворота по горизонтали.
        /// </summary>
        public int Pan { get; private set; }

        /// <summary>
        /// Возвращает угол поворота по вертикали.
        /// </summary>
        public int Tilt { get; private set; }

        /// <summary>
        /// Возвращает кратность приближения.
        /// </summary>
        public int Zoom { get; private set; }

        /// <summary>
        /// Возвращает маску.
        /// </summary>
        public int Mask { get; private set; }

        #endregion Public Properties
    }
}
