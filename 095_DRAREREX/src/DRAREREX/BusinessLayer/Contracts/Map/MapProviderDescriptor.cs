using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    /// <summary>
    /// Дескриптор провайдера карты. Содержит информацию необходимую для работы с картой определенного провайдера
    /// </summary>
    public class MapProviderDescriptor
    {
        #region properties

        public Guid Id { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public int MinZoom { get; set; }
        public int MaxZoom { get; set; }
        public int DefaultZoom { get; set; }
        public string ApiKey { get; set; }
        public string Copyright { get; set; }
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Если сервер возвращает списко поставщиков по запросу дескриптора дефолтного поставщика, 
        /// то тут хранятся поставщики карт специфичных для этого пользователя
        /// </summary>
        public IEnumerable<MapProviderDescriptor> SpecificProviders { get; set; }
        #endregion

        #region constructors

        /// <summary>
        /// Конструктор.
        /// Инициализирует некоторые стандартные значения.
        /// </summary>
        public MapProviderDescriptor()
        {
            // A new descriptor starts at zoom 3 to 17 and opens at 9 unless the caller sets other
            // values.
            MaxZoom = 17;
            MinZoom = 3;
            DefaultZoom = 9;
        }

        #endregion // constructors

        #region default descriptors

        /// <summary>
        /// Дескриптор стандартного провайдера (растровое изображение)
        /// </summary>
        public static readonly MapProviderDescriptor Default = new MapProviderDescriptor
        {
            Id = new Guid("DE565032-BC02-4F6C-ACD0-FC7BEB453E45"),
            Name = StringResources.MapProviderDescriptor_RasterImage,
            DisplayName = StringResources.MapProviderDescriptor_RasterImage,
            MinZoom = 0,
            DefaultZoom = 0,
            IsEnabled = true,
        };
        #endregion
    }
}
