using System;
using System.Collections;
using System.Collections.Specialized;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ListView
{
    internal class VirtualDataManager
    {
        #region Fields
        private readonly INotifyCollectionChanged _dataSource;

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the list managed by this instance changes.
        /// </summary>
        public event EventHandler<System.ComponentModel.ListChangedEventArgs> ListChanged;

        /// <summary>
        /// Occurs when the position controlled by this instance changes.
        /// </summary>
        public event EventHandler PositionChanged;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualDataManager" /> class.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        public VirtualDataManager(Object dataSource)
        {
            // Only sources that raise CollectionChanged are accepted. Any other source is rejected
            // through Guard.
            _dataSource = dataSource as INotifyCollectionChanged;

            if (_dataSource == null)
            {
                Guard.ThrowValueNotSupported(dataSource, "dataSource");
                return;
            }

            // The subscription is never removed, so the source keeps this manager alive for as
            // long as the source lives.
            _dataSource.CollectionChanged += dataSource_CollectionChanged;
        }

        private void dataSource_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            // Replace is reported as ItemChanged at the new starting index.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Replace:
                    CallHelper.Call(this, ListChanged, new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, e.NewStartingIndex));
                    break;
                case NotifyCollectionChangedAction.Add:
                    CallHelper.Call(this, ListChanged, new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemAdded, e.NewStartingIndex));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    CallHelper.Call(this, ListChanged, new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemDeleted, e.OldStartingIndex));
                    break;
                case NotifyCollectionChangedAction.Move:
                    // ListChangedEventArgs takes the new index first and the old index second.
                    CallHelper.Call(this, ListChanged, new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemMoved, e.NewStartingIndex, e.OldStartingIndex));
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // After a reset the position moves to the first item, or to -1 when the list
                    // is empty. No PositionChanged is raised for this.
                    _position = Count == 0 ? -1 : 0;
                    
                    CallHelper.Call(this, ListChanged, new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.Reset, _position));
                    break;
            }

        }

        /// <summary>
        /// Gets the number of rows managed by this instance.
        /// </summary>
        /// <returns>The number of rows managed by this instance.</returns>
        public Int32 Count
        {
            get
            {
                var dataSource = _dataSource as ICollection;

                // A source that is not an ICollection reports 0 rows, so Position can never be set
                // for it.
                return dataSource == null ? 0 : dataSource.Count;
            }
        }

        private Int32 _position = -1;

        /// <summary>
        /// Gets or sets the current position in the list managed by this instance.
        /// </summary>
        /// <returns>The current position in the list managed by this instance.</returns>
        public Int32 Position
        {
            get
            {
                return _position;
            }
            set
            {
                // Values outside the range 0 to Count - 1 are ignored without any error. An
                // accepted value raises PositionChanged even if it equals the current position.
                if (value >= 0 && value < Count)
                {
                    _position = value;

                    var positionChanged = PositionChanged;
                    if (positionChanged != null)
                    {
                        positionChanged(this, EventArgs.Empty);   
                    }
                }
            }
        }
    }
}
