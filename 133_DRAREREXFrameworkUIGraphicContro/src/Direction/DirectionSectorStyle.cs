using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Direction;

namespace DRAREREX.Framework.UI.GraphicControls.Direction
{
    /// <summary>
    /// Стиль для одного сектора правления (Сектор и активный сектор)
    /// </summary>
    [Serializable]
    public class DirectionSectorStyle : IDirectionSectorStyle
    {
        public string NormalImage { get; set; }
        public string HoveredImage { get; set; }
        public string PressedImage { get; set; }
    }
}
