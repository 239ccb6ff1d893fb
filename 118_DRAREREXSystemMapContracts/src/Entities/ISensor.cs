/*
 * Sensor marker entity with a state and style, plus a level string shown through its own label;
 * the label's visibility is write-only and its moves raise an event.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Map;

namespace DRAREREX.System.Map.Contracts.Entities
{
    public interface ISensor : IMarkerEntity<ISensorMarker>
    {
        SensorState State { get; set; }
        ISensorStyle Style { get; set; }
        String Level { get; set; }
        ILabel LevelLabel { get; }
        Boolean IsLevelLabelVisible { set; }

        event EventHandler LevelLabelPositionChanged;
    }
}
