namespace DRAREREX.BusinessLayer.Contracts.Domain.Archive
{
    using System.ComponentModel;

    using DRAREREX.BusinessLayer.Contracts.Internal;


    /// <summary>
    /// Describes type of image in archive.
    /// </summary>
    public enum ArchiveImageKind
    {
        /// <summary>
        /// The only kind defined; it is the default value 0.
        /// </summary>
        Key = 0,
    }

    /// <summary>
    /// Статус архивной глубины.
    /// </summary>
    [TypeConverter(typeof(LocalizableEnumValueConverter))]
    [ResourceRegisteredPath(typeof(ArchiveDepthStatus), LibraryResources.BusinessLayerContractsResourcePath)]
    public enum ArchiveDepthStatus
    {
        /// <summary>
        /// Glubina arhiva eshe ne opredelena.
        /// </summary>
        [LocalizableDescription("UNKNOWN", "ArchiveDepthStatus")]
        UnknownState = 0,

        /// <summary>
        /// Obnaruzheno narushenie tseli, pri kotorom zapisi bil porchen file indeksa. Nado ustranjat delo rukami. 
        /// </summary>
        [LocalizableDescription("DAMAGED_INDEX_FILE", "ArchiveDepthStatus")]
        DamagedIndices = 1,

        /// <summary>
        /// Ischet snachalo arhiva s tseljy ustanovlenija najdennoj arhivnoj glubinu.
        /// </summary>
        [LocalizableDescription("SEARCH_BACKWARD", "ArchiveDepthStatus")]
        CalculationBackward = 2,

        /// <summary>
        /// Opredelen konets arhivnoj glubini.
        /// </summary>
        [LocalizableDescription("IS_CALCULATED", "ArchiveDepthStatus")]
        DepthIsCalculated = 3,

        /// <summary>
        /// Закончился процесс проверки резервного архива.
        /// </summary>
        [LocalizableDescription("CHECK_COMPLETED", "ArchiveDepthStatus")]
        CheckCompleted = 4,
    };

    /// <summary>Статус проверки ключа.</summary>
    [TypeConverter(typeof(LocalizableEnumValueConverter))]
    [ResourceRegisteredPath(typeof(KeyControlStatus), LibraryResources.BusinessLayerContractsResourcePath)]
    public enum KeyControlStatus
    {
        /// <summary>
        /// Проверки ключей не было
        /// </summary>
        NotChecked = 0,

        /// <summary>
        /// Запущена проверки индекса.
        /// </summary>
        Started = 1,

        /// <summary>
        /// Началась проверка ключа.
        /// </summary>
        BeginCheck = 2,

        /// <summary>
        /// Ключ проверен.
        /// </summary>
        KeyChecked = 3,

        /// <summary>
        /// Проверка закончена.
        /// </summary>
        Completed = 4,
    };
}
