/*
 * Immutable value pairing a zone's alert button appearance and alert processing panel appearance
 * with a resolving message; equality, the operators and hashing all use these three values.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
	public struct ZoneStatusAppearance : IEquatable<ZoneStatusAppearance>
	{
		public readonly AlertButtonAppearance AlertButtonAppearance;
		public readonly AlertProcessingPanelAppearance AlertProcessingPanelAppearance;
		public readonly string ResolvingMessage;

		public ZoneStatusAppearance(AlertButtonAppearance alertButtonAppearance,
			AlertProcessingPanelAppearance alertProcessingPanelAppearance, string resolvingMessage)
		{
			AlertButtonAppearance = alertButtonAppearance;
			AlertProcessingPanelAppearance = alertProcessingPanelAppearance;
			ResolvingMessage = resolvingMessage;
		}

		/// <summary>
		/// Both appearances set to NotDisplayable and an empty message; any value built from those
		/// same three equals it.
		/// </summary>
		public static ZoneStatusAppearance GetNullZoneStatusAppearance()
		{
			return new ZoneStatusAppearance(AlertButtonAppearance.NotDisplayable,
				AlertProcessingPanelAppearance.NotDisplayable, string.Empty);
		}

		public bool Equals(ZoneStatusAppearance other)
		{
			return AlertButtonAppearance == other.AlertButtonAppearance &&
			       AlertProcessingPanelAppearance == other.AlertProcessingPanelAppearance &&
			       ResolvingMessage == other.ResolvingMessage;
		}

		public override bool Equals(object obj)
		{
			// Boxed values of another type, and null, give false instead of failing on the cast.
			return obj is ZoneStatusAppearance && Equals((ZoneStatusAppearance)obj);
		}

		public override int GetHashCode()
		{
			// Folds base.GetHashCode(), the ValueType hash of the struct, with the button
			// appearance, the panel appearance as an int and the message.
			return HashCodeUtility.Hash(
				HashCodeUtility.Hash(
					HashCodeUtility.Hash(base.GetHashCode(), AlertButtonAppearance),
					(int)AlertProcessingPanelAppearance),
				ResolvingMessage);
		}

		public static bool operator ==(ZoneStatusAppearance left, ZoneStatusAppearance right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(ZoneStatusAppearance left, ZoneStatusAppearance right)
		{
			return !left.Equals(right);
		}
	}
}
