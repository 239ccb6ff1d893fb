/*
 * A wizard page with two numeric fields, one for a terabyte limit and one for a camera count,
 * whose header and label texts come from localized resources. Each setter raises the value to at
 * least 1 and makes it both the field's minimum and its current value, so the user can raise the
 * number but not go below what was set.
 */
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.LicenseTool;

namespace DRAREREX.Application.LicenseTool.Pages
{
  public partial class ObvetixStartLicenseRestrictionPage : BasePage
  {
    public ObvetixStartLicenseRestrictionPage()
    {
      InitializeComponent();
      Header = StringResources.LicenseTool_LanriNixStartLicenseRestrictionsPageHeader;
      HeaderDescription = StringResources.LicenseTool_LanriNixStartLicenseRestrictionsPageDescription;

      _labelCountOfTerabytes.Text = StringResources.LicenseTool_LanriNixStartCountOfTerabytes;
      _labelCountOfCameras.Text = StringResources.LicenseTool_LanriNixStartCountOfCameras;
    }

    public int RestrictionInTerabytes
    {
      get => (int)_numericUpDownCountOfTerabytes.Value;
      set
      {
        var validValue = value;

        // Zero or a negative number becomes 1; for example, -3 gives a minimum of 1 and a value of
        // 1.
        if (validValue < 1)
        {
          validValue = 1;
        }

        // The minimum is set before the value, so the new value is never below the field's minimum
        // when it is assigned.
        _numericUpDownCountOfTerabytes.Minimum = validValue;
        _numericUpDownCountOfTerabytes.Value = validValue;
      }
    }

    public int RestrictionInCameras
    {
      get => (int)_numericUpDownCountOfCameras.Value;
      set
      {
        var validValue = value;

        if (validValue < 1)
        {
          validValue = 1;
        }

        _numericUpDownCountOfCameras.Minimum = validValue;
        _numericUpDownCountOfCameras.Value = validValue;
      }
    }
  }
}
