using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace DRAREREX.Application.LicenseTool.Pages
{
    /// <summary>
    /// Represent base class of the pages which used to be stored at the Licese wizard view.
    /// </summary>
    public class BasePage : UserControl, DRAREREX.Application.LicenseTool.Contracts.IPage
    {
        #region constants
        
        /// <summary>
        /// Header property name constant
        /// </summary>
        public const string HEADER_PROPERTY_NAME = "Header";

        /// <summary>
        /// Header desctiption property name constant
        /// </summary>
        public const string DESCRIPTION_PROPERTY_NAME = "HeaderDescription";

        /// <summary>
        /// License type property name constant
        /// </summary>
        public const string LICENSETYPE_PROPERTY_NAME = "LicenseType";
        
        /// <summary>
        /// IsValid property name constant
        /// </summary>
        public const string IS_VALID_PROPERTY_NAME = "IsValid";

        /// <summary>
        /// Is last page of the license wizard view constant.
        /// </summary>
        public const string IS_FINISH_PAGE_PROPERTY_NAME = "IsFinishPage";

        /// <summary>
        /// Is next page available constant
        /// </summary>
        public const string IS_NEXT_PAGE_AVAILABLE_PROPERTY_NAME = "IsNextPageAvailable";

        /// <summary>
        /// Is previous page available constant
        /// </summary>
        public const string IS_PREVIOUS_PAGE_AVAILABLE_PROPERTY_NAME = "IsPreviousPageAvailable";

        /// <summary>
        /// Is cancel available constant
        /// </summary>
        public const string IS_CANCEL_AVAILABLE_PROPERTY_NAME = "IsCancelAvailable";

        #endregion
        
        /// <summary>
        /// Header field.
        /// </summary>
        private string _header;
        
        /// <summary>
        /// Field of header description
        /// </summary>
        private string _description;

        /// <summary>
        /// Field of IsFinish page flag
        /// </summary>
        private bool _isFinishPage;

        /// <summary>
        /// IsNextPageAvailable field
        /// </summary>
        private bool _isNextPageAvailable;

        /// <summary>
        /// IsPreviousPageAvailable field
        /// </summary>
        private bool _isPreviousPageAvailable;

        /// <summary>
        /// IsCancelAvailable field
        /// </summary>
        private bool _isCancelAvailable;

        /// <summary>
        /// License type field
        /// </summary>
        private string _licenseType;

        #region events

        /// <summary>
        /// Property changed event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Represent NextPageRequested event
        /// </summary>
        public event EventHandler NextPageRequested;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        protected BasePage()
        {
            // Goes through the Header setter, so a subscriber cannot exist yet and no
            // PropertyChanged reaches anyone; the wizard still sees this default header when it
            // binds the page.
            Header = DRAREREX.Framework.UI.LocalizableResources.StringResources.
                                                        LicenseTool_Header;
            // Starts empty instead of null so the license type label bound to this property shows
            // an empty text until a page sets a type.
            _licenseType = string.Empty;
        }

        #region properties

        /// <summary>
        /// Header property getter and setter.
        /// </summary>
        public string Header
        {
            get
            {
                return _header;
            }

            set
            {
                // Raising only on a real change keeps the wizard from recomputing button states
                // and rebinding labels for repeated equal assignments.
                if (_header != value)
                {
                    _header = value;
                    OnPropertyChanged(HEADER_PROPERTY_NAME);
                }
            }
        }


        /// <summary>
        /// Header description property getter and setter.
        /// </summary>
        public string HeaderDescription
        {
            get
            {
                return _description;
            }

            set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged(DESCRIPTION_PROPERTY_NAME);
                }
            }
        }

        /// <summary>
        /// License type property getter and setter.
        /// </summary>
        public string LicenseType
        {
            get
            {
                return _licenseType;
            }

            set
            {
                if (_licenseType != value)
                {
                    // The wizard binds its license type label to this property by name, so the
                    // name passed below must stay equal to LICENSETYPE_PROPERTY_NAME.
                    _licenseType = value;
                    OnPropertyChanged(LICENSETYPE_PROPERTY_NAME);
                }
            }
        }

        /// <summary>
        /// IsFinishPage property getter and setter.
        /// </summary>
        public bool IsFinishPage
        {
            get
            {
                return _isFinishPage;
            }

            set
            {
                if (_isFinishPage != value)
                {
                    _isFinishPage = value;
                    // The wizard listens for this name, along with the next, previous and cancel
                    // names, to refresh its buttons; renaming a constant silently stops that
                    // refresh.
                    OnPropertyChanged(IS_FINISH_PAGE_PROPERTY_NAME);
                }
            }
        }


        /// <summary>
        /// IsNextPageAvailable property getter and setter.
        /// </summary>
        public bool IsNextPageAvailable
        {
            get
            {
                return _isNextPageAvailable;
            }

            set
            {
                if (_isNextPageAvailable != value)
                {
                    _isNextPageAvailable = value;
                    OnPropertyChanged(IS_NEXT_PAGE_AVAILABLE_PROPERTY_NAME);
                }
            }
        }


        /// <summary>
        /// IsPreviousPageAvailable property getter and setter.
        /// </summary>
        public bool IsPreviousPageAvailable
        {
            get
            {
                return _isPreviousPageAvailable;
            }

            set
            {
                if (_isPreviousPageAvailable != value)
                {
                    _isPreviousPageAvailable = value;
                    OnPropertyChanged(IS_PREVIOUS_PAGE_AVAILABLE_PROPERTY_NAME);
                }
            }
        }


        /// <summary>
        /// IsCancelAvailable property getter and setter.
        /// </summary>
        public bool IsCancelAvailable
        {
            get
            {
                return _isCancelAvailable;
            }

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
        /// Content property getter.
        /// </summary>
        public Control Content
        {
            get
            {
                // The page is its own view: the wizard docks and hosts this same instance inside
                // its page container.
                return this;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Send notification about changing property.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Without a subscriber nothing is raised; a page only has one after the wizard has
            // shown it.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, 
                                new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Notify if next page request.
        /// </summary>
        protected void OnNextPageRequested()
        {
            if (NextPageRequested != null)
            {
                NextPageRequested(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Implement toNextPage page action.
        /// </summary>
        public void ToNextPage()
        {
            // Lets a page move on by itself, for example after its own work completes, going
            // through the same path as the Next button.
            OnNextPageRequested();
        }

        #endregion
    }
}
