/*
 * Holds an editable copy of the export settings kept in the shared configuration storage. The
 * constructor resolves the storage and copies its stored values into the properties. Callers then
 * edit the properties. Save writes them back, with enums as integers and the font and colors as
 * strings, and saves the storage. CancelChanges reloads the stored values, discarding unsaved
 * edits.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using System.Drawing;
using System.Linq;
using IExportUserSettings = DRAREREX.BusinessLayer.Contracts.Configuration.Settings.IExportUserSettings;

namespace DRAREREX.BusinessLayer.Configuration
{
  public class ExportUserSettings : IExportUserSettings
  {
    private readonly IConfigurationStorage _configurationStorage;

    public ExportUserSettings()
    {
      // The storage is resolved before refresh runs, because refresh reads from it at once.
      _configurationStorage = DependencyInjector.ServiceLocator.GetInstance<IConfigurationStorage>();
      refresh();
    }

    public EOutputFormat OutputFormat { get; set; }
    public int MaxFileSizeInMb { get; set; }
    public Norvivio.Bl.Mmexport.EFrameFrequency FrameFrequency { get; set; }
    public float Fps { get; set; }
    public float Speed { get; set; }
    public string VideoCodec { get; set; }
    public Norvivio.Bl.Mmexport.EQuality VideoCodecQuality { get; set; }
    public Norvivio.Bl.Mmexport.EResolution VideoResolution { get; set; }
    public MaskingPrivacy MaskingPrivacy { get; set; }
    /// <summary>
    /// The initializer runs before the constructor body, but refresh then replaces this instance
    /// with one built from storage.
    /// </summary>
    public Norvivio.Bl.Mmexport.SubtitleInfo SubtitleCast { get; set; } = new Norvivio.Bl.Mmexport.SubtitleInfo();
    public bool AddPlayer { get; set; }
    public bool IncludeAudio { get; set; }
    public bool AddBookmarkMarkers { get; set; }
    public string OutputPath { get; set; }
    public Font TextFont { get; set; }
    public Color TextColor { get; set; }
    public Color TextBackgroundColor { get; set; }

    public void Save()
    {
      // The storage's settings object is edited in place; nothing is persisted until the storage's
      // Save call at the end of this method.
      var settings = _configurationStorage.ExportUserSettings;

      settings.OutputFormat = (int)OutputFormat;
      settings.MaxFileSizeInMb = MaxFileSizeInMb;
      settings.FrameFrequency = (int)FrameFrequency;
      settings.Fps = Fps;
      settings.Speed = Speed;
      settings.VideoCodec = VideoCodec;
      settings.VideoCodecQuality = (int)VideoCodecQuality;
      settings.VideoResolution = (int)VideoResolution;
      settings.OutputPath = OutputPath;
      settings.TextFont = _configurationStorage.FontToString(TextFont);
      settings.TextColor = _configurationStorage.ColorToString(TextColor);
      settings.TextBackgroundColor = _configurationStorage.ColorToString(TextBackgroundColor);
      settings.MaskingPrivacy = (int)MaskingPrivacy;
      settings.AddPlayer = AddPlayer;
      settings.IncludeAudio = IncludeAudio;
      settings.AddBookmarkMarkers = AddBookmarkMarkers;
      // Subtitle entities and both overlay modes are stored as integers, so each enum is cast to
      // int here and back to its enum in refresh.
      settings.SubtitleCast.Details.SetEntities(SubtitleCast.Details.Select(entity => (int)entity));
      settings.SubtitleCast.MainOverlayMethod = (int)SubtitleCast.CommonInfoMode;
      settings.SubtitleCast.EventSourceOverlayMethod = (int)SubtitleCast.StreamDataMode;

      _configurationStorage.Save();
    }

    public void CancelChanges()
    {
      refresh();
    }

    private void refresh()
    {
      var settings = _configurationStorage.ExportUserSettings;

      // Stored integers are cast straight to enums with no range check, so an unknown number
      // becomes an undefined enum value rather than an error.
      OutputFormat = (EOutputFormat)settings.OutputFormat;
      Fps = settings.Fps;
      Speed = settings.Speed;
      MaxFileSizeInMb = settings.MaxFileSizeInMb;
      FrameFrequency = (Norvivio.Bl.Mmexport.EFrameFrequency)settings.FrameFrequency;
      VideoCodec = settings.VideoCodec;
      VideoCodecQuality = (Norvivio.Bl.Mmexport.EQuality)settings.VideoCodecQuality;
      VideoResolution = (Norvivio.Bl.Mmexport.EResolution)settings.VideoResolution;

      OutputPath = settings.OutputPath;
      // The font and colors are parsed by the storage's ParseFont and ParseColor, matching the
      // FontToString and ColorToString calls in Save.
      TextFont = _configurationStorage.ParseFont(settings.TextFont);
      TextColor = _configurationStorage.ParseColor(settings.TextColor);
      TextBackgroundColor = _configurationStorage.ParseColor(settings.TextBackgroundColor);
      MaskingPrivacy = (MaskingPrivacy)settings.MaskingPrivacy;
      AddPlayer = settings.AddPlayer;
      IncludeAudio = settings.IncludeAudio;
      AddBookmarkMarkers = settings.AddBookmarkMarkers;

      // Only elements of type SubtitleInfoEntityElement are read, because OfType skips all others.
      // Their values are cast back to entities, Watermark is unioned in, and duplicates are
      // removed. Example: stored entities A and B, neither of them Watermark, load as A, B and
      // Watermark. If Watermark was already stored, one copy remains.
      SubtitleCast = new Norvivio.Bl.Mmexport.SubtitleInfo() 
      { 
        Details = {
          settings.SubtitleCast.Details.OfType<SubtitleInfoEntityElement>().Select(element => (Norvivio.Bl.Mmexport.SubtitleInfo.Types.EEntity)element.Value)
                  .Union(new[] { Norvivio.Bl.Mmexport.SubtitleInfo.Types.EEntity.Watermark })
                  .Distinct()
        },
        CommonInfoMode = (Norvivio.Bl.Mmexport.SubtitleInfo.Types.EMethod)settings.SubtitleCast.MainOverlayMethod,
        StreamDataMode = (Norvivio.Bl.Mmexport.SubtitleInfo.Types.EMethod)settings.SubtitleCast.EventSourceOverlayMethod,
      };
    }
  }
}
