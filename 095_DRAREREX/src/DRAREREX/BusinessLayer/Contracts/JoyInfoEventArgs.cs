/*
 * Event data carrying a joystick's name, continuous and discrete axis values keyed by axis index,
 * and the indices of the pressed buttons.
 */
namespace DRAREREX.BusinessLayer.Contracts
{
    using System.Collections.Generic;
    using System.Linq;

	public class JoyInfoEventArgs
		:System.EventArgs
	{
        public string Name { get; private set; }

        public Dictionary<int, float> ContinuousAxes { get; private set; }

        public Dictionary<int, float> DiscreteAxes { get; private set; }

        public IList<int> PressedButtons { get; private set; }

        /// <summary>
        /// The given collections are stored as passed, not copied, so later changes by the caller
        /// show through.
        /// </summary>
        public JoyInfoEventArgs(string name, Dictionary<int, float> continuousAxes, Dictionary<int, float> discreteAxes,  IList<int> buttons)
		{
            Name = name;
            ContinuousAxes = continuousAxes;
            DiscreteAxes = discreteAxes;
            PressedButtons = buttons;
        }

        // For compatibility reason
        public JoyInfoEventArgs(string name, Dictionary<int, float> axes, List<int> buttons)
            : this(name, axes, new Dictionary<int, float>(), buttons)
        {
        }


        /// <summary>
        /// For example, continuous axis 1 at value 1, discrete axis 2 at value -1 and pressed
        /// button 3 give "axes: cA1=1, dA2=-1 buttons: B3"; any null collection makes this throw.
        /// </summary>
        public override string ToString()
        {
            return $"axes: {string.Join(", ", ContinuousAxes.Select(a => $"cA{a.Key}={a.Value}").Concat(DiscreteAxes.Select(a => $"dA{a.Key}={a.Value}")))} buttons: {string.Join(", ", PressedButtons.Select(b => $"B{b}"))}";
        }
    }
}
