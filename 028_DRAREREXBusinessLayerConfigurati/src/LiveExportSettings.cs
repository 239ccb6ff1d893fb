/*
 * Holds live export settings as typed values, loaded from the shared configuration storage section
 * when constructed and reloaded by CancelChanges. Save converts the values back to ints and
 * strings in that section, using the storage's font and color helpers, and then saves the storage
 * as a whole.
 */
using System.Drawing;
using System.Linq;
using Norvivio.Bl.Mmexport;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.Configuration
{
    public class LiveExportSettings : ILiveExportSettings
    {
        private readonly IConfigurationStorage _configurationStorage;
        
        public LiveExportSettings()
        {
            // Resolved once from the service locator. Because the constructor then calls refresh,
            // the storage must already be registered when this class is created.
            _configurationStorage = DependencyInjector.ServiceLocator.GetInstance<IConfigurationStorage>();
            refresh();
        }

        public EOutputFormat OutputFormat { get; set; }
        public string OutputPath { get; set; }
        public Font TextFont { get; set; }
        public Color TextColor { get; set; }
        public Color TextBackgroundColor { get; set; }

        public SubtitleInfo SubtitleCast { get; set; } = new SubtitleInfo();

        public void Save()
        {
            var liveExportSection = _configurationStorage.LiveExportSettings;
            liveExportSection.OutputFormat = (int)OutputFormat;
            liveExportSection.OutputPath = OutputPath;
            liveExportSection.TextFont = _configurationStorage.FontToString(TextFont);
            liveExportSection.TextColor = _configurationStorage.ColorToString(TextColor);
            liveExportSection.TextBackgroundColor = _configurationStorage.ColorToString(TextBackgroundColor);

            // Subtitle entities and overlay methods are stored as their integer enum values.
            liveExportSection.SubtitleCast.Details.SetEntities(SubtitleCast.Details.Select(entity => (int)entity));
            liveExportSection.SubtitleCast.MainOverlayMethod = (int)SubtitleCast.CommonInfoMode;
            liveExportSection.SubtitleCast.EventSourceOverlayMethod = (int)SubtitleCast.StreamDataMode;
            // Saves the whole configuration storage, not only the live export section.
            _configurationStorage.Save();
        }

        public void CancelChanges()
        {
            refresh();
        }

        private void refresh()
        {
            var section = _configurationStorage.LiveExportSettings;
            OutputFormat = (EOutputFormat)section.OutputFormat;
            OutputPath = section.OutputPath;
            TextFont = _configurationStorage.ParseFont(section.TextFont);
            TextColor = _configurationStorage.ParseColor(section.TextColor);
            TextBackgroundColor = _configurationStorage.ParseColor(section.TextBackgroundColor);

            var subtitleInfo = new SubtitleInfo();

            // RealEstateData is always added when reading, even if it was never saved. For
            // example, stored details {X} load as {X, RealEstateData}, and {X, RealEstateData}
            // stays as is, because Union already drops duplicates.
            subtitleInfo.Details.Add(section
                .SubtitleCast
                .Details
                .OfType<SubtitleInfoEntityElement>()
                .Select(element=> (SubtitleInfo.Types.EEntity)element.Value)
                .Union(new []{SubtitleInfo.Types.EEntity.RealEstateData})
                .Distinct());

            subtitleInfo.CommonInfoMode = (SubtitleInfo.Types.EMethod)section.SubtitleCast.MainOverlayMethod;
            subtitleInfo.StreamDataMode = (SubtitleInfo.Types.EMethod)section.SubtitleCast.EventSourceOverlayMethod;

            // Replaces the whole SubtitleCast object, so unsaved edits made to the previous
            // instance are discarded.
            SubtitleCast = subtitleInfo;
        }
    }
}
