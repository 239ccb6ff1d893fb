/*
 * Builds hour, minute and second picker parts in the order the current culture's long time pattern
 * lists them, all sharing the picker's ValueContainer, so editing any part changes one DateTime.
 * Parts are created only on the first skin application; later calls just forward to the base. The
 * width properties are read at that moment, so they must be set before the skin is first applied.
 */
using System;
using System.Globalization;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Picker
{
    public class TimePicker : AbstractPicker<DateTime>, ITimePicker
	{
		#region Fields

		private int _hourWidth;
		private int _minuteWidth;
		private int _secondWidth;
		/// <summary>
		/// Set before the parts are built, so later skin applications do not add a second set.
		/// </summary>
		private bool _partsAdded;

		#endregion

		#region Cstr

		public TimePicker(DateTime initialValue, string skinId, IGraphicControlRenderer controlRenderer, IGraphicControlsFactory controlsFactory)
			: base(initialValue, skinId, controlRenderer, controlsFactory)
		{
		}

		#endregion Cstr

		#region Properties

		public int HourWidth
		{
			get { return _hourWidth; }
			set { _hourWidth = value; }
		}

		public int MinuteWidth
		{
			get { return _minuteWidth; }
			set { _minuteWidth = value; }
		}

		public int SecondWidth
		{
			get { return _secondWidth; }
			set { _secondWidth = value; }
		}

		#endregion Properties

		#region Events handlers

		protected override void OnSkinApplied()
		{
			if (_partsAdded)
			{
				base.OnSkinApplied();
				return;
			}

			_partsAdded = true;

			// The culture is read once; later culture changes do not rebuild or reorder the parts.
			var formattingList = DateTimeFormatParser.Parse(CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);

			foreach (var formattingValue in formattingList)
			{
				switch (formattingValue.Key)
				{
					// Both hour forms produce the same hour part.
					case DateTimeFormatEntity.HourOneOrTwoDigits:
					case DateTimeFormatEntity.HourTwoDigits:
                        var hourPart = ControlsFactory.CreateHourPickerPart(ValueContainer, string.Empty);
                        // Each part is put on the picker's own layer.
                        hourPart.Layer = Layer;
						AddPickerPart(hourPart, HourWidth);
						break;
					case DateTimeFormatEntity.MinuteOneOrTwoDigits:
						var minutePart = ControlsFactory.CreateMinutePickerPart(ValueContainer, string.Empty);
                        minutePart.Layer = Layer;
						AddPickerPart(minutePart, MinuteWidth);
						break;
					case DateTimeFormatEntity.SecondOneOrTwoDigits:
						var secondsPart = ControlsFactory.CreateSecondPickerPart(ValueContainer, string.Empty);
                        secondsPart.Layer = Layer;
						AddPickerPart(secondsPart, SecondWidth);
						break;
					// Any other pattern entry adds no part and is passed to Guard.LogAndFail.
					default:
						Guard.LogAndFail("[TimePicker] : Unsupported formatting value {0}", formattingValue.Key);
						break;
				}
			}

			base.OnSkinApplied();
		}

		#endregion Events handlers
	}
}
