using DRAREREX.Framework.UI.Utility;
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.Views
{
    /// <summary>
    /// One editable property line inside a rule view; optional properties can be switched off
    /// through IsUsed.
    /// </summary>
    public interface IRulePropertyView : ISupportEditingStatus
    {
        event System.EventHandler PropertyValueChanged;
        /// <summary>
        /// The view passes itself in the event data so the owner knows which property to remove.
        /// </summary>
        event Framework.Utility.DataEventHandler<IRulePropertyView> RemovePropertyRequested;

        string Title { get; set; }
        string Description { get; set; }

        string TextValue { get; }

        bool IsOptional { get; }
        bool IsUsed { get; set; }
        bool IsAvailable { get; set; }

        /// <summary>
        /// IsValid and IsDefaultValue are read-only, so the view decides them from its current
        /// input.
        /// </summary>
        bool IsValid { get; }
        bool IsDefaultValue { get; }
         /// <summary>
        /// Обновляет состояние свойства в зависимости от того, были ли внесены
        /// изменения или нет.
        /// </summary>
        /// <param name="isChanged">Признак, что внесены изменения</param>
        void UpdateEditingStatus(bool isChanged);
    }
}
