/*
 * Wraps a flags-style mode enum in a value type whose Switch methods return new modes built with
 * bitwise operations and leave the current one unchanged. Each of them builds its result through
 * the explicit cast from MonitoringModeType. Equality, hashing and both operators compare only
 * ModeType.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.LayoutManager
{
	public struct MonitorViewMode : IEquatable<MonitorViewMode>
	{
		public static MonitorViewMode Searching = new MonitorViewMode { ModeType = MonitoringModeType.Searching };
		public static MonitorViewMode LayoutEditing = new MonitorViewMode { ModeType = MonitoringModeType.LayoutEditing };
		public static MonitorViewMode ImmersionEditing = new MonitorViewMode { ModeType = MonitoringModeType.ImmersionEditing};

		public MonitoringModeType ModeType { get; private set; }

		/// <summary>
		/// Each Is property compares the whole ModeType with one enum value. A mode that combines
		/// several flags therefore matches only a property whose value is exactly that combination.
		/// </summary>
		public bool IsSearching => ModeType == MonitoringModeType.Searching;
		public bool IsNormal => ModeType == MonitoringModeType.Normal;
		public bool IsLayoutEditing => ModeType == MonitoringModeType.LayoutEditing;
		public bool IsCellFixing => ModeType == MonitoringModeType.CellFixing;
		public bool IsImmersionEditing => ModeType == MonitoringModeType.ImmersionEditing;
		public bool IsImmersionNormal => ModeType == MonitoringModeType.ImmersionNormal;
		public bool IsImmersionSearching => ModeType == MonitoringModeType.ImmersionSearching;

		public MonitorViewMode SwitchEditingState(bool isOn)
		{
			// Keeps only the bits that ModeType shares with ImmersionNormal. Every other flag is
			// dropped before LayoutEditing is added or removed.
			var modeType = ModeType & MonitoringModeType.ImmersionNormal;
			modeType = isOn ? modeType | MonitoringModeType.LayoutEditing : modeType & ~MonitoringModeType.LayoutEditing;
			return (MonitorViewMode)modeType;
		}

		public MonitorViewMode SwitchImmersionState(bool isOn)
		{
			// Unlike the other switches, this keeps all current bits and only sets or clears the
			// ImmersionNormal bits.
			var res = isOn ? ModeType | MonitoringModeType.ImmersionNormal : ModeType & ~MonitoringModeType.ImmersionNormal;
			return (MonitorViewMode)res;
		}

		public MonitorViewMode SwitchCellFixingState(bool isOn)
		{
			// Ignores the current mode. On gives CellFixing combined with LayoutEditing, off gives
			// LayoutEditing alone, so any immersion bits are lost either way.
			var res = isOn ? MonitoringModeType.CellFixing | MonitoringModeType.LayoutEditing : MonitoringModeType.LayoutEditing;
			return (MonitorViewMode)res;
		}

		public MonitorViewMode SwitchSearchingState(bool isOn)
		{
			// Same masking as SwitchEditingState: only the ImmersionNormal bits survive before the
			// Searching bits are set or cleared.
			var modeType = ModeType & MonitoringModeType.ImmersionNormal;
			modeType = isOn ? modeType | MonitoringModeType.Searching : modeType & ~MonitoringModeType.Searching;
			return (MonitorViewMode)modeType;
		}

		/// <summary>
		/// This cast does no validation, so any enum value, including undefined combinations,
		/// becomes a mode.
		/// </summary>
		public static explicit operator MonitorViewMode(MonitoringModeType modeType)
		{
			return new MonitorViewMode { ModeType = modeType };
		}

		public static bool operator ==(MonitorViewMode left, MonitorViewMode right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(MonitorViewMode left, MonitorViewMode right)
		{
			return !left.Equals(right);
		}

		#region equality info

		/// <summary>
		/// Two modes built separately with the same flags are equal, which matches GetHashCode.
		/// </summary>
		public bool Equals(MonitorViewMode other)
		{
			return ModeType == other.ModeType;
		}

		public override bool Equals(object obj)
		{
			// Null and boxed values of other types return false before the unboxing cast.
			if (!(obj is MonitorViewMode)) { return false; }
			var viewMode = (MonitorViewMode)obj;
			return Equals(viewMode);
		}

		public override int GetHashCode()
		{
			return ModeType.GetHashCode();
		}

		#endregion
	}
}
