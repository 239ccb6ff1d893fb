/*
 * Holds one recognized-plate row: its identifiers, the plate text, validity, time, detector,
 * camera and speed. Each picture is kept in several forms: raw bytes, Image, base64 text and a
 * file path. Date converts its input from UTC to local time. ColorText and CategoryText never
 * return null.
 */
using System;

using System.Drawing;
using DRAREREX.Localization;

namespace DRAREREX.Intellect.Auto.Models
{
    public class RecognizedGrid
    {
        DateTime _localDateTime;

        public long LineNumber { get; set; }
        
        public Guid Id { get; set; }
        public Guid? FrameSecondaryId { get; set; }
        public Guid NumberId { get; set; }
        
        public String Number { get; set; }

        public Int32 Validity { get; set; }

        /// <summary>
        /// The setter treats its input as UTC, with an Unspecified Kind also read as UTC, and
        /// stores local time. Assigning the getter's result back therefore shifts the value again.
        /// ConvertTimeFromUtc throws ArgumentException for a value whose Kind is Local.
        /// </summary>
        public DateTime Date
        {
            get { return _localDateTime; }
            set { _localDateTime = TimeZoneInfo.ConvertTimeFromUtc(value, TimeZoneInfo.Local); }
        }

        public String DetectorName { get; set; }
        public Guid DetectorId { get; set; }
        public Guid FrameId { get; set; }
        public int CameraId { get; set; }
        public Boolean? ControlSumm { get; set; }
        public Int32? Speed { get; set; }

        public Byte[] PhotoNumberByte { get; set; }
        public Byte[] PhotoFrameByte { get; set; }
        public Byte[] PhotoByteFrameSecondary { get; set; }

        public Image PhotoNumberImage { get; set; }
        public Image PhotoImageFrameSecondary { get; set; }
        public Image PhotoImageFrame { get; set; }
        public String PhotoBase64 { get; set; }
        public String PhotoBase64FrameSecondary { get; set; }
        public String PhotoNumberPath { get; set; }
        public String PhotoFramePath { get; set; }
        public String PhotoPathFrameSecondary { get; set; }
        public VehicleClass? TypeAuto { get; set; }
        public string TypeAutoText { get; set; }
        public DirectMove Direct { get; set; }
        public string DirectText { get; set; }
        public String BrandAndModel { get; set; }
        public String Comment { get; set; }
        public String Color { get; set; }
        /// <summary>
        /// Returns the raw color without translation, or an empty string when Color is null.
        /// </summary>
        public string ColorText
        {
            get
            {
                if (Color != null)
                {
                    return Color;
                }

                return "";
            }
        }
        
        public String Category { get; set; }
        /// <summary>
        /// Only a non-null Category is passed to AutoCategoryMultiLanguage for translation; a null
        /// Category yields an empty string.
        /// </summary>
        public string CategoryText
        {
            get
            {
                if (Category != null)
                {
                    return AutoCategoryMultiLanguage.GetInstance().GetCategory(Category);
                }

                return "";
            }
        }
        
    }
}
