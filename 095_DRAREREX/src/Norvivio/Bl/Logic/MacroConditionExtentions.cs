/*
 * Reads, rewrites and compares the target objects of a MacroCondition. A condition is either a
 * group holding lists of group IDs and object access points, or a single kind-specific
 * sub-condition with one access point field. GetObjects, SetObjects and TransformToGroupCondition
 * check the kinds in the same fixed order (Acfa, Detector, Timezone and so on to Statistics), so
 * that order must stay in step across all three. TransformToGroupCondition relies on calling
 * GetObjects, ClearObjects and SetObjects in that sequence. HasSameData compares condition
 * settings rather than targets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf.Collections;
using DRAREREX.Framework.Utility;

namespace Norvivio.Bl.Logic {
	public static class MacroConditionExtentions {
		/// <summary>
		/// HasSameData uses this only for disk_space_usage statistics, where it compares the text
		/// after the last '@'; so "n1@d1" and "n2@d1" count as the same.
		/// </summary>
		public const char NODE_DISK_SEPARATOR = '@';


		/// <summary>
		/// A null condition yields false through the null-conditional, and so does any condition
		/// whose Group is unset.
		/// </summary>
		public static bool IsGroupCondition(this MacroCondition macroCondition) {
			return macroCondition?.Group != null;
		}

		public static string[] GetObjects(this MacroCondition macroCondition) {
			// A null condition gives an empty array instead of null, so callers can enumerate the
			// result directly.
			if( macroCondition == null ) {
				return new string[0] { };
			}

			var group = macroCondition.Group;
			if( group != null ) {
				// Group IDs come first and object access points follow; for example, Groups [g1]
				// with Objects [a, b] give [g1, a, b].
				return group.Groups.Concat(group.Objects).ToArray();
			}

			// Each ??= assignment runs only while nothing has been found yet, so the first
			// non-null value in this order wins and later kinds are never read.
			var accessPoint = macroCondition.Acfa?.Object;

			accessPoint ??= macroCondition.Detector?.SourceAp;
			accessPoint ??= macroCondition.Timezone?.TimezoneId;
			accessPoint ??= macroCondition.Alert?.ZoneAp;
			accessPoint ??= macroCondition.Device?.Device;
			accessPoint ??= macroCondition.ArchiveWrite?.Camera;
			accessPoint ??= macroCondition.Relay?.Relay;
			accessPoint ??= macroCondition.VolumeHealth?.Storage;
			accessPoint ??= macroCondition.ServerState?.Subject;
			accessPoint ??= macroCondition.License?.Node;
			accessPoint ??= macroCondition.Text?.Source;
			accessPoint ??= macroCondition.Arm?.Zone;
			accessPoint ??= macroCondition.Ptz?.Camera;
			accessPoint ??= macroCondition.Recognition?.Camera;
			accessPoint ??= macroCondition.Statistics?.Item;
			// A non-group condition yields at most one access point.
			if( accessPoint != null ) {
				return new[] {
					accessPoint
				};
			}

			return new string[0] { };
		}

		/// <summary>
		/// Passing null empties both group lists, or writes an empty string into the single access
		/// point field.
		/// </summary>
		public static void ClearObjects(this MacroCondition macroCondition) {
			SetObjects(macroCondition, null);
		}

		/// <summary>
		/// Replaces rather than appends: the group lists are cleared before new values are added,
		/// and a non-group condition keeps only the first value.
		/// </summary>
		public static void SetObjects(this MacroCondition macroCondition, IEnumerable<string> guidOrAccessPoints) {
			if( macroCondition == null ) {
				return;
			}

			var groupCondition = macroCondition.Group;
			if( groupCondition != null ) {
				groupCondition.Groups.Clear();
				groupCondition.Objects.Clear();
				if( guidOrAccessPoints != null ) {
					guidOrAccessPoints.ForEach(x => {
						// A GUID string becomes a group ID unless the group has a Timezone, in
						// which case it goes to Objects; non-GUID values go to Objects, and empty
						// strings are dropped.
						if( Guid.TryParse(x, out _) && groupCondition.Timezone == null ) {
							groupCondition.Groups.Add(x);
						} else if( !x.IsNullOrEmpty() ) {// Empty external device access point also looks like empty string.
							groupCondition.Objects.Add(x);
						}
					});
				}
			} else {
				// Values after the first are ignored. An empty sequence, null input or a null
				// first value writes an empty string, which is how ClearObjects resets the field.
				var accessPoint = guidOrAccessPoints?.FirstOrDefault() ?? string.Empty;
				// Only the first set kind in this order is written, mirroring GetObjects; if no
				// kind is set, nothing changes.
				if( macroCondition.Acfa != null ) {
					macroCondition.Acfa.Object = accessPoint;
				} else if( macroCondition.Detector != null ) {
					macroCondition.Detector.SourceAp = accessPoint;
				} else if( macroCondition.Timezone != null ) {
					macroCondition.Timezone.TimezoneId = accessPoint;
				} else if( macroCondition.Alert != null ) {
					macroCondition.Alert.ZoneAp = accessPoint;
				} else if( macroCondition.Device != null ) {
					macroCondition.Device.Device = accessPoint;
				} else if( macroCondition.ArchiveWrite != null ) {
					macroCondition.ArchiveWrite.Camera = accessPoint;
				} else if( macroCondition.Relay != null ) {
					macroCondition.Relay.Relay = accessPoint;
				} else if( macroCondition.VolumeHealth != null ) {
					macroCondition.VolumeHealth.Storage = accessPoint;
				} else if( macroCondition.ServerState != null ) {
					macroCondition.ServerState.Subject = accessPoint;
				} else if( macroCondition.License != null ) {
					macroCondition.License.Node = accessPoint;
				} else if( macroCondition.Text != null ) {
					macroCondition.Text.Source = accessPoint;
				} else if( macroCondition.Arm != null ) {
					macroCondition.Arm.Zone = accessPoint;
				} else if( macroCondition.Ptz != null ) {
					macroCondition.Ptz.Camera = accessPoint;
				} else if( macroCondition.Recognition != null ) {
					macroCondition.Recognition.Camera = accessPoint;
				} else if( macroCondition.Statistics != null ) {
					macroCondition.Statistics.Item = accessPoint;
				}
			}
		}

		/// <summary>
		/// Returns false if either side is null and true for the same instance. Otherwise it
		/// returns true only when some kind is present on both sides with equal settings; each kind
		/// is taken from Group when one exists, or else from the condition itself.
		/// </summary>
		public static bool HasSameData(this MacroCondition left, MacroCondition right) {
			if( left == null || right == null ) {
				return false;
			}

			if( !ReferenceEquals(left, right) ) {
				// A kind that is missing on one side or has different settings falls through to
				// the next branch, and the final else returns false. Access points are not
				// compared, so two Ptz conditions on different cameras with the same reason and
				// preset match. For disk_space_usage statistics the item suffix after '@' must
				// also agree.
				if( (left.Group?.Acfa ?? left.Acfa) is var leftAcfa && leftAcfa != null && (right.Group?.Acfa ?? right.Acfa) is var rightAcfa && rightAcfa != null && leftAcfa.Event?.InternalType == rightAcfa.Event?.InternalType && leftAcfa.Event?.Id == rightAcfa.Event?.Id && HasSameData(leftAcfa.Event?.Details, rightAcfa.Event?.Details) ) {
				} else if( (left.Group?.Detector ?? left.Detector) is var leftDetector && leftDetector != null && (right.Group?.Detector ?? right.Detector) is var rightDetector && rightDetector != null && leftDetector.EventType == rightDetector.EventType && leftDetector.State == rightDetector.State && HasSameData(leftDetector.Details, rightDetector.Details) ) {
				} else if( (left.Group?.Timezone ?? left.Timezone) is var leftTimezone && leftTimezone != null && (right.Group?.Timezone ?? right.Timezone) is var rightTimezone && rightTimezone != null && leftTimezone.BoundaryCase == rightTimezone.BoundaryCase ) {
				} else if( (left.Group?.Alert ?? left.Alert) is var leftAlert && leftAlert != null && (right.Group?.Alert ?? right.Alert) is var rightAlert && rightAlert != null && leftAlert.AlertCase == rightAlert.AlertCase ) {
				} else if( (left.Group?.Device ?? left.Device) is var leftDevice && leftDevice != null && (right.Group?.Device ?? right.Device) is var rightDevice && rightDevice != null && leftDevice.State == rightDevice.State && leftDevice.Threshold == rightDevice.Threshold ) {
				} else if( (left.Group?.ArchiveWrite ?? left.ArchiveWrite) is var leftArchive && leftArchive != null && (right.Group?.ArchiveWrite ?? right.ArchiveWrite) is var rightArchive && rightArchive != null && leftArchive.State == rightArchive.State ) {
				} else if( (left.Group?.Relay ?? left.Relay) is var leftRelay && leftRelay != null && (right.Group?.Relay ?? right.Relay) is var rightRelay && rightRelay != null && leftRelay.State == rightRelay.State ) {
				} else if( (left.Group?.VolumeHealth ?? left.VolumeHealth) is var leftVolumeHealth && leftVolumeHealth != null && (right.Group?.VolumeHealth ?? right.VolumeHealth) is var rightVolumeHealth && rightVolumeHealth != null && leftVolumeHealth.Health == rightVolumeHealth.Health ) {
				} else if( (left.Group?.ServerState ?? left.ServerState) is var leftServerState && leftServerState != null && (right.Group?.ServerState ?? right.ServerState) is var rightServerState && rightServerState != null && leftServerState.State == rightServerState.State ) {
				} else if( (left.Group?.License ?? left.License) is var leftLicense && leftLicense != null && (right.Group?.License ?? right.License) is var rightLicense && rightLicense != null && leftLicense.Status == rightLicense.Status ) {
				} else if( (left.Group?.Text ?? left.Text) is var leftText && leftText != null && (right.Group?.Text ?? right.Text) is var rightText && rightText != null && leftText.Text == rightText.Text ) {
				} else if( (left.Group?.Arm ?? left.Arm) is var leftArm && leftArm != null && (right.Group?.Arm ?? right.Arm) is var rightArm && rightArm != null && leftArm.State == rightArm.State ) {
				} else if( (left.Group?.Ptz ?? left.Ptz) is var leftPtz && leftPtz != null && (right.Group?.Ptz ?? right.Ptz) is var rightPtz && rightPtz != null && leftPtz.Reason == rightPtz.Reason && leftPtz.Preset == rightPtz.Preset ) {
				} else if( (left.Group?.Recognition ?? left.Recognition) is var leftRecognition && leftRecognition != null && (right.Group?.Recognition ?? right.Recognition) is var rightRecognition && rightRecognition != null && leftRecognition.Type == rightRecognition.Type && leftRecognition.Presence == rightRecognition.Presence && leftRecognition.List == rightRecognition.List && HasSameData(leftRecognition.Details, rightRecognition.Details) ) {
				} else if( (left.Group?.Statistics ?? left.Statistics) is var leftStatistics && leftStatistics != null && (right.Group?.Statistics ?? right.Statistics) is var rightStatistics && rightStatistics != null && leftStatistics.Point == rightStatistics.Point && leftStatistics.Trend == rightStatistics.Trend && leftStatistics.Value == rightStatistics.Value && leftStatistics.Delta == rightStatistics.Delta && (leftStatistics.Point != "disk_space_usage" || (leftStatistics.Item.Split(NODE_DISK_SEPARATOR).Last() == rightStatistics.Item.Split(NODE_DISK_SEPARATOR).Last())) ) {
				} else {
					// Reached only when no kind is set on both sides with equal settings.
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Does nothing for a null condition or one that is already grouped; the first set
		/// sub-condition instance in the fixed order is placed into the new group without copying.
		/// </summary>
		public static void TransformToGroupCondition(this MacroCondition macroCondition) {
			if( macroCondition == null || macroCondition.Group != null ) {
				return;
			}

			var groupCondition = new GroupCondition();
			if( macroCondition.Acfa != null ) {
				groupCondition.Acfa = macroCondition.Acfa;
			} else if( macroCondition.Detector != null ) {
				groupCondition.Detector = macroCondition.Detector;
			} else if( macroCondition.Timezone != null ) {
				groupCondition.Timezone = macroCondition.Timezone;
			} else if( macroCondition.Alert != null ) {
				groupCondition.Alert = macroCondition.Alert;
			} else if( macroCondition.Device != null ) {
				groupCondition.Device = macroCondition.Device;
			} else if( macroCondition.ArchiveWrite != null ) {
				groupCondition.ArchiveWrite = macroCondition.ArchiveWrite;
			} else if( macroCondition.Relay != null ) {
				groupCondition.Relay = macroCondition.Relay;
			} else if( macroCondition.VolumeHealth != null ) {
				groupCondition.VolumeHealth = macroCondition.VolumeHealth;
			} else if( macroCondition.ServerState != null ) {
				groupCondition.ServerState = macroCondition.ServerState;
			} else if( macroCondition.License != null ) {
				groupCondition.License = macroCondition.License;
			} else if( macroCondition.Text != null ) {
				groupCondition.Text = macroCondition.Text;
			} else if( macroCondition.Arm != null ) {
				groupCondition.Arm = macroCondition.Arm;
			} else if( macroCondition.Ptz != null ) {
				groupCondition.Ptz = macroCondition.Ptz;
			} else if( macroCondition.Recognition != null ) {
				groupCondition.Recognition = macroCondition.Recognition;
			} else if( macroCondition.Statistics != null ) {
				groupCondition.Statistics = macroCondition.Statistics;
			}

			// Objects must be read before Group is set, because afterwards GetObjects and
			// SetObjects work on the group lists. ClearObjects then blanks the access point on the
			// sub-condition, which is the same instance the group now holds, so the target remains
			// only in the group lists. For example, a Ptz condition on "c1" ends with
			// Group.Objects holding ["c1"] and an empty camera field.
			var objects = macroCondition.GetObjects();
			macroCondition.ClearObjects();
			macroCondition.Group = groupCondition;
			macroCondition.SetObjects(objects);
		}

		/// <summary>
		/// Compares without regard to order. Two nulls or the same instance are equal, and one null
		/// gives false. Otherwise the counts must match and every entry on each side must find an
		/// entry on the other with equal key, double, string and range bounds.
		/// </summary>
		private static bool HasSameData(RepeatedField<SpecialFilter> left, RepeatedField<SpecialFilter> right) {
			if( !ReferenceEquals(left, right) ) {
				if( left == null || right == null ) {
					return false;
				}
			}

			// Repeated entries are not tallied, so [a, a, b] and [a, b, b] compare equal: the
			// counts match and every entry finds a partner. Each direction is a nested scan, so
			// the cost grows with the product of the counts.
			return ReferenceEquals(left, right) || (left.Count == right.Count && left.All(x => right.Any(y => x.Key == y.Key && x.DoubleValue == y.DoubleValue && x.StringValue == y.StringValue && x.RangeValue.Lower == y.RangeValue.Lower && x.RangeValue.Upper == y.RangeValue.Upper)) && right.All(x => left.Any(y => x.Key == y.Key && x.DoubleValue == y.DoubleValue && x.StringValue == y.StringValue && x.RangeValue.Lower == y.RangeValue.Lower && x.RangeValue.Upper == y.RangeValue.Upper)));
		}
	}
}
