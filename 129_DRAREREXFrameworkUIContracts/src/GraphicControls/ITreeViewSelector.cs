namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
    using DynamicData;
    using System.Drawing;
    using DRAREREX.BusinessLayer.Contracts.Folder;
    using GraphicControls.Widget;
    using Framework.Utility;
    using System;

    /// <summary>
    /// Such control switches trees.
    /// </summary>
    public partial interface ITreeViewSelector : IWidget
    {
        /// <summary>
        /// Occurs when the selected node has been changed.
        /// </summary>
        event DataEventHandler<bool> SelectedNodeChanged;
        /// <summary>
        /// Occurs when tree view gets its visibility. 
        /// It doesn't mean it has been displayed. Parent visibility is important too.
        /// </summary>
        event EventHandler TreeViewVisibleChanged;
        /// <summary>
        /// Occurs when the selected text is changed.
        /// </summary>
        event EventHandler<SetSelectedTextEventArgs> SetSelectedText;
        /// <summary>
        /// Gets or sets selected folder.
        /// </summary>
        IFolder SelectedFolder { get; set; }
        /// <summary>
        /// Gets value that indicates whether the selected folder is sub folder or not.
        /// </summary>
        bool IsSubFolderSelected { get; }
        /// <summary>
        /// Gets a value that indicates whether the TreeViewSelector is visible or not.
        /// </summary>
        bool IsTreeViewVisible { get; }
        /// <summary>
        /// Gets or sets the maximum size of the tree view.
        /// </summary>
        Size MaximumTreeViewSize { get; set; }
        /// <summary>
        /// Gets or sets the minimum size of the tree view.
        /// </summary>
        Size MinimumTreeViewSize { get; set; }

        /// <summary>
        /// Gets the folder nested count.
        /// </summary>
        /// <returns></returns>
        int GetNodesCount();

        /// <summary>
        /// Sets the folders.
        /// </summary>
        /// <param name="rootFolders">The root folders.</param>
        void SetFolders(IObservableCache<IFolder, string> rootFolders);

    }
}
