/*
 * Base for rule property views that edit a single value of type T. It pairs a caption label with
 * an error icon that is visible whenever IsThisValid is false.
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	public abstract class ValuePropertyView<T> : BaseRulePropertyView
	{
		protected readonly Label Label = new Label();
		protected readonly UniversalWidget ValidationIcon = createValidationIcon();
		protected T ValueField;

		public T Value
		{
			get => ValueField;
			set
			{
				// Assigning an equal value does nothing; any other value refreshes the controls
				// and then the validation icon.
				if(!Equals(ValueField, value))
				{
					ValueField = value;
					RefillControls();
					UpdateValidationState();
				}
			}
		}
		/// <summary>
		/// If ValueField differs from the passed value once the assignment has run, the caller's
		/// variable receives ValueField.
		/// </summary>
		public void SetValue(ref T value)
		{
			Value = value;
			if (!Equals(ValueField, value)) value = ValueField;
		}

		public string Caption
		{
			get => Label.Text;
			set => Label.Text = value;
		}

		private static UniversalWidget createValidationIcon()
		{
			var icon = new UniversalWidget
			{
				BackgroundImage = new Images.WidgetResourceImage("Rules.Error")
			};
			icon.FixedSize = icon.BackgroundImage.MinSize;
			return icon;
		}

		/// <summary>
		/// The icon is updated before the base validation update runs.
		/// </summary>
		protected override void UpdateValidationState()
		{
			ValidationIcon.IsVisible = !IsThisValid;
			base.UpdateValidationState();
		}

		protected void Property_ValueChanged(object sender, global::System.EventArgs e)
		{
			RefillData();
			UpdateValidationState();
		}
	}
}
