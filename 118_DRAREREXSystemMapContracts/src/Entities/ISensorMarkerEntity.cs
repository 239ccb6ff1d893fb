/*
 * Sensor marker whose read-only State is changed through UpdateState, plus a Level value and a
 * level label.
 */
using System;

namespace DRAREREX.System.Map.Contracts.Entities
{
	public interface ISensorMarkerEntity : IMarkerEntity
	{
		SensorState State { get; }

	    void UpdateState(SensorState state);

	    string Level { get; set; }

        bool IsLevelLabelVisible { set; }

        event EventHandler LevelLabelPositionChanged;
	}
}
