using System;
using System.Windows.Forms;

using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;



namespace DRAREREX.Framework.UI.WinFormControls.Pickers.DropDownButtonAppearance
{
	using Button = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button;
	/// <summary>
	/// Provides a drop down button for use with a picker control.
	/// </summary>
	public class DropDownButtonDisplayAdapter : PickerDisplayAdapterBase
	{
		private readonly Button _dropDownButton;
		private readonly Control _displayControl;


		/// <summary>
		/// Initializes a new instance of the <see cref="DropDownButtonDisplayAdapter"/> class.
		/// </summary>
		public DropDownButtonDisplayAdapter()
		{
			_dropDownButton = new Button("Rules.Empty2", false, false, false, true);
			_dropDownButton.SetIcon("Rules.AddItemMidi", Alignment.CENTER);

			_displayControl = new WidgetHolder(_dropDownButton, null);
			// The handler is on the holder, so the picker's height follows the button whenever the
			// holder is resized.
			_displayControl.SizeChanged += dropDownButton_SizeChanged;
			_dropDownButton.MouseDown += dropDownButton_MouseDown;
		}


		/// <summary>
		/// Returns preferable height for current display adapter.
		/// </summary>
		public override int PreferredHeight
		{
			get { return _dropDownButton.Height; }
		}

		/// <summary>
		/// Gets the <see cref="Control"/> for this <see cref="IPickerDisplayAdapter"/>.
		/// </summary>
		public override Control DisplayControl
		{
			get { return _displayControl; }
		}


		/// <summary>
		/// Changes appearance of display adapter for closed dropdown state.
		/// </summary>
		public override void AdjustForCloseDropDown()
		{
			_dropDownButton.IsChecked = false;
		}


		private void dropDownButton_SizeChanged(object sender, EventArgs e)
		{
			// There is no picker to resize until the adapter is attached to one.
			if (PickerControl != null)
				PickerControl.Height = PreferredHeight;
		}

		private void dropDownButton_MouseDown(object sender, MouseEventArgs e)
		{
			// A press while the button is checked does nothing, so the drop-down opens once until
			// AdjustForCloseDropDown clears the check.
			if (_dropDownButton.IsChecked)
				return;

			// The check is set before OnDropDown is queued, so a second press arriving before it
			// runs is ignored.
			_dropDownButton.IsChecked = true;
			CallHelper.AsyncInvoke(OnDropDown);
		}
	}
}
