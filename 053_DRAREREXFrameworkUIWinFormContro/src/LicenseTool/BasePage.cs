/*
 * A base class for wizard pages. It holds the header, description, licence type and navigation
 * flags, and raises PropertyChanged with the matching name constant only when a value really
 * changes, so a host can bind to these properties by name. Subclasses ask the host to advance or
 * close by raising NextPageRequested or CloseRequested through ToNextPage and RequestClose. A new
 * page starts with the localized header and Next enabled; Finish, Previous and Cancel start false.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using ILog = DRAREREX.Framework.BaseUtils.Logging.ILogger;

namespace DRAREREX.Framework.UI.WinFormControls.LicenseTool
{
  public class BasePage : UserControl, Utility.Wizard.Contracts.IPage, System.ComponentModel.INotifyPropertyChanged
  {
    public const string HEADER_PROPERTY_NAME = "Header";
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
    /// The expression is evaluated on every access, so each use asks for a new logger bound to this
    /// page.
    /// </summary>
    protected ILog Log { get { return BaseUtils.Logging.Log.WithContext(this); } }

    protected BasePage()
    {
      // Assigned through the property, so the change notification code runs, though nothing can be
      // subscribed this early.
      Header = StringResources.LicenseTool_Header;
      // Set on the field directly so that no PropertyChanged event is raised during construction.
      _isNextPageAvailable = true;
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    public event EventHandler NextPageRequested;
    public event EventHandler CloseRequested;

    #region IPage Members

    public string Header
    {
      get { return _header; }
      set
      {
        // Assigning an equal value returns early, so bound listeners are not notified again and
        // cannot loop on an echoed value. The same guard appears in every setter here.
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
    /// The page is its own view, so a host shows the page control itself.
    /// </summary>
    public Control Content
    {
      get { return this; }
    }

    /// <summary>
    /// propertyName is one of the constants above, and bindings must use those exact strings. The
    /// event is raised through CallHelper.
    /// </summary>
    protected void OnPropertyChanged(string propertyName)
    {
      CallHelper.Call(PropertyChanged, this, propertyName);
    }

    protected void OnNextPageRequested()
    {
      CallHelper.Call(NextPageRequested, this);
    }

    protected void OnCloseRequested()
    {
      CallHelper.Call(CloseRequested, this);
    }

    /// <summary>
    /// Only forwards to OnCloseRequested, raising CloseRequested with this page as sender.
    /// </summary>
    protected void RequestClose()
    {
      OnCloseRequested();
    }

    /// <summary>
    /// Public, so code outside the page can raise NextPageRequested as if the page asked for it.
    /// </summary>
    public void ToNextPage()
    {
      OnNextPageRequested();
    }
    #endregion

    /// <summary>
    /// The licence type the wizard shows beside the header (bound by this name).
    /// </summary>
    public const string LICENSETYPE_PROPERTY_NAME = "LicenseType";

    /// <summary>
    /// Starts as an empty string, not null. Assigning null therefore counts as a change and raises
    /// the event.
    /// </summary>
    private string _licenseType = string.Empty;

    public string LicenseType
    {
      get { return _licenseType; }
      set
      {
        if (_licenseType == value)
        {
          return;
        }

        _licenseType = value;

        OnPropertyChanged(LICENSETYPE_PROPERTY_NAME);
      }
    }
  }
}
