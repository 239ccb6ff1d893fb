/*
 * Base user control for backup wizard pages; each page is also its own content. Every setter
 * stores a new value and raises PropertyChanged with the matching name constant, but only when the
 * value differs. The wizard view uses these events for its header label bindings and to work out
 * its buttons. A new page starts with the default backup header, next allowed and every other flag
 * off. Protected helpers raise NextPageRequested and CloseRequested. ListServerItemCheck keeps the
 * first entry of a checked list in step with the others.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Utility.Wizard.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls.BackupTool.Pages
{
    public class BasePage : System.Windows.Forms.UserControl, IPage, INotifyPropertyChanged
    {
        // Backup Tool constants
        public const string HEADER_PROPERTY_NAME = "Header";
        /// <summary>
        /// These strings must match the property names below, since the view binds to them and
        /// filters PropertyChanged by them.
        /// </summary>
        public const string DESCRIPTION_PROPERTY_NAME = "HeaderDescription";
        public const string IS_FINISH_PAGE_PROPERTY_NAME = "IsFinishPage";
        public const string IS_NEXT_PAGE_AVAILABLE_PROPERTY_NAME = "IsNextPageAvailable";
        public const string IS_PREVIOUS_PAGE_AVAILABLE_PROPERTY_NAME = "IsPreviousPageAvailable";
        public const string IS_CANCEL_AVAILABLE_PROPERTY_NAME = "IsCancelAvailable";
        private string _header;
        private string _description;
        private bool _isFinishPage;
        private bool _isNextPageAvailable;
        private bool _isPreviousPageAvailable;
        private bool _isCancelAvailable;
        
        /// <summary>
        /// The wizard view reads this only on a finish page: false hides its continue button.
        /// </summary>
        public bool ShowContinueButton { get; set; } = true;
        
        /// <summary>
        /// Built on each access from Log.WithContext with this page.
        /// </summary>
        protected ILogger Log
        {
            get { return Framework.BaseUtils.Logging.Log.WithContext(this); }
        }

        /// <summary>
        /// Next is allowed from the start. The field is set directly, so no event is raised; the
        /// header setter does raise one, but nothing is subscribed yet.
        /// </summary>
        protected BasePage()
        {
            Header = StringResources.BackupTool_Header;
            _isNextPageAvailable = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler NextPageRequested;
        public event EventHandler CloseRequested;

        /// <summary>
        /// The equality check in this and every other setter keeps a repeated assignment from
        /// raising PropertyChanged, so subscribers see only real changes.
        /// </summary>
        public string Header
        {
            get { return _header; }
            set
            {
                if (_header == value)
                {
                    return;
                }
                _header = value;
                OnPropertyChanged(HEADER_PROPERTY_NAME);
            }
        }

        public string HeaderDescription
        {
            get { return _description; }
            set
            {
                if (_description == value)
                {
                    return;
                }
                _description = value;
                OnPropertyChanged(DESCRIPTION_PROPERTY_NAME);
            }
        }

        public bool IsFinishPage
        {
            get { return _isFinishPage; }
            set
            {
                if (_isFinishPage == value)
                {
                    return;
                }
                _isFinishPage = value;
                OnPropertyChanged(IS_FINISH_PAGE_PROPERTY_NAME);
            }
        }

        public bool IsNextPageAvailable
        {
            get { return _isNextPageAvailable; }
            set
            {
                if (_isNextPageAvailable == value)
                {
                    return;
                }
                _isNextPageAvailable = value;
                OnPropertyChanged(IS_NEXT_PAGE_AVAILABLE_PROPERTY_NAME);
            }
        }

        public bool IsPreviousPageAvailable
        {
            get { return _isPreviousPageAvailable; }
            set
            {
                if (_isPreviousPageAvailable == value)
                {
                    return;
                }
                _isPreviousPageAvailable = value;
                OnPropertyChanged(IS_PREVIOUS_PAGE_AVAILABLE_PROPERTY_NAME);
            }
        }

        public bool IsCancelAvailable
        {
            get { return _isCancelAvailable; }
            set
            {
                if (_isCancelAvailable == value)
                {
                    return;
                }
                _isCancelAvailable = value;
                OnPropertyChanged(IS_CANCEL_AVAILABLE_PROPERTY_NAME);
            }
        }

        /// <summary>
        /// Just cast Self
        /// </summary>
        public Control Content
        {
            get { return this; }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            CallHelper.Call(PropertyChanged, this, propertyName);
        }
        /// <summary>
        /// The wizard view treats this request like a click on next.
        /// </summary>
        protected void OnNextPageRequested()
        {
            CallHelper.Call(NextPageRequested, this);
        }
        /// <summary>Call to request closing of wizard</summary>
        protected void OnCloseRequested()
        {
            CallHelper.Call(CloseRequested, this);
        }
        /// <summary>Call to request closing of wizard</summary>
        protected void RequestClose()
        {
            OnCloseRequested();
        }
        /// <summary>
        /// Just another alias to the OnNextPageRequested()
        /// WARNING: RENAME OnNextPageRequested() INTO THIS METHOD OF PAGE WOUD BE CONFUSING
        /// </summary>
        public void ToNextPage()
        {
            OnNextPageRequested();
        }

        /// <summary>
        /// The first item acts as an entry for all the others: changing it to checked or unchecked
        /// applies that state to every other item. Any other change sets the first item from how
        /// many of the others are checked: all gives Checked, none gives Unchecked, and anything
        /// else gives Indeterminate. For example, 2 of 3 gives Indeterminate. The optional action
        /// then runs with the list.
        /// </summary>
        protected void ListServerItemCheck(ItemCheckEventArgs e,  CheckedListBox listServers, Action<CheckedListBox> action = null)
        {
            if (e.Index == 0 && e.NewValue != CheckState.Indeterminate)
            {
                for (var i = 1; i < listServers.Items.Count; i++)
                {
                    listServers.SetItemCheckState(i, e.NewValue);
                }
            }
            else
            {
                // ItemCheck fires before the new state is stored, so the count is taken inside the
                // call passed to CallHelper.AsyncInvoke rather than here.
                CallHelper.AsyncInvoke(() =>
                {
                    // The first item is subtracted because CheckedItems includes it when it is
                    // checked.
                    var checkCount = listServers.CheckedItems.Count - (listServers.GetItemChecked(0) ? 1 : 0);
                    var state = checkCount == listServers.Items.Count - 1 ? CheckState.Checked : checkCount == 0 ? CheckState.Unchecked : CheckState.Indeterminate;
                    // If this changes the first item's state, ItemCheck fires again with index 0;
                    // Checked or Unchecked then reapplies the same state to the others, and
                    // Indeterminate leaves them alone.
                    listServers.SetItemCheckState(0, state);
                    if (action != null)
                        action(listServers);
                });
            }
        }
    }
}
