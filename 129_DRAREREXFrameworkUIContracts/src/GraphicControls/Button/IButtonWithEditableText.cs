namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Button
{
    /// <summary>
    /// Интерфейс кнопки, содержащей редактируемый текст
    /// </summary>
    public interface IButtonWithEditableText : ISimpleButton
    {
        /// <summary>
        /// When false, the text cannot be edited.
        /// </summary>
        bool CanEditText { get; }

        /// <summary>
        /// Applies layout limits to the editor control placed over the button text.
        /// </summary>
        void SetTextEditorConstraints(IGraphicControl editor);
    }
}
