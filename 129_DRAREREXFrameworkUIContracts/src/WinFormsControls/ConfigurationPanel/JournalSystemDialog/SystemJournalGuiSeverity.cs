namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog
{
    /// <summary>
    /// Journal severity shown in the GUI. Each public construction gets a fresh Guid, so two
    /// instances with the same name still have different ids.
    /// </summary>
    public class SystemJournalGuiSeverity
    {
        public string LocalizedName { get; set; }
        /// <summary>
        /// Shared sentinel with Guid.Empty as its id; compare against Id rather than creating
        /// another empty instance.
        /// </summary>
        public static readonly SystemJournalGuiSeverity Empty = new SystemJournalGuiSeverity(System.Guid.Empty, string.Empty);
        /// <summary>
        /// Создает экземпляр класса SystemJournalGuiSeverity c локализованным строковым идентификатором.
        /// </summary>
        /// <param name="localizedName"></param>
        public SystemJournalGuiSeverity(string localizedName)
            : this(System.Guid.NewGuid(), localizedName)
        { }

        /// <summary>
        /// private конструктор
        /// </summary>
        /// <param name="id">GUID критерия важности события</param>
        /// <param name="localizedName">Локализованный строковый идентификатор</param>
        private SystemJournalGuiSeverity(System.Guid id, string localizedName)
        {
            Id = id;
            // LocalizedName stays settable after construction, but Id never changes.
            LocalizedName = localizedName;
        }

        public System.Guid Id { get; private set; }
    }

}
