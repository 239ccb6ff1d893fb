using System.Collections.Generic;

using DRAREREX.Framework.UI.Contracts.GraphicControls.Direction;

namespace DRAREREX.Framework.UI.Factories
{
    /// <summary>
    /// The compass selector that IGraphicControlsFactory.Direction asks for.
    /// </summary>
    public partial class UIControlsFactory
    {
        public IDirection CreateDirection(string skinId, IEnumerable<IDirectionSector> sectors)
        {
            return new GraphicControls.Direction.Direction(skinId, CreateGraphicControlRenderer(), LayerFactory, sectors);
        }

        public IDirectionSector CreateDirectionSector(string skinId, Orientation orientation)
        {
            return new TV.Framework.UI.GraphicControls.Direction.DirectionSector(skinId, CreateGraphicControlRenderer(), LayerFactory, orientation);
        }
    }
}
