/*
 * Extension helpers for text sources and their parent text event sources build a display name
 * through the naming service, gather title and keyword settings into a TitleParams object, and
 * reach the communication device attached to the parent. Each helper casts ParentComponent to
 * ITextEventSource, so a text source whose parent is of another type makes the cast throw.
 */
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using Drarerex.Ngp.BusinessLayer.Configuration;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel;
using garvito.ngp.BusinessLayer;
using garvito.ngp.Common;

namespace DRAREREX.BusinessLayer.Utility
{
    public static class TextSourceExtension
    {
        private const string LINKS_PROPERTY_NAME = "Links";
        private const string FONT_PROPERTY_NAME = "Font";
        private const string COLOR_PROPERTY_NAME = "Color";
        private const string COLOR_BACKGROUND_NAME = "ColorBackground";
        public const string IGNORE_CASE_PROPERTY_NAME = "tes/ignoreCase";
        public const string BEGIN_WORDS_PROPERTY_NAME = "tes/beginWords";
        public const string END_WORDS_PROPERTY_NAME = "tes/endWords";
        public const string ERASE_AFTER_END_PROPERTY_NAME = "EraseAfterEnd";
        public const string SAMPLE_DURATION_IN_SECONDS_NAME = "SampleDuration";

        /// <summary>
        /// Holds the values GetTitleParams reads from settings: the font and colours, the begin and
        /// end word lists with their case and erase options, the links, and the sample duration in
        /// seconds.
        /// </summary>
        public class TitleParams
        {
            public Font Font { get; set; }
            public Color Color { get; set; }
            public Color ColorBackground { get; set; }
            public bool IgnoreCase { get; set; }
            public string[] BeginWords { get; set; }
            public string[] EndWords { get; set; }
            public bool EraseAfterEnd { get; set; }
            public int SampleDurationInSeconds { get; set; }
            public ObservableList<FormatLink> FormatLinks { get; set; }
        }

        public static string HumanReadableName(this ITextSource textSource)
        {
            // The naming service is resolved from the service locator on every call, so it must be
            // registered before the first use.
            IObjectNamingService objectNamingService = ServiceLocator.GetInstance<IObjectNamingService>();
            
            ITextEventSource parentObject = (ITextEventSource)textSource.ParentComponent;
            // The short name is built from the parent event source's DisplayId and DisplayName,
            // not from the text source itself.
            return objectNamingService.GetShortDisplayName(parentObject, parentObject.DisplayId, parentObject.DisplayName);
        }

        public static TitleParams GetTitleParams(this ITextEventSource textEventSource)
        {
            // Unlike GetPropertyValue<T>, nothing here catches exceptions. The unboxing casts to
            // Color, bool and int throw when a stored value is null or of another type, and the
            // string[] casts throw on another type but pass null through. Font and FormatLinks use
            // 'as' and become null on a type mismatch.
            var settings = textEventSource.GetSettingsSafely();
            var titleParameters = new TitleParams
                                      {
                                          Font = settings.PropertiesValue[settings.GetPropertyByName(FONT_PROPERTY_NAME)].Value as Font, // Шрифт
                                          Color = (Color)settings.PropertiesValue[settings.GetPropertyByName(COLOR_PROPERTY_NAME)].Value, // Цвет
                                          ColorBackground = (Color)settings.PropertiesValue[settings.GetPropertyByName(COLOR_BACKGROUND_NAME)].Value,
                                          BeginWords = (string[])settings.PropertiesValue[settings.GetPropertyByName(BEGIN_WORDS_PROPERTY_NAME)].Value, // Регулярные выражения ключей начала
                                          EndWords = (string[])settings.PropertiesValue[settings.GetPropertyByName(END_WORDS_PROPERTY_NAME)].Value, // Регулярные выражения ключей окончания
                                          EraseAfterEnd = (bool)settings.PropertiesValue[settings.GetPropertyByName(ERASE_AFTER_END_PROPERTY_NAME)].Value, // Быстро-Медленно для ключей окончания
                                          IgnoreCase = (bool)settings.PropertiesValue[settings.GetPropertyByName(IGNORE_CASE_PROPERTY_NAME)].Value, // Игнорировать регистр ключей
                                          FormatLinks = settings.PropertiesValue[settings.GetPropertyByName(LINKS_PROPERTY_NAME)].Value as ObservableList<FormatLink>, // Ссылки
                                          SampleDurationInSeconds = (int)settings.PropertiesValue[settings.GetPropertyByName(SAMPLE_DURATION_IN_SECONDS_NAME)].Value, // Интервал [сек]-
                                      };
            return titleParameters;
        }

        /// <summary>
        /// Позволяет получить устройство связи для текстового события
        /// </summary>
        public static IIpDevice GetIpDevice(this ITextSource textSource)
        {
            // Both casts throw if the parent is not an ITextEventSource or its ServiceComponent is
            // not an IIpDevice, while a null ServiceComponent passes through as null.
            return (IIpDevice)((ITextEventSource) textSource.ParentComponent).ServiceComponent;
        }

    }
}
