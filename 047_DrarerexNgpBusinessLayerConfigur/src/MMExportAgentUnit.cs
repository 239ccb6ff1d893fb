/*
 * Exposes the settings of a multimedia export agent as editable, localized properties, all stored
 * in one MMExportAgentConfig held in _config. Each setter converts the edited value into its
 * stored form: megabytes to bytes, enum choices to format codes or codec strings, a reversed
 * compression scale, and percent to fraction. If nothing changed, a setter does nothing; otherwise
 * it flags a restart, raises a change notification and calls SetDirty. The constructor calls Load
 * unless the unit is being created, LoadFinished copies loaded values into _config, and
 * SavingStarted hands _config out as the data to save. getOffers publishes a single multimedia
 * export offer for the object.
 */
using garvito.ngp.Common.Config;
using garvito.ru.InfraServer._New;
using garvito.ru.MMSS.Export;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ConfiguratorInterface;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    /// <summary>
    /// The three-argument attribute constructor registers MMExportAgentConfig as the data type for
    /// versions "5", "14" and "17". The launcher string here is the same one GetLauncherID returns.
    /// </summary>
    [NgpApplicationAttribute("MMExportAgent", "APP_HOST.MMSS", typeof(MMExportAgentConfig))]
    public sealed class MMExportAgentUnit : NgpApplicationUnit
    {
        /// <summary>
        /// The single settings object behind every property. It is readonly, so LoadFinished fills
        /// it field by field instead of replacing it, and SavingStarted passes this same instance
        /// out.
        /// </summary>
        private readonly MMExportAgentConfig _config = new MMExportAgentConfig();

        public MMExportAgentUnit(string accessPoint, GuiClient.AdminClientHelper adminHelper, bool isCreation = false)
            : base(isCreation, accessPoint, adminHelper)
        {
            // When isCreation is true, Load is skipped and _config keeps the values set by its own
            // constructor.
            if (!isCreation)
            {
                Load();
            }
        }

        #region User Credentials

        [LocalizedDisplayName("MMExportAgent_UserName")]
        [LocalizedDescription("MMExportAgent_UserNameDescription")]
        [LocalizedCategory("Category_Authorization")]
        public string UserName
        {
            get { return _config.UserName; }
            // Every setter in this class follows the same pattern: an unchanged value does
            // nothing, otherwise the config is updated, a restart is flagged, listeners are
            // notified and the unit is marked dirty.
            set
            {
                if (_config.UserName != value)
                {
                    _config.UserName = value;
                    IsRestartRequired = true;
                    OnPropertyChanged("UserName");
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// PasswordPropertyText makes a property grid mask the value as it is typed and shown.
        /// </summary>
        [PasswordPropertyText(true)]
        [LocalizedDisplayName("MMExportAgent_UserPassword")]
        [LocalizedDescription("MMExportAgent_UserPasswordDescription")]
        [LocalizedCategory("Category_Authorization")]
        public string UserPassword
        {
            get { return _config.UserPassword; }
            set
            {
                if (_config.UserPassword != value)
                {
                    _config.UserPassword = value;
                    IsRestartRequired = true;
                    OnPropertyChanged("UserPassword");
                    SetDirty();
                }
            }
        }

        #endregion

        #region Object settings

        [LocalizedDisplayName("MMExportAgent_ImageDir")]
        [LocalizedDescription("MMExportAgent_ImageDirDescription")]
        [LocalizedCategory("Category_ObjectSettings")]
        public string ImageDir
        {
            get { return _config.ImageDir; }
            set
            {
                if (_config.ImageDir != value)
                {
                    _config.ImageDir = value;
                    IsRestartRequired = true;
                    OnPropertyChanged("ImageDir");
                    SetDirty();
                }
            }
        }

        [LocalizedDisplayName("MMExportAgent_VideoDir")]
        [LocalizedDescription("MMExportAgent_VideoDirDescription")]
        [LocalizedCategory("Category_ObjectSettings")]
        public string VideoDir
        {
            get { return _config.VideoDir; }
            set
            {
                if (_config.VideoDir != value)
                {
                    _config.VideoDir = value;
                    IsRestartRequired = true;
                    OnPropertyChanged("VideoDir");
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// The value is shown in megabytes from 0 to 4096 but stored in bytes as a uint, which
        /// cannot hold 4096 MB exactly. The setter clamps the stored value and the getter undoes
        /// the clamp.
        /// </summary>
        [LocalizedDisplayName("MMExportAgent_MaxFileSize")]
        [LocalizedDescription("MMExportAgent_MaxFileSizeDescription")]
        [LocalizedCategory("Category_ObjectSettings")]
        [ValueRange(0, 4096)]
        public uint MaxFileSize
        {
            get
            {
                // Явно обрабатываем случай, когда в конфиге 4Гб, во избежании переполнения
                ulong value = _config.MaxFileSize;
                // A stored UInt32.MaxValue is 4294967295, which divides by 1048576 to 4095 in
                // integer arithmetic. Adding one first gives 4294967296, which reads back as 4096.
                if (value == UInt32.MaxValue)
                    value++;
                return (uint)(value / (1024 * 1024));
            }
            set
            {
                // Multiplying as ulong keeps large inputs from wrapping. 4096 * 1048576 =
                // 4294967296 is one past UInt32.MaxValue, so it is clamped to 4294967295, and any
                // input above 4096 clamps the same way. 100 MB becomes 104857600 bytes.
                var v = (ulong)value * 1024 * 1024;
                if (v > UInt32.MaxValue)
                    v = UInt32.MaxValue;
                if (_config.MaxFileSize != v)
                {
                    _config.MaxFileSize = (uint)v;
                    IsRestartRequired = true;
                    OnPropertyChanged("MaxFileSize");
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// The members of this enum are mapped to EOutputFormat codes by name in the getter and
        /// setter, so their order carries no stored meaning.
        /// </summary>
        public enum VideoFileFormatEnum
        {
            [LocalizedDisplayName("MMExportAgent_MKV")]
            MKV,
            [LocalizedDisplayName("MMExportAgent_AVI")]
            AVI,
            [LocalizedDisplayName("MMExportAgent_EXE")]
            EXE,
            [LocalizedDisplayName("MMExportAgent_MP4")]
            MP4
        }

        [LocalizedDisplayName("MMExportAgent_VideoFileFormat")]
        [LocalizedDescription("MMExportAgent_VideoFileFormatDescription")]
        [LocalizedCategory("Category_ObjectSettings")]
        public VideoFileFormatEnum VideoFileFormat
        {
            get
            {
                // The stored value is an EOutputFormat code held as an int. Any code other than
                // MKV, AVI or MP4, including codes outside these four, reads as EXE.
                switch (_config.VideoFileFormat)
                {
                    case (int)EOutputFormat.OF_MKV: return VideoFileFormatEnum.MKV;
                    case (int)EOutputFormat.OF_AVI: return VideoFileFormatEnum.AVI;
                    case (int)EOutputFormat.OF_MP4: return VideoFileFormatEnum.MP4;
                    default: return VideoFileFormatEnum.EXE;
                }
            }
            set
            {
                // EXE and any enum value not listed are stored as EOutputFormat.OF_EXE.
                var format = value == VideoFileFormatEnum.MP4
                    ? EOutputFormat.OF_MP4
                    : (value == VideoFileFormatEnum.AVI
                        ? EOutputFormat.OF_AVI
                        : (value == VideoFileFormatEnum.MKV
                            ? EOutputFormat.OF_MKV
                            : EOutputFormat.OF_EXE));
                if (_config.VideoFileFormat != (int)format)
                {
                    _config.VideoFileFormat = (int)format;
                    IsRestartRequired = true;
                    OnPropertyChanged("VideoFileFormat");
                    SetDirty();
                }
            }
        }

        public enum ImageFileFormatEnum
        {
            [LocalizedDisplayName("MMExportAgent_JPG")]
            JPG,
            [LocalizedDisplayName("MMExportAgent_PDF")]
            PDF
        }

        [LocalizedDisplayName("MMExportAgent_ImageFileFormat")]
        [LocalizedDescription("MMExportAgent_ImageFileFormatDescription")]
        [LocalizedCategory("Category_ObjectSettings")]
        public ImageFileFormatEnum ImageFileFormat
        {
            // Any stored code other than OF_JPG, not only OF_PDF, is shown as PDF.
            get { return _config.ImageFileFormat == (int)EOutputFormat.OF_JPG ? ImageFileFormatEnum.JPG : ImageFileFormatEnum.PDF; }
            set
            {
                var format = value == ImageFileFormatEnum.JPG
                    ? EOutputFormat.OF_JPG
                    : EOutputFormat.OF_PDF;
                if (_config.ImageFileFormat != (int)format)
                {
                    _config.ImageFileFormat = (int)format;
                    IsRestartRequired = true;
                    OnPropertyChanged("ImageFileFormat");
                    SetDirty();
                }
            }
        }

        public enum VideoCodecEnum
        {
            [LocalizedDisplayName("MMExportAgent_MPEG4")]
            MPEG4,
            [LocalizedDisplayName("MMExportAgent_MJPEG")]
            MJPEG,
            [LocalizedDisplayName("MMExportAgent_H264")]
            H264,
            [LocalizedDisplayName("MMExportAgent_DEFAULT")]
            DEFAULT
        }

        [LocalizedDisplayName("MMExportAgent_VideoCodec")]
        [LocalizedDescription("MMExportAgent_VideoCodecDescription")]
        [LocalizedCategory("Category_ObjectSettings")]
        public VideoCodecEnum VideoCodec
        {
            get
            {
                // Matching is exact and case-sensitive, so "H264", an empty string, null or any
                // unknown codec string all read as DEFAULT.
                switch (_config.VideoCodec)
                {
                    case "mpeg4": return VideoCodecEnum.MPEG4;
                    case "mjpeg": return VideoCodecEnum.MJPEG;
                    case "h264": return VideoCodecEnum.H264;
                    default: return VideoCodecEnum.DEFAULT;
                }
            }
            set
            {
                // DEFAULT is stored as an empty string, which the getter maps back to DEFAULT.
                var codec = value == VideoCodecEnum.MPEG4
                    ? "mpeg4"
                    : (value == VideoCodecEnum.MJPEG
                        ? "mjpeg"
                        : (value == VideoCodecEnum.H264
                            ? "h264"
                            : ""));
                if (_config.VideoCodec != codec)
                {
                    _config.VideoCodec = codec;
                    IsRestartRequired = true;
                    OnPropertyChanged("VideoCodec");
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Unlike the format enums, member order matters here, because VideoCompression converts
        /// through each member's index.
        /// </summary>
        public enum VideoCompressionEnum
        {
            [LocalizedDisplayName("MMExportAgent_BestSize")]
            BestSize,
            [LocalizedDisplayName("MMExportAgent_TinySize")]
            TinySize,
            [LocalizedDisplayName("MMExportAgent_SmallSize")]
            SmallSize,
            [LocalizedDisplayName("MMExportAgent_Normal")]
            Normal,
            [LocalizedDisplayName("MMExportAgent_GoodQuality")]
            GoodQuality,
            [LocalizedDisplayName("MMExportAgent_FineQuality")]
            FineQuality,
            [LocalizedDisplayName("MMExportAgent_BestQuality")]
            BestQuality
        }

        [LocalizedDisplayName("MMExportAgent_VideoCompression")]
        [LocalizedDescription("MMExportAgent_VideoCompressionDescription")]
        [LocalizedCategory("Category_ObjectSettings")]
        public VideoCompressionEnum VideoCompression
        {
            get
            {
                // The stored value is 6 minus the enum index, and the same formula converts both
                // ways. BestQuality (6) is stored as 0, Normal (3) as 3, and BestSize (0) as 6.
                return VideoCompressionEnum.BestQuality - (int)_config.VideoCompression;
            }
            set
            {
                var compression = VideoCompressionEnum.BestQuality - (int)value;
                if (_config.VideoCompression != (int)compression)
                {
                    _config.VideoCompression = (int)compression;
                    IsRestartRequired = true;
                    OnPropertyChanged("VideoCompression");
                    SetDirty();
                }
            }
        }

        public enum FrameFrequencyEnum
        {
            [LocalizedDisplayName("MMExportAgent_Original")]
            Original,
            [LocalizedDisplayName("MMExportAgent_Half")]
            Half,
            [LocalizedDisplayName("MMExportAgent_Quarter")]
            Quarter,
            [LocalizedDisplayName("MMExportAgent_Octant")]
            Octant
        }

        [LocalizedDisplayName("MMExportAgent_FrameFrequency")]
        [LocalizedDescription("MMExportAgent_FrameFrequencyDescription")]
        [LocalizedCategory("Category_ObjectSettings")]
        public FrameFrequencyEnum FrameFrequency
        {
            get
            {
                // The stored int is cast directly, so each member's position is its stored code: 0
                // Original, 1 Half, 2 Quarter, 3 Octant. Reordering the members would change how
                // existing stored values read.
                return (FrameFrequencyEnum)_config.FrameFrequency;
            }
            set
            {
                if (_config.FrameFrequency != (int)value)
                {
                    _config.FrameFrequency = (int)value;
                    IsRestartRequired = true;
                    OnPropertyChanged("FrameFrequency");
                    SetDirty();
                }
            }
        }

        [LocalizedDisplayName("MMExportAgent_BurnSubtitle")]
        [LocalizedDescription("MMExportAgent_BurnSubtitleDescription")]
        [LocalizedCategory("Category_ObjectSettings")]
        public bool BurnSubtitle
        {
            get
            {
                // Stored as an int flag: any nonzero value reads as true, and the setter only ever
                // writes 1 or 0.
                return _config.BurnSubtitle != 0;
            }
            set
            {
                // Convert.ToBoolean on an int uses the same nonzero rule as the getter, so a
                // stored 2 compared with true counts as unchanged.
                if (Convert.ToBoolean(_config.BurnSubtitle) != value)
                {
                    _config.BurnSubtitle = value ? 1 : 0;
                    IsRestartRequired = true;
                    OnPropertyChanged("BurnSubtitle");
                    SetDirty();
                }
            }
        }

        #endregion

        #region Watermarking settings

        [LocalizedDisplayName("MMExportAgent_WatermarkImage")]
        [LocalizedDescription("MMExportAgent_WatermarkImageDescription")]
        [LocalizedCategory("Category_WatermarkSettings")]
        public string WatermarkImage
        {
            get { return _config.WatermarkImage; }
            set
            {
                if (_config.WatermarkImage != value)
                {
                    _config.WatermarkImage = value;
                    IsRestartRequired = true;
                    OnPropertyChanged("WatermarkImage");
                    SetDirty();
                }
            }
        }

        [LocalizedDisplayName("MMExportAgent_WatermarkPlaceLeft")]
        [LocalizedDescription("MMExportAgent_WatermarkPlaceLeftDescription")]
        [LocalizedCategory("Category_WatermarkSettings")]
        [ValueRange(0.0, 1.0)]
        public float WatermarkPlaceLeft
        {
            // The four edge properties edit fields of the shared WatermarkPlace within the 0 to 1
            // range given by ValueRange. Each edge reports its change under the name
            // WatermarkPlace rather than its own name.
            get { return _config.WatermarkPlace.Left; }
            set
            { 
                if (_config.WatermarkPlace.Left != value)
                {
                    _config.WatermarkPlace.Left = value;
                    IsRestartRequired = true;
                    OnPropertyChanged("WatermarkPlace");
                    SetDirty();
                }
            }
        }
        [LocalizedDisplayName("MMExportAgent_WatermarkPlaceTop")]
        [LocalizedDescription("MMExportAgent_WatermarkPlaceTopDescription")]
        [LocalizedCategory("Category_WatermarkSettings")]
        [ValueRange(0.0, 1.0)]
        public float WatermarkPlaceTop
        {
            get { return _config.WatermarkPlace.Top; }
            set
            { 
                if (_config.WatermarkPlace.Top != value)
                {
                    _config.WatermarkPlace.Top = value;
                    IsRestartRequired = true;
                    OnPropertyChanged("WatermarkPlace");
                    SetDirty();
                }
            }
        }
        [LocalizedDisplayName("MMExportAgent_WatermarkPlaceRight")]
        [LocalizedDescription("MMExportAgent_WatermarkPlaceRightDescription")]
        [LocalizedCategory("Category_WatermarkSettings")]
        [ValueRange(0.0, 1.0)]
        public float WatermarkPlaceRight
        {
            get { return _config.WatermarkPlace.Right; }
            set
            { 
                if (_config.WatermarkPlace.Right != value)
                {
                    _config.WatermarkPlace.Right = value;
                    IsRestartRequired = true;
                    OnPropertyChanged("WatermarkPlace");
                    SetDirty();
                }
            }
        }
        [LocalizedDisplayName("MMExportAgent_WatermarkPlaceBottom")]
        [LocalizedDescription("MMExportAgent_WatermarkPlaceBottomDescription")]
        [LocalizedCategory("Category_WatermarkSettings")]
        [ValueRange(0.0, 1.0)]
        public float WatermarkPlaceBottom
        {
            get { return _config.WatermarkPlace.Bottom; }
            set
            { 
                if (_config.WatermarkPlace.Bottom != value)
                {
                    _config.WatermarkPlace.Bottom = value;
                    IsRestartRequired = true;
                    OnPropertyChanged("WatermarkPlace");
                    SetDirty();
                }
            }
        }

        [LocalizedDisplayName("MMExportAgent_WatermarkOpacity")]
        [LocalizedDescription("MMExportAgent_WatermarkOpacityDescription")]
        [LocalizedCategory("Category_WatermarkSettings")]
        [ValueRange(0, 100)]
        public int WatermarkWatermarkOpacity
        {
            // Opacity is stored as a fraction and shown as a percent. The cast truncates rather
            // than rounds, so 0.505 reads as 50.
            get { return (int)(_config.WatermarkOpacity * 100); }
            set
            {
                // Dividing by 100f keeps the fraction, so 50 becomes 0.5 and 100 becomes 1.0.
                // Integer division would turn every value below 100 into zero.
                var v = value / 100f;
                if (_config.WatermarkOpacity != v)
                {
                    _config.WatermarkOpacity = v;
                    IsRestartRequired = true;
                    OnPropertyChanged("WatermarkOpacity");
                    SetDirty();
                }
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Enabled and DisplayName are overridden only to attach the localized category, name and
        /// description. Both pass straight through to the base.
        /// </summary>
        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("MMExportAgent_Activated")]
        [LocalizedDescription("MMExportAgent_ActivatedDescription")]
        public override bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("MMExportAgent_DisplayName")]
        [LocalizedDescription("MMExportAgent_DisplayNameDescription")]
        public override string DisplayName
        {
            get { return base.DisplayName; }
            set { base.DisplayName = value; }
        }

        /// <summary>
        /// Browsable(false) hides this property from the property grid while keeping the base
        /// behaviour.
        /// </summary>
        [Browsable(false)]
        public override string DisplayNameShort
        {
            get { return base.DisplayNameShort; }
            set { base.DisplayNameShort = value; }
        }

        /// <summary>
        /// Returns the same launcher string as the NgpApplicationAttribute on this class.
        /// </summary>
        public override string GetLauncherID()
        {
            return "APP_HOST.MMSS";
        }

        protected override string GetEventChannel()
        {
            return string.Empty;
        }

        /// <summary>
        /// Builds a list holding one MultimediaExport offer and converts each entry to an SOffer.
        /// Any offer added to the list would be published the same way.
        /// </summary>
        protected override IEnumerable<SOffer> getOffers()
        {
            var offers = new List<OfferBase>();
            offers.Add(new Offers.MultimediaExport());
            var serviceOfferArr = new SOffer[offers.Count];
            // ReplaceAccessPoint with an empty string leaves the object name without its access
            // point part, and every offer is bound to that id.
            var apLessObjId = _objectName.ReplaceAccessPoint(string.Empty);
            for (var i = 0; i < offers.Count; i++)
                serviceOfferArr[i] = OfferBase.ConvertToOffer((OfferBase)offers[i], apLessObjId);

            return serviceOfferArr;
        }

        internal override void SavingStarted(ref BoostConfig data)
        {
            // Hands the caller _config itself as the data to save, so the current property values
            // are what gets saved.
            data = _config;
        }

        internal override void LoadFinished(BoostConfig data, SMetaConfig metaConfig, IEnumerable<SOffer> metaOffers)
        {
            // The cast throws InvalidCastException if the loaded data is not an
            // MMExportAgentConfig.
            var tmpdata = (MMExportAgentConfig)data;
            // Values are written to _config directly, bypassing the property setters. Loading
            // therefore raises no change notifications, sets no restart flag and does not mark the
            // unit dirty.
            _config.UserName = tmpdata.UserName;
            _config.UserPassword = tmpdata.UserPassword;
            _config.ImageDir = tmpdata.ImageDir;
            _config.VideoDir = tmpdata.VideoDir;
            _config.MaxFileSize = tmpdata.MaxFileSize;
            _config.VideoFileFormat = tmpdata.VideoFileFormat;
            _config.ImageFileFormat = tmpdata.ImageFileFormat;
            _config.VideoCodec = tmpdata.VideoCodec;
            _config.VideoCompression = tmpdata.VideoCompression;
            _config.FrameFrequency = tmpdata.FrameFrequency;
            _config.WatermarkImage = tmpdata.WatermarkImage;
            _config.WatermarkPlace = tmpdata.WatermarkPlace;
            _config.WatermarkOpacity = tmpdata.WatermarkOpacity;
            _config.signature = tmpdata.signature;
            _config.BurnSubtitle = tmpdata.BurnSubtitle;
        }
        
        #endregion
    }
}
