/*
 * Keeps an archive size in bytes but shows and takes it in the property grid as a gigabyte string
 * with two decimals. Whether it can be edited, and what it shows, depends on a sibling descriptor
 * whose value is the archive file type, read through FileType. SetValue parses the text, rounds
 * it, converts it to bytes and clamps it into 0..maxSize. Size changes only in the constructor and
 * in SetValue.
 */
using System;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
	public class ArchiveSizePropertyDescriptor : ValuePropertyDescriptor
	{
		private const int NUMBER_OF_DIGITS_FOR_ARCHIVE_SIZE = 2;
		private readonly ValuePropertyDescriptor _archiveFileTypeProperty;
		private readonly long _maxSize;

		public ArchiveSizePropertyDescriptor(string name, long defaultSize, long maxSize, Attribute[] attributes, ValuePropertyDescriptor archiveFileTypeProperty) : base(name, defaultSize, attributes)
		{
			_archiveFileTypeProperty = Guard.ArgumentNotNull(archiveFileTypeProperty, "archiveFileTypeProperty");
			// The default must already lie in 0..maxSize, because the constructor stores it
			// without clamping.
			Guard.ArgumentInRangeInclusive(defaultSize, "defaultSize", 0L, maxSize);
			_maxSize = maxSize;
			Size = defaultSize;
			DontFormatAchive = false;
		}   

		public ArchiveFileType? FileType
		{
			get
			{
				object value = _archiveFileTypeProperty.GetValue(null);
				if (!(value is ArchiveFileType))
				{
					return null;
				}
				return (ArchiveFileType)value;
			}
		}

		public override object GetValue(object component)
		{
			// A read-only field shows an empty string unless DontFormatAchive is set; otherwise it
			// shows Size converted to gigabytes with two digits.
			return IsReadOnly && !DontFormatAchive ? string.Empty : UnitsConverter.FormatNumberWithPrecision(UnitsConverter.ConvertBytesToGigabytes((ulong)Size), NUMBER_OF_DIGITS_FOR_ARCHIVE_SIZE);
		}

		public override void SetValue(object component, object value)
		{
			long arhiveSize;

			try
			{
				// Parsing uses the current culture, so the decimal separator follows the user's
				// locale.
				var gb = Double.Parse(value.ToString());
				// Rounds to two decimals before converting, so 1.125 becomes 1.13.
				gb = Math.Round(gb, 2, MidpointRounding.AwayFromZero);

				arhiveSize = (long)UnitsConverter.ConvertGigabytesToBytes(gb);
			}
			catch (Exception exception)
			{
				Logging.Log.Warn(exception, "[ArchiveSizePropertyDescriptor]: Error occurred while parsing archive size value. Old value will be used.");
				return;
			}

			// Values above maxSize or below zero are clamped, not rejected.
			Size = MathHelper.FitToInterval(arhiveSize, 0L, _maxSize);
		}

		public override Type PropertyType
		{
			get { return typeof (String); }
		}

		public override bool IsReadOnly
		{
			get
			{
				// Only the File type is editable, and DontFormatAchive forces read-only even then.
				return FileType.Value != ArchiveFileType.File || DontFormatAchive;
			}
		}

		public long Size { get; private set; }

		public bool DontFormatAchive { get; set; }
	}
}
