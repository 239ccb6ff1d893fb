/*
 * Declares a drop-down list view bound to a component data source, with an optional filter
 * predicate. It keeps the picked value as a string and raises Closed when a pick should close the
 * drop-down.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    using System;

    using BusinessLayer.Contracts;
    using BusinessLayer.Contracts.Configuration;
    using BusinessLayer.Contracts.Domain.Component;
    using Pickers;

    public interface ILazyLoadListView : IWinFormsControl, IDisposable, IDropDownUI
    {
        #region Properties

        string SelectedValue { get; set; }

        bool AddNotSelectedItem { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the user has picked an item and the drop-down should close.
        /// </summary>
        event EventHandler<Utility.PropertyGridCustomization.CloseEventArgs> Closed;

        #endregion

        #region Methods

        /// <summary>
        /// predicate is optional and defaults to null.
        /// </summary>
        void Bind(IComponentDataSource dataSource, Func<IBaseComponent, bool> predicate = null);

        #endregion
    }
}
