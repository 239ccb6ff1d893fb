using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.Framework.Joystick.Driver
{
    /// <summary>
    /// Capabilities of one joystick as its driver reports them: the names of its axes, in the
    /// order their indexes follow, its button count and its product name.
    /// </summary>
    internal class JoyCaps : IJoyCaps
    {
        public JoyCaps(string[] axes, int numButtons, string productName)
        {
            Axes = axes;
            NumButtons = numButtons;
            ProductName = productName;
        }

        public string[] Axes { get; }

        public string ProductName { get; }

        public int NumButtons { get; }

        public int NumAxes => Axes.Length;
    }
}
