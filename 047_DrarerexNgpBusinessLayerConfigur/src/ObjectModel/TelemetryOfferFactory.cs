/*
 * Fills a TelemetryControl offer from a telemetry unit's settings. FillTelemetryControlOffer walks
 * the unit's property values and matches each name against a fixed set of keys. Capability flags
 * are OR-ed as bits into the move, zoom, focus and iris flag fields, and three boolean
 * capabilities become true for a positive value. Speeds, steps, direct position ranges and the
 * preset count are copied as ints. Properties with unmatched names are skipped, and
 * discreteOverContinuous is copied from the unit itself after the loop.
 */
using Offers;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;

using garvito.ngp.Common.Logging;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    internal static class TelemetryOfferFactory
    {
        #region Constants
        /// <summary>
        /// Keys are compared through UnitProperty.IsEqualsName rather than ==, so matching follows
        /// that method's rule and not exact string equality.
        /// </summary>
        private const string SUPPORTS_CONTINUOUS_MOVE = "supportsContinuousMove";
        private const string SUPPORTS_DISCRETE_MOVE = "supportsDiscreteMove";
        private const string SUPPORTS_DIRECT_MOVE = "supportsDirectMove";
        private const string SUPPORTS_CONTINUOUS_ZOOM = "supportsContinuousZoom";
        private const string SUPPORTS_DISCRETE_ZOOM = "supportsDiscreteZoom";
        private const string SUPPORTS_DIRECT_ZOOM = "supportsDirectZoom";
        private const string SUPPORTS_CONTINUOUS_FOCUS = "supportsContinuousFocus";
        private const string SUPPORTS_DISCRETE_FOCUS = "supportsDiscreteFocus";
        private const string SUPPORTS_DIRECT_FOCUS = "supportsDirectFocus";
        private const string SUPPORTS_AUTO_FOCUS = "supportsOnepushAutoFocus";
        private const string SUPPORTS_CONTINUOUS_IRIS = "supportsContinuousIris";
        private const string SUPPORTS_DISCRETE_IRIS = "supportsDiscreteIris";
        private const string SUPPORTS_DIRECT_IRIS = "supportsDirectIris";
        private const string SUPPORTS_AUTO_IRIS = "supportsOnepushAutoIris";
        private const string SUPPORTS_PRESET_TOUR = "supportsPresetTour";
        private const string PAN_SPEED = "panSpeed";
        private const string TILT_SPEED = "tiltSpeed";
        private const string PAN_STEP = "panStep";
        private const string TILT_STEP = "tiltStep";
        private const string DIRECT_PAN_MIN_POSITION = "directPanMinPosition";
        private const string DIRECT_PAN_MAX_POSITION = "directPanMaxPosition";
        private const string DIRECT_TILT_MIN_POSITION = "directTiltMinPosition";
        private const string DIRECT_TILT_MAX_POSITION = "directTiltMaxPosition";
        private const string ZOOM_SPEED = "zoomSpeed";
        private const string DIRECT_ZOOM_MIN_POSITION = "directZoomMinPosition";
        private const string DIRECT_ZOOM_MAX_POSITION = "directZoomMaxPosition";
        private const string ZOOM_STEP = "zoomStep";
        private const string FOCUS_SPEED = "focusSpeed";
        private const string DIRECT_FOCUS_MIN_POSITION = "directFocusMinPosition";
        private const string DIRECT_FOCUS_MAX_POSITION = "directFocusMaxPosition";
        private const string FOCUS_STEP = "focusStep";
        private const string IRIS_SPEED = "irisSpeed";
        private const string DIRECT_IRIS_MIN_POSITION = "directIrisMinPosition";
        private const string DIRECT_IRIS_MAX_POSITION = "directIrisMaxPosition";
        private const string IRIS_STEP = "irisStep";
        private const string SUPPORTS_AREA_ZOOM = "supportsAreaZoom";
        private const string SUPPORTS_POINT_MOVE = "supportsPointMove";
        private const string PRESET_COUNT = "presetCount";
        #endregion

        /// <summary>
        /// Offer fields with no matching property keep the values they had on entry. Flag fields
        /// are only OR-ed, never cleared, so a bit already set in the passed offer stays set even
        /// when the property value is 0.
        /// </summary>
        public static void FillTelemetryControlOffer(TelemetryControl telemetryOffer, TelemetryUnit telemetryUnit)
        {
            var settings = new Settings(telemetryUnit);
            // Each entry pairs a property descriptor (Key, whose Name is matched) with its value
            // holder (Value, whose Value is unboxed as int).
            var properties = settings.PropertiesValue;

            // The whole loop sits in one try. An InvalidCastException from any (int) unboxing,
            // such as a value that is not a boxed int, logs an error and ends the loop. Properties
            // applied before the failure stay in the offer, and the remaining ones are never
            // applied.
            try
            {
                // Iteration follows the order of PropertiesValue. Each key sets its own field, so
                // order only decides which properties are reached before a cast error stops the
                // loop.
                foreach (var property in properties)
                {
                    // The first matching branch wins. Flag bits are shared by move, zoom, focus
                    // and iris: 1 continuous, 2 discrete, 4 direct, and 8 one-push auto for focus
                    // and iris only. For example, positive continuous and direct zoom values give
                    // supportsZoomFlags 1 | 4 = 5. supportsPresetTour, supportsAreaZoom and
                    // supportsPointMove become true for any value above 0. Every other matched key
                    // is copied as an int, with presetCount going into maximumPresetCount.
                    if (UnitProperty.IsEqualsName(property.Key.Name, SUPPORTS_CONTINUOUS_MOVE))
                        setFlag(1, property.Value, ref telemetryOffer.supportsMoveFlags);
                    else if (UnitProperty.IsEqualsName(property.Key.Name, SUPPORTS_DISCRETE_MOVE))
                        setFlag(2, property.Value, ref telemetryOffer.supportsMoveFlags);
                    else if (UnitProperty.IsEqualsName(property.Key.Name, SUPPORTS_DIRECT_MOVE))
                        setFlag(4, property.Value, ref telemetryOffer.supportsMoveFlags);
                    else if (UnitProperty.IsEqualsName(property.Key.Name, SUPPORTS_CONTINUOUS_ZOOM))
                        setFlag(1, property.Value, ref telemetryOffer.supportsZoomFlags);
                    else if (UnitProperty.IsEqualsName(property.Key.Name, SUPPORTS_DISCRETE_ZOOM))
                        setFlag(2, property.Value, ref telemetryOffer.supportsZoomFlags);
                    else if (UnitProperty.IsEqualsName(property.Key.Name, SUPPORTS_DIRECT_ZOOM))
                        setFlag(4, property.Value, ref telemetryOffer.supportsZoomFlags);
                    else if (UnitProperty.IsEqualsName(property.Key.Name, SUPPORTS_CONTINUOUS_FOCUS))
                        setFlag(1, property.Value, ref telemetryOffer.supportsFocusFlags);
                    else if (UnitProperty.IsEqualsName(property.Key.Name, SUPPORTS_DISCRETE_FOCUS))
                        setFlag(2, property.Value, ref telemetryOffer.supportsFocusFlags);
                    else if (UnitProperty.IsEqualsName(property.Key.Name, SUPPORTS_DIRECT_FOCUS))
                        setFlag(4, property.Value, ref telemetryOffer.supportsFocusFlags);
                    else if (UnitProperty.IsEqualsName(property.Key.Name, SUPPORTS_AUTO_FOCUS))
                        setFlag(8, property.Value, ref telemetryOffer.supportsFocusFlags);
                    else if (UnitProperty.IsEqualsName(property.Key.Name, SUPPORTS_CONTINUOUS_IRIS))
                        setFlag(1, property.Value, ref telemetryOffer.supportsIrisFlags);
                    else if (UnitProperty.IsEqualsName(property.Key.Name, SUPPORTS_DISCRETE_IRIS))
                        setFlag(2, property.Value, ref telemetryOffer.supportsIrisFlags);
                    else if (UnitProperty.IsEqualsName(property.Key.Name, SUPPORTS_DIRECT_IRIS))
                        setFlag(4, property.Value, ref telemetryOffer.supportsIrisFlags);
                    else if (UnitProperty.IsEqualsName(property.Key.Name, SUPPORTS_AUTO_IRIS))
                        setFlag(8, property.Value, ref telemetryOffer.supportsIrisFlags);
                    else if (UnitProperty.IsEqualsName(property.Key.Name, SUPPORTS_PRESET_TOUR))
                        telemetryOffer.supportsPresetTour = (int)property.Value.Value > 0;
                    else if (UnitProperty.IsEqualsName(property.Key.Name, PAN_SPEED))
                        telemetryOffer.panSpeed = (int)property.Value.Value;
                    else if (UnitProperty.IsEqualsName(property.Key.Name, TILT_SPEED))
                        telemetryOffer.tiltSpeed = (int)property.Value.Value;
                    else if (UnitProperty.IsEqualsName(property.Key.Name, PAN_STEP))
                        telemetryOffer.panStep = (int)property.Value.Value;
                    else if (UnitProperty.IsEqualsName(property.Key.Name, TILT_STEP))
                        telemetryOffer.tiltStep = (int)property.Value.Value;
                    else if (UnitProperty.IsEqualsName(property.Key.Name, DIRECT_PAN_MIN_POSITION))
                        telemetryOffer.directPanMinPosition = (int)property.Value.Value;
                    else if (UnitProperty.IsEqualsName(property.Key.Name, DIRECT_PAN_MAX_POSITION))
                        telemetryOffer.directPanMaxPosition = (int)property.Value.Value;
                    else if (UnitProperty.IsEqualsName(property.Key.Name, DIRECT_TILT_MIN_POSITION))
                        telemetryOffer.directTiltMinPosition = (int)property.Value.Value;
                    else if (UnitProperty.IsEqualsName(property.Key.Name, DIRECT_TILT_MAX_POSITION))
                        telemetryOffer.directTiltMaxPosition = (int)property.Value.Value;
                    else if (UnitProperty.IsEqualsName(property.Key.Name, ZOOM_SPEED))
                        telemetryOffer.zoomSpeed = (int)property.Value.Value;
                    else if (UnitProperty.IsEqualsName(property.Key.Name, DIRECT_ZOOM_MIN_POSITION))
                        telemetryOffer.directZoomMinPosition = (int)property.Value.Value;
                    else if (UnitProperty.IsEqualsName(property.Key.Name, DIRECT_ZOOM_MAX_POSITION))
                        telemetryOffer.directZoomMaxPosition = (int)property.Value.Value;
                    else if (UnitProperty.IsEqualsName(property.Key.Name, ZOOM_STEP))
                        telemetryOffer.zoomStep = (int)property.Value.Value;
                    else if (UnitProperty.IsEqualsName(property.Key.Name, FOCUS_SPEED))
                        telemetryOffer.focusSpeed = (int)property.Value.Value;
                    else if (UnitProperty.IsEqualsName(property.Key.Name, DIRECT_FOCUS_MIN_POSITION))
                        telemetryOffer.directFocusMinPosition = (int)property.Value.Value;
                    else if (UnitProperty.IsEqualsName(property.Key.Name, DIRECT_FOCUS_MAX_POSITION))
                        telemetryOffer.directFocusMaxPosition = (int)property.Value.Value;
                    else if (UnitProperty.IsEqualsName(property.Key.Name, FOCUS_STEP))
                        telemetryOffer.focusStep = (int)property.Value.Value;
                    else if (UnitProperty.IsEqualsName(property.Key.Name, IRIS_SPEED))
                        telemetryOffer.irisSpeed = (int)property.Value.Value;
                    else if (UnitProperty.IsEqualsName(property.Key.Name, DIRECT_IRIS_MIN_POSITION))
                        telemetryOffer.directIrisMinPosition = (int)property.Value.Value;
                    else if (UnitProperty.IsEqualsName(property.Key.Name, DIRECT_IRIS_MAX_POSITION))
                        telemetryOffer.directIrisMaxPosition = (int)property.Value.Value;
                    else if (UnitProperty.IsEqualsName(property.Key.Name, IRIS_STEP))
                        telemetryOffer.irisStep = (int)property.Value.Value;
                    else if (UnitProperty.IsEqualsName(property.Key.Name, PRESET_COUNT))
                        telemetryOffer.maximumPresetCount = (int)property.Value.Value;
                    else if (UnitProperty.IsEqualsName(property.Key.Name, SUPPORTS_AREA_ZOOM))
                        telemetryOffer.supportsAreaZoom = (int)property.Value.Value > 0;
                    else if (UnitProperty.IsEqualsName(property.Key.Name, SUPPORTS_POINT_MOVE))
                        telemetryOffer.supportsPointMove = (int)property.Value.Value > 0;
                }
            }
            catch (System.InvalidCastException e)
            {
                // Only InvalidCastException is caught here; any other exception from the loop
                // reaches the caller, and the line below is then skipped.
                Log.Error(e, "Error while parsing telemetry unit property");
            }

            // Also runs after a caught cast error, so this field is set from the unit even when
            // the property loop stopped early.
            telemetryOffer.discreteOverContinuous = telemetryUnit.DiscreteOverContinous;

        }

        /// <summary>
        /// Sets the mask bit in result when the value is positive and leaves result unchanged
        /// otherwise, so zero or a negative value never clears a bit. For example, result 1 with
        /// mask 4 and value 1 becomes 5. A non-int value throws InvalidCastException, which reaches
        /// the caller's catch.
        /// </summary>
        private static void setFlag(int mask, ISettingsPropertyValue value, ref int result)
        {
            if ((int)value.Value > 0)
                result |= mask;
        }
    }
}
