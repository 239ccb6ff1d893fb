using System.Drawing;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace DRAREREX.Framework.Utility.CustomUIA
{
    /// <summary>
    /// A UIA fragment of the custom controls: it knows its bounds on screen, its parent fragment
    /// and the WinForms control that hosts the tree.
    /// </summary>
    public interface IFragmentProvider : IRawElementProviderFragment, ISimpleProvider
    {
        Rectangle BoundAbs { get; }

        IFragmentProvider Parent { get; }

        Control RootWinFormControl { get; }

        string ProviderType { get; }
    }

    /// <summary>
    /// The root fragment of a custom control tree.
    /// </summary>
    public interface IFragmentRootProvider : IFragmentProvider, IRawElementProviderFragmentRoot
    {
    }
}
