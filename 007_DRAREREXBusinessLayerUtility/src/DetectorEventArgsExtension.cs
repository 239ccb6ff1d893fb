/*
 * Turns a detector event's list of detail objects into display text: a one-line title, tooltip
 * lines and a detector name. Two lookups pick the first listed-face or listed-plate detail from
 * that list. The tooltip starts with time, camera and detector lines, then adds labelled lines for
 * each detail in list order. Both the tooltip and GetDetectorName build a
 * DetectorEventArgsResolver from the camera adapter and the event to get names. Label text comes
 * from StringResources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.DetectorEventDetails;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Utility;

public static class DetectorEventArgsExtension
{
	/// <summary>
	/// Returns true and the first EListedFaceDetectedInfo in Details. If there is none, it returns
	/// false and info is null. Later matches are ignored.
	/// </summary>
	public static Boolean GetListedFaceDetectedInfoIfPresent(this DetectorEventArgs args, out EListedFaceDetectedInfo? info)
	{
		info = args.Details.FirstOrDefault(d => d is EListedFaceDetectedInfo) as EListedFaceDetectedInfo;
		return info != null;
	}

	/// <summary>
	/// Same lookup as the face variant, but for the first EListedLPRDetectedInfo detail.
	/// </summary>
	public static Boolean GetListedLPRDetectedInfoIfPresent(this DetectorEventArgs args, out EListedLPRDetectedInfo? info)
	{
		info = args.Details.FirstOrDefault(d => d is EListedLPRDetectedInfo) as EListedLPRDetectedInfo;
		return info != null;
	}

	public static String GetDetectorName(this DetectorEventArgs args, ICameraAdapter cameraAdapter)
	{
		// A null event yields an empty name, and no resolver is built.
		if (args == null) return String.Empty;

		var resolver = new DetectorEventArgsResolver(cameraAdapter, args);
		return resolver.GetInitiatorName();
	}

	public static String GetEventTitle(this DetectorEventArgs args)
	{
		// Fragments from each detail are appended in Details order with no separator between
		// details. For example, a vehicle detail followed by a listed-face detail gives "[Brand
		// Model]ListName [Name]".
		var titleBuilder = new StringBuilder();
		args.Details.ForEach(detail =>
		{
			if (detail is EAutoRecognition autoRecogDetail)
			{
				// Plate text is added only for the "plateRecognized" event name or the
				// PlateRecognitionEx type. Otherwise an auto-recognition detail adds nothing. Two
				// hypotheses "A123BC" and "A123BO" give "A123BC A123BO".
				if (args.EventName == "plateRecognized" ||
					args.Type == DetectorType.PlateRecognitionEx)
				{
					titleBuilder.Append(autoRecogDetail.Hypotheses.Select(h => h.PlateFull).JoinToString(" "));
				}
			}
			else if (detail is EVehicleInfo vehicleInfo)
			{
				if (args.EventName == "VehicleRecognized" && vehicleInfo.VehicleClass != null)
				{
					// Class and purpose each carry a trailing space so the brand/model bracket
					// follows them. Both are added only for "VehicleRecognized".
					titleBuilder.Append(vehicleInfo.VehicleClass.Value.ToLocalizedString() + " ");
				}

				if (args.EventName == "VehicleRecognized" && 
					vehicleInfo.VehiclePurpose != null)
				{
					titleBuilder.Append(vehicleInfo.VehiclePurpose.Value.ToLocalizedString() + " ");
				}

				// A return inside the lambda skips only the rest of this detail, and ForEach moves
				// on to the next one. With only a brand set, the bracket reads "[Brand ]".
				if (vehicleInfo.VehicleBrand == null && vehicleInfo.VehicleModel == null) return;

				titleBuilder.Append($"[{vehicleInfo.VehicleBrand?.Value} {vehicleInfo.VehicleModel?.Value}]");
			}
			else if (detail is EListedFaceDetectedInfo listedFaceArgs)
			{
				// A Guid.Empty list id means the detection matched no list, so the NonListed label
				// replaces the list name.
				titleBuilder.Append(listedFaceArgs.ListId == Guid.Empty ?
					StringResources.NonListed :
					listedFaceArgs.DetectedInfo.ListName);

				if (listedFaceArgs.DetectedInfo.Name.IsNullOrEmpty()) return;

				titleBuilder.Append($" [{listedFaceArgs.DetectedInfo.Name}]");
			}
			else if (detail is EListedLPRDetectedInfo listedLprArgs)
			{
				titleBuilder.Append(listedLprArgs.ListId == Guid.Empty ?
					StringResources.NonListed :
					listedLprArgs.DetectedInfo.ListName);

				// The plate bracket follows the list name only when ListedPlateInfo exists and has
				// a non-empty Plate.
				if (listedLprArgs.DetectedInfo.ListedPlateInfo == null ||
					listedLprArgs.DetectedInfo.ListedPlateInfo.Plate.IsNullOrEmpty()) return;

				titleBuilder.Append($" [{listedLprArgs.DetectedInfo.ListedPlateInfo.Plate}]");
			}
		});

		return titleBuilder.ToString();
	}

	public static IEnumerable<String> GetEventToolTipText(this DetectorEventArgs args, ICameraAdapter camera, String detectorDisplayName = "")
	{
		// The timestamp is shown in local time. The milliseconds are spliced into the format
		// string after the culture's long time pattern, padded to three digits, so 7 ms becomes
		// ".007". They are followed by the short date. If the long time pattern ends with an AM/PM
		// designator, the milliseconds come after it.
		var time = args.Timestamp.ToLocalTime();
		var format = Thread.CurrentThread.CurrentCulture.DateTimeFormat;
		var lines = new List<String>
		{
			StringResources.Rules_TimeAndDate + ": " + time.ToString($"{format.LongTimePattern}.{time.Millisecond:000} {format.ShortDatePattern}"),
			StringResources.Rules_Camera + ": " + camera.DisplayIdWithName
		};


		// An explicit display name takes priority. An empty one falls back to the resolver, and if
		// both are empty no detector line is added.
		var detectorName = detectorDisplayName.IsNullOrEmpty() ? args.GetDetectorName(camera) : detectorDisplayName;
		if (!detectorName.IsNullOrEmpty())
		{
			lines.Add($"{StringResources.ParameterView_Detector}: {detectorName}");
		}

		// Each detail adds zero or more lines in Details order. Detail types not matched below add
		// nothing.
		args.Details.ForEach(detail =>
		{
			switch (detail)
			{
				case TrafficAnalyzerInfo:
					// A new resolver is built for each traffic-analyzer detail. The event line is
					// skipped when the resolver gives no display name.
					var detectorEventName = new DetectorEventArgsResolver(camera, args).GetOccasionalEventDisplayName();
					if (detectorEventName.IsNullOrEmpty()) break;
					lines.Add($"{StringResources.ParameterView_DetectorEvent}: {detectorEventName}");
					break;

				case EVehicleInfo vehicleInfo:
					if (vehicleInfo.VehicleClass != null)
					{
						lines.Add($"{StringResources.LPRSearchRuleView_VehicleClass}: {vehicleInfo.VehicleClass.Value.ToLocalizedString()}");
					}
					if (vehicleInfo.VehicleSubclass != null)
					{
						lines.Add($"{StringResources.LPRSearchRuleView_VehicleSubclass}: {vehicleInfo.VehicleSubclass.Value.EnumToLocalizedString()}");
					}
					if (vehicleInfo.VehiclePurpose != null)
					{
						lines.Add($"{StringResources.LPRSearchRuleView_VehiclePurpose}: {vehicleInfo.VehiclePurpose.Value.ToLocalizedString()}");
					}
					if (vehicleInfo.VehicleColor != null)
					{
						lines.Add($"{StringResources.ParameterView_ColorRangeParameter}: {vehicleInfo.VehicleColor.ToLocalizedString()}");
					}
					if (vehicleInfo.VehicleBrand != null)
					{
						lines.Add($"{StringResources.LPRSearchRuleView_VehicleBrand}: {vehicleInfo.VehicleBrand.Value}");
					}
					if (vehicleInfo.VehicleModel != null)
					{
						lines.Add($"{StringResources.LPRSearchRuleView_VehicleModel}: {vehicleInfo.VehicleModel.Value}");
					}
					if (vehicleInfo.VehicleSpeed != null)
					{
						lines.Add($"{StringResources.LPRSearchRuleView_VehicleSpeed}: {vehicleInfo.VehicleSpeed.SpeedToLocalizedString()}");
					}
					if (vehicleInfo.HeadlightsStatus != null)
					{
						lines.Add($"{StringResources.LPRSearchRuleView_VehicleHeadlights}: {vehicleInfo.HeadlightsStatus.Value.ToLocalizedString()}");
					}

					if (vehicleInfo.AxleAmount != null)
					{
						lines.Add($"{StringResources.LPRSearchRuleView_AxleCount}: {vehicleInfo.AxleAmount.Value}");
					}

					if (vehicleInfo.PlateType != null)
					{
						lines.Add($"{StringResources.LPRSearchRuleView_PlateType}: {vehicleInfo.PlateType.Value.ToLocalizedString()}");
					}
					break;

				case EAutoRecognition ar:
					// Plates, countries and states are each joined by comma in hypothesis order.
					// Two hypotheses give "A123BC,A123BO", and the country and state lines list
					// their values in the same positions.
					var plate = ar.Hypotheses.Select(h => h.PlateFull).JoinToString(",");
					if (!plate.IsNullOrEmpty())
					{
						lines.Add($"{StringResources.LPRSearchRuleView_VehiclePlateNumber}: {plate}");
					}

					if (ar.PlateColor != null)
					{
						lines.Add($"{StringResources.ParameterView_PlateColorParameter}: {ar.PlateColor}");
					}

					var country = ar.Hypotheses.Select(h => h.PlateCountry).JoinToString(",");
					if (!country.IsNullOrEmpty())
					{
						lines.Add($"{StringResources.LPRSearchRuleView_VehicleCountry}: {country}");
					}

					var state = ar.Hypotheses.Select(h => h.PlateState).JoinToString(",");
					if (!state.IsNullOrEmpty())
					{
						lines.Add($"{StringResources.LPRSearchRuleView_VehicleState}: {state}");
					}

					if (ar.Direction != null)
					{
						lines.Add($"{StringResources.ParameterView_DirectionParameter}: {ar.Direction.Value.ToLocalizedString()}");
					}
					break;

				case EBarcodeInfo barcodeInfo:
					// Each barcode hypothesis adds two lines, type then text, so three hypotheses
					// give six lines.
					barcodeInfo.Hypotheses.ForEach(h =>
					{
						lines.Add($"{StringResources.ArchiveFragmentsSearch_BarcodeType}: {h.BarcodeType}");
						lines.Add($"{StringResources.ArchiveFragmentsSearch_Barcode}: {h.Text}");
					});
					break;

				case FaceRecognitionResult faceInfo:
					if (faceInfo.Gender != null)
					{
						lines.Add($"{StringResources.ParameterView_GenderParameter}: {faceInfo.Gender.Value.EnumToLocalizedString()}");
					}

					if (faceInfo.Age != null)
					{
						// The age format resource is called with an empty argument and used as the
						// label. An age of 0 is shown as Undefined rather than "0".
						lines.Add($"{StringResources.FaceAdditionalData_AgeFormat("")} {(faceInfo.Age == 0 ? StringResources.Global_Undefined : faceInfo.Age.ToString())}");
					}

					// Liveliness is compared against Unknown rather than null, so only a known
					// state adds a line.
					if (faceInfo.Liveliness != FaceLivelinessType.Unknown)
					{
						lines.Add($"{StringResources.LPRSearchRuleView_FaceLiveliness}: {faceInfo.Liveliness.EnumToLocalizedString()}");
					}

					if (faceInfo.Glasses != null)
					{
						lines.Add($"{StringResources.ParameterView_GlassesParameter}: {faceInfo.Glasses.Value.EnumToLocalizedString()}");
					}
					if (faceInfo.FacialHair != null)
					{
						lines.Add($"{StringResources.ParameterView_FacialHairParameter}: {faceInfo.FacialHair.Value.EnumToLocalizedString()}");
					}
					if (faceInfo.HairColor != null)
					{
						lines.Add($"{StringResources.ParameterView_HairColorParameter}: {faceInfo.HairColor.Value.EnumToLocalizedString()}");
					}
					if (faceInfo.HairType != null)
					{
						lines.Add($"{StringResources.ParameterView_HairTypeParameter}: {faceInfo.HairType.Value.EnumToLocalizedString()}");
					}
					if (faceInfo.Headwear != null)
					{
						lines.Add($"{StringResources.ParameterView_HeadwearParameter}: {faceInfo.Headwear.Value.EnumToLocalizedString()}");
					}
					break;

				case EPARInfo parInfo:
					// These four person-attribute lines are always added when the detail is
					// present, with the clothes joined by ", ".
					lines.Add($"{StringResources.ParameterView_AgeParameter}: {parInfo.Age.EnumToLocalizedString()}");
					lines.Add($"{StringResources.ParameterView_GenderParameter}: {parInfo.Gender.EnumToLocalizedString()}");
					lines.Add($"{StringResources.ParameterView_ClothesParameter}: {String.Join(", ", parInfo.Clothes.Select(c => c.EnumToLocalizedString()))}");
					lines.Add($"{StringResources.ParameterView_OrientationParameter}: {parInfo.Orientation.EnumToLocalizedString()}");
					break;
				
				case QueryDetectedInfo queryInfo:
					if (!queryInfo.QueryText.IsNullOrEmpty())
					{
						// The query id and text share one line, for example "3. red car", and it
						// is added only when the text is non-empty.
						lines.Add($"{StringResources.ParameterView_TextQuery}: {queryInfo.QueryId}. {queryInfo.QueryText}");
					}

					if (queryInfo.Confidence != null)
					{
						lines.Add($"{StringResources.ParameterView_Confidence}: {queryInfo.Confidence.Value}");
					}
					break;

				case ETamperingInfo tamperingInfo:
					// All tampering types go on a single comma-separated line.
					lines.Add($"{StringResources.ParameterView_TamperingType}: {String.Join(", ", tamperingInfo.Types.Select(t => t.EnumToLocalizedString()))}");
					break;

				case IntrusionInfo intrusionInfo:
					// Object type and action lines each appear only when their raw field is
					// non-empty, and each is localized through the detail's own conversion.
					if (!intrusionInfo.ClassType.IsNullOrEmpty())
					{
						lines.Add($"{StringResources.ParameterView_ObjectTypeParameter}: {intrusionInfo.ToLocalizedClassType()}");
					}

					if (!intrusionInfo.Actions.IsNullOrEmpty())
					{
						lines.Add($"{StringResources.ParameterView_ActionParameter}: {intrusionInfo.ToLocalizedAction()}");
					}
					break;
			}
		});

		// The list is fully built before it is returned, so callers enumerate a finished result
		// rather than a deferred query.
		return lines;
	}
}
