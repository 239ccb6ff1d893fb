/*
 * Declares the tree-based configuration dialog. It receives displayable objects through Bind as a
 * stream of change sets and raises selection, apply, cancel, reset and tree-updated events. A
 * controller uses it to refresh node text and status, progress, the context menu and button
 * availability.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    using System;
    using System.Windows.Forms;

    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.Utility;

    public interface IConfigurationDialogWithDisplayableObjects : IConfigurationDialog
    {
        #region Events

        event EventHandler ApplyClicked;

        event EventHandler CancelClicked;

        event EventHandler<ResetConfigurationEventArgs> ResetConfiguration;

        event EventHandler TreeUpdated;
        
        #endregion Event Declarations

        /// <summary>
        /// An observable of bool, unlike the settable plain IsApplyingChangesInProgress flag below
        /// it.
        /// </summary>
        IObservable<bool> InProgress { get; }

        IDisplayableObject SelectedObject { get; }
        
        #region Control Properties

        bool IsApplyingChangesInProgress { get; set; }
        ISameObjectCollectionControl SameObjectCollectionControl { get; }
        event EventHandler   SameControlVisibilityChangeRequest; 

        #endregion Control Properties

        /// <summary>
        /// Setting visibility of same button
        /// </summary>
        void SetSameButtonVisibility(bool isVisible);

        void UpdateEditingStatus(EditingStatus editingStatus);

        void SelectDisplayableObject(IDisplayableObject objectToSelect);

        event DataEventHandler<IDisplayableObject> DisplayableObjectSelected;

        event DataEventHandler<IDisplayableObject> DisplayableObjectSelecting;

        void UpdateNodeText(IDisplayableObject displayableObject);

        void UpdateNodeStatus(IDisplayableObject displayableObject);

        void SetToolTipAvailability(bool isToolTipAvailable);

        void SetEditorControlAvailability(bool enabled);

        void UpdateProgressBar(int percent);

        void UpdateTree();

        /// <summary>
        /// Each incoming change set is sorted, keyed by Guid and carries a ParentId, as
        /// IDisplayableObjectChangeSet declares.
        /// </summary>
        void Bind(IObservable<IDisplayableObjectChangeSet> source);

        void SetContextMenu(ContextMenuStrip menu);

        void SetObjectRemoveEnabled(bool value);

        void SetObjectResetEnabled(bool value);

        void InitializeObjectState();
    }
}
