/*
 * Keeps an editable copy of the quick-export settings from the shared configuration storage,
 * following the same load, edit, save or cancel cycle as the export settings. The constructor
 * loads the stored values. Save writes enums as integers and the font and colors as strings into
 * the storage's settings object, then saves the storage. CancelChanges reloads the stored values.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using System.Drawing;
using System.Linq;

namespace DRAREREX.BusinessLayer.Configuration
{
  public class QuickExportSettings : IQuickExportSettings
  {
    private readonly IConfigurationStorage _configurationStorage;

    public QuickExportSettings()
    {
      _configurationStorage = DependencyInjector.ServiceLocator.GetInstance<IConfigurationStorage>();
      refresh();
    }

    public EOutputFormat OutputFormat { get; set; }
    public string OutputPath { get; set; }
    public Norvivio.Bl.Mmexport.SubtitleInfo SubtitleCast { get; set; } = new Norvivio.Bl.Mmexport.SubtitleInfo();
    public Font TextFont { get; set; }
    public Color TextColor { get; set; }
    public Color TextBackgroundColor { get; set; }
    public bool AddBookmarkMarkers { get; set; }
    /// <summary>
    /// The true default lasts only until the constructor's refresh overwrites it with the stored
    /// flag.
    /// </summary>
    public bool AddVideoAnaliticsTracks { get; set; } = true;

    public void Save()
    {
      // The settings object is changed in place and persisted only by the storage's Save at the
      // end.
      var settings = _configurationStorage.QuickExportSettings;

      settings.OutputFormat = (int)OutputFormat;
      settings.OutputPath = OutputPath;
      settings.AddVideoAnaliticsTracks = AddVideoAnaliticsTracks;
      settings.AddBookmarkMarkers = AddBookmarkMarkers;
      settings.TextFont = _configurationStorage.FontToString(TextFont);
      settings.TextColor = _configurationStorage.ColorToString(TextColor);
      settings.TextBackgroundColor = _configurationStorage.ColorToString(TextBackgroundColor);
      // Entities and overlay modes return to storage as integers, the reverse of the casts in
      // refresh.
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
      var settings = _configurationStorage.QuickExportSettings;

      // Stored integers become enums without a range check, so an unknown number stays an
      // undefined value.
      OutputFormat = (EOutputFormat)settings.OutputFormat;
      OutputPath = settings.OutputPath;
      AddVideoAnaliticsTracks = settings.AddVideoAnaliticsTracks;
      AddBookmarkMarkers = settings.AddBookmarkMarkers;
      TextFont = _configurationStorage.ParseFont(settings.TextFont);
      TextColor = _configurationStorage.ParseColor(settings.TextColor);
      TextBackgroundColor = _configurationStorage.ParseColor(settings.TextBackgroundColor);

      // Watermark is always added to the loaded entities, and duplicates are dropped. A stored
      // list without Watermark therefore gains it on load, and it is written back on the next Save
      // unless it is removed first.
      SubtitleCast = new Norvivio.Bl.Mmexport.SubtitleInfo()
      {
        Details =
        {
          settings.SubtitleCast.Details.OfType<SubtitleInfoEntityElement>().Select(element => (Norvivio.Bl.Mmexport.SubtitleInfo.Types.EEntity)element.Value)
                                                                           .Union(new [] { Norvivio.Bl.Mmexport.SubtitleInfo.Types.EEntity.Watermark })
                                                                           .Distinct()
        },
        CommonInfoMode = (Norvivio.Bl.Mmexport.SubtitleInfo.Types.EMethod)settings.SubtitleCast.MainOverlayMethod,
        StreamDataMode = (Norvivio.Bl.Mmexport.SubtitleInfo.Types.EMethod)settings.SubtitleCast.EventSourceOverlayMethod,
      };
    }
  }
}
