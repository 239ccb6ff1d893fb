using System.Collections.Generic;

using DRAREREX.Framework.UI.Contracts.GraphicControls.Direction;

namespace DRAREREX.Framework.UI.Contracts.Factories {

    /// <summary>
    /// The compass selector the older MomentQuest DirectionParameterView asks the factory for;
    /// the running client calls neither.
    /// </summary>
    public partial interface IGraphicControlsFactory {

        IDirection CreateDirection(string skinId, IEnumerable<IDirectionSector> sectors);

        IDirectionSector CreateDirectionSector(string skinId, Orientation orientation);
    }
}
