using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutSelector
{
    /// <summary>
    /// Обеспечивает хранение аргументов команды ApplyLayoutCommand.
    /// </summary>
    public class ApplyLayoutNextCameraRangeArgs : ApplyLayoutArgs
    {
        #region Properties

        /// <summary>
        /// Получение области камер следующей страницы.
        /// </summary>
        public NumberRange NextCameraRange
        {
            get; 
            private set; 
        }

        #endregion

        #region Construction

        /// <summary>
        /// Инициализирует новый экземпляр класса ApplyLayoutNextCameraRangeArgs.
        /// </summary>
        /// <param name="layoutId">Уникальный идентификатор применяемого лейаута.</param>
        /// <param name="cameraRange">Область камер.</param>
        /// <param name="nextCameraRange">Область камер следующей страницы.</param>
        public ApplyLayoutNextCameraRangeArgs(System.Guid layoutId, NumberRange cameraRange, NumberRange nextCameraRange)
            : base(layoutId, cameraRange)
        {
            // The next page range is stored as given, and the base class keeps the current range.
            NextCameraRange = nextCameraRange;                                    
        }

        #endregion
    }
}
