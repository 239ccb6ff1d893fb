/*
 * Defines the base for joystick-driven telemetry commands. A caller first asks Match about a
 * joystick state, then calls SetParameters to copy what the command needs from that state, then
 * calls Execute to send it to the telemetry service. The sensitivity variant reads an optional
 * Sensitivity parameter and scales outgoing values by it.
 */
using System.Collections.Specialized;
using System.Globalization;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Contracts.Joystick;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.Joystick
{
    abstract class BaseTelemetryCommand : ITelemetryCommand 
    {
        public abstract bool Match(JoystickState state);

        public abstract void Execute(ITelemetryServiceProxy telemetryService);

        /// <summary>
        /// Empty by default, so a command that needs nothing from the state does not have to
        /// override it.
        /// </summary>
        public virtual void SetParameters(JoystickState state) { }
    }

    abstract class BaseTelemetryCommandWithSensitivity : BaseTelemetryCommand
    {
        protected double Sensitivity = 1;

        protected BaseTelemetryCommandWithSensitivity(NameValueCollection parameters)
        {
            double sensitivity;
            // Parsed with the invariant culture, so "0.5" is read the same on any locale. A
            // missing or unparseable value keeps the default of 1.
            if (double.TryParse(parameters.Get("Sensitivity"), NumberStyles.Float, CultureInfo.InvariantCulture, out sensitivity))
            {
                Sensitivity = sensitivity;
            }
        }

        /// <summary>
        /// Example: Sensitivity 0.5 and a raw value of 0.8 give 0.4, which is then fitted to the
        /// interval -1..1.
        /// </summary>
        protected double AdjustAndNormalizeCommandValue(double commandValue)
        {
            return MathHelper.FitToInterval(commandValue * Sensitivity, -1, 1);
        }
    }
}
