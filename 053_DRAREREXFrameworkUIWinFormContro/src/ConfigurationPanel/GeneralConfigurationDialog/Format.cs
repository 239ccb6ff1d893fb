/*
 * Wraps export-setting enum values in small display objects. FrameFrequency pairs an
 * EFrameFrequency with a label, and ExportFormat pairs an EOutputFormat with a short upper-case
 * label. Instances come only from each static Create, which returns null for any enum value it
 * does not list. Equality compares only the wrapped enum value. ToString returns the label, so a
 * control that shows items through ToString displays the label.
 */
#region Using Directives
using DRAREREX.Framework.UI.LocalizableResources;
using garvito.ngp.BusinessLayer.ExportSettings;

#endregion //Using Directives

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    public class FrameFrequency
    {

        /// <summary>
        /// Private so every instance goes through Create, which keeps Text tied to the enum value.
        /// </summary>
        private FrameFrequency(EFrameFrequency format, string text)
        {
            Frequency = format;
            Text = text;
        }

        /// <summary>
        /// Original takes its label from localized resources, while the fractions use fixed
        /// strings, e.g. Half gives Text "1/2". Any other value returns null, so callers must check
        /// for null.
        /// </summary>
        public static FrameFrequency Create(EFrameFrequency frequency)
        {
            switch (frequency)
            {
                case EFrameFrequency.Original:
                    return new FrameFrequency(frequency, StringResources.ExportSettingsEditor_FrameRate_Original);
                case EFrameFrequency.Half:
                    return new FrameFrequency(frequency, "1/2");
                case EFrameFrequency.Fourth:
                    return new FrameFrequency(frequency, "1/4");
                case EFrameFrequency.Eighth:
                    return new FrameFrequency(frequency, "1/8");
                default:
                    return null;
            }
        }

        public EFrameFrequency Frequency { get; private set; }

        public string Text { get; private set; }

        /// <summary>
        /// Casting to object compares references and avoids calling this operator again. Two nulls
        /// are equal, and null against an instance is unequal.
        /// </summary>
        public static bool operator ==(FrameFrequency eFormat1, FrameFrequency eFormat2)
        {
            if ((object)eFormat1 == null)
            {
                return (object)eFormat2 == null;
            }
            return eFormat1.Equals(eFormat2);
        }

        /// <summary>
        /// Mirrors the == rule: null against null gives false, and null against an instance gives
        /// true.
        /// </summary>
        public static bool operator !=(FrameFrequency eFormat1, FrameFrequency eFormat2)
        {
            if ((object)eFormat1 == null)
            {
                return (object)eFormat2 != null;
            }
            return !eFormat1.Equals(eFormat2);
        }

        /// <summary>
        /// Null or a different type is never equal; otherwise the check goes to the typed Equals
        /// overload.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((obj == null) || !(obj is FrameFrequency))
            {
                return false;
            }

            return Equals((FrameFrequency)obj);
        }

        public bool Equals(FrameFrequency otherformat)
        {
            // Only Frequency is compared, so two separately created instances for the same value
            // are equal.
            return (object)otherformat != null && otherformat.Frequency == Frequency;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return Text;
        }
    }

    public class ExportFormat
    {

        private ExportFormat(EOutputFormat format, string text)
        {
            Format = format;
            Text = text;
        }

        /// <summary>
        /// Maps each listed format to a fixed label, e.g. JPEG gives "JPG" and BA gives "EXE". Any
        /// other value returns null.
        /// </summary>
        public static ExportFormat Create(EOutputFormat format)
        {
            switch (format)
            {
                case EOutputFormat.AVI:
                    return new ExportFormat(format, "AVI");
                case EOutputFormat.BA:
                    return new ExportFormat(format, "EXE");
                case EOutputFormat.JPEG:
                    return new ExportFormat(format, "JPG");
                case EOutputFormat.MKV:
                    return new ExportFormat(format, "MKV");
                case EOutputFormat.MP4:
                    return new ExportFormat(format, "MP4");
                case EOutputFormat.PDF:
                    return new ExportFormat(format, "PDF");
                default:
                    return null;
            }
        }

        public EOutputFormat Format { get; private set; }

        public string Text { get; private set; }

        /// <summary>
        /// Same null handling as FrameFrequency: the object casts avoid recursion, and two nulls
        /// are equal.
        /// </summary>
        public static bool operator ==(ExportFormat eFormat1, ExportFormat eFormat2)
        {
            if ((object)eFormat1 == null)
            {
                return (object)eFormat2 == null;
            }
            return eFormat1.Equals(eFormat2);
        }

        public static bool operator !=(ExportFormat eFormat1, ExportFormat eFormat2)
        {
            if ((object)eFormat1 == null)
            {
                return (object)eFormat2 != null;
            }
            return !eFormat1.Equals(eFormat2);
        }

        public override bool Equals(object obj)
        {
            if ((obj == null) || !(obj is ExportFormat))
            {
                return false;
            }

            return Equals((ExportFormat)obj);
        }

        public bool Equals(ExportFormat otherformat)
        {
            // Only Format is compared, so instances made by separate Create calls for one value
            // are equal.
            return (object)otherformat != null && otherformat.Format == Format;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
