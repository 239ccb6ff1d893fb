/*
 * Shows a macro icon above a control panel that runs the macro through either a checkbox or a Run
 * button. Setup chooses which of the two is visible, whether the panel shows at all, and the
 * checkbox state. Both controls feed onRunMacro, which raises RunMacro with the original sender
 * and arguments. The checkbox update in Setup and the event forwarding share one guard, so a
 * programmatic IsChecked change and a user click pass through the same Exec.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
namespace DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets
{
	internal class MacroWidget : ContainerWidget
	{
		private const int PADDING = 1;
		private bool _showButtons;
		private bool _continuous;
		private bool _macroEnabled;
		/// <summary>
		/// Lets the first Setup call apply even when every argument equals the false defaults. For
		/// example, a new widget given Setup(false, false, false) would otherwise skip the whole
		/// block and keep its visibility as constructed.
		/// </summary>
		private bool _isSetUp;
		private readonly ContainerWidget _controls;
		private readonly CheckBox _box;
		private readonly DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button _button;
		private NoRecursionGuard _guard;
		public event global::System.EventHandler RunMacro;
		public MacroWidget()
		{
			DRAREREX.Framework.UI.GraphicControls.UniversalControls.ContainerWidget containerWidget = new DRAREREX.Framework.UI.GraphicControls.UniversalControls.ContainerWidget();
			containerWidget.AutoSize = true;
			containerWidget.BackgroundImage = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Dialog.CreateBackgroundImage();
			_controls = containerWidget;
			AutoSize = true;
			DRAREREX.Framework.UI.GraphicControls.UniversalControls.ImageWidget iconImage = new DRAREREX.Framework.UI.GraphicControls.UniversalControls.ImageWidget("Map.Entities.Macro.Icon", true);
			CheckBox checkBox = new CheckBox("Button.CheckBox", (FontParams)null, false);
			checkBox.AutoSize = true;
			// The checkbox and the button share position (1, 1). Once Setup has run, exactly one
			// of them is visible, so they do not overlap on screen.
			checkBox.Location = new Point(1, 1);
			_box = checkBox;
			_box.Text = StringResources.Rules_RelayOn;
			_box.CheckedChanged += onRunMacro;
			DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button button = new DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button("Button.Color.blueBTN", false, false, false, true);
			button.AutoSize = true;
			button.Location = new Point(1, 1);
			_button = button;
			_button.Text = StringResources.Global_Run;
			_button.Click += onRunMacro;
			_controls.Controls.Add(_box);
			_controls.Controls.Add(_button);
			_controls.Padding = new global::System.Windows.Forms.Padding(1);
			TableLayout layout = new TableLayout();
			layout.Add(iconImage, 0, 0, (Alignment)null);
			layout.Add(_controls, 0, 1, (Alignment)null);
			Layout = layout;
		}

		public void Setup(bool showButtons, bool continuous, bool macroEnabled)
		{
			// Skips the update when nothing changed, so repeated calls with the same values do not
			// re-set IsChecked or visibility.
			if (!_isSetUp || showButtons != _showButtons || continuous != _continuous || macroEnabled != _macroEnabled)
			{
				_isSetUp = true;
				_showButtons = showButtons;
				_continuous = continuous;
				_macroEnabled = macroEnabled;
				_guard.Exec(delegate
				{
					_box.IsChecked = _macroEnabled;
				});
				// Continuous mode shows the checkbox and otherwise the Run button, while
				// showButtons hides or shows the whole panel.
				_box.IsVisible = _continuous;
				_button.IsVisible = !_continuous;
				_controls.IsVisible = _showButtons;
			}
		}

		private void onRunMacro(object o, global::System.EventArgs e)
		{
			_guard.Exec(delegate
			{
				this.RunMacro?.Invoke(o, e);
			});
		}
	}
}
