/*
 * Base wizard page: a UserControl that is itself the page content and exposes four bool flags for
 * finish, next, previous and cancel. Each flag setter raises PropertyChanged only when the value
 * actually changes, passing that property's name. Subclasses ask to move on with
 * OnNextPageRequested, and Close raises CloseRequested.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DRAREREX.Framework.Utility;


namespace DRAREREX.Framework.UI.Utility.Wizard
{
    public class AbstractPage : UserControl, Contracts.IPage, INotifyPropertyChanged
    {
        /// <summary>
        /// These strings must match the property names exactly, because they are the names
        /// PropertyChanged reports.
        /// </summary>
        private const string IS_FINISH_PAGE_PROPERTY_NAME = "IsFinishPage";
        private const string IS_NEXT_PAGE_AVAILABLE_PROPERTY_NAME = "IsNextPageAvailable";
        private const string IS_PREVIOUS_PAGE_AVAILABLE_PROPERTY_NAME = "IsPreviousPageAvailable";
        private const string IS_CANCEL_AVAILABLE_PROPERTY_NAME = "IsCancelAvailable";

        private bool _isFinishPage;
        private bool _isNextPageAvailable;
        private bool _isPreviousPageAvailable;
        private bool _isCancelAvailable;

        /// <summary>
        /// Protected, so pages are created only through subclasses.
        /// </summary>
        protected AbstractPage()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #region IPage Members

        public bool IsFinishPage
        {
            get { return _isFinishPage; } 
            set
            {
                // Assigning the current value again raises no event.
                if (_isFinishPage != value)
                {
                    _isFinishPage = value;
                    OnPropertyChanged(IS_FINISH_PAGE_PROPERTY_NAME);
                }
            }
        }

        public bool IsNextPageAvailable
        {
            get { return _isNextPageAvailable; }
            set
            {
                if (_isNextPageAvailable != value)
                {
                    _isNextPageAvailable = value;
                    OnPropertyChanged(IS_NEXT_PAGE_AVAILABLE_PROPERTY_NAME);
                }
            }
        }

        public bool IsPreviousPageAvailable
        {
            get { return _isPreviousPageAvailable; }
            set
            {
                if (_isPreviousPageAvailable != value)
                {
                    _isPreviousPageAvailable = value;
                    OnPropertyChanged(IS_PREVIOUS_PAGE_AVAILABLE_PROPERTY_NAME);
                }
            }
        }

        public bool IsCancelAvailable
        {
            get { return _isCancelAvailable; }
            set
            {
                if (_isCancelAvailable != value)
                {
                    _isCancelAvailable = value;
                    OnPropertyChanged(IS_CANCEL_AVAILABLE_PROPERTY_NAME);
                }
            }
        }

        /// <summary>
        /// Returns the control itself, so the page is its own content.
        /// </summary>
        public Control Content
        {
            get { return this; }
        }

        #endregion

        /// <summary>
        /// Raises PropertyChanged through CallHelper with this page as the sender.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            CallHelper.Call(PropertyChanged, this, propertyName);
        }

        public event EventHandler NextPageRequested;

        public void Close()
        {
            CallHelper.Call(this, CloseRequested);
        }

        /// <summary>
        /// For subclasses: raises NextPageRequested with this page as the sender.
        /// </summary>
        protected void OnNextPageRequested()
        {
            CallHelper.Call(NextPageRequested, this);
        }

        public event EventHandler CloseRequested;
    }
}
