/*
 * A vertical toolbar of four skinned buttons (add, remove, edit and ok) placed with a
 * SpringLayout. Enabled flags and click events are forwarded straight to the buttons. The edit and
 * ok buttons share one slot at the bottom, and IsOkButtonVisible switches between them. Each
 * button resizes to its normal background image when its skin is applied, and the toolbar
 * re-applies its constraints and padding whenever its own skin is applied.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TelemetryPanel;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility.DependencyInjector;
using LocalizableResource = DRAREREX.Framework.UI.LocalizableResources.StringResources;

namespace DRAREREX.Framework.UI.GraphicControls.TelemetryPanel;

public sealed class TelemetryPresetToolbar : Widget.Widget, ITelemetryPresetToolbar
{
    #region Constructors

    public TelemetryPresetToolbar(string skinId, IGraphicControlsFactory controlsFactory, IGraphicControlRenderer renderer)
        : base(skinId, renderer, controlsFactory.LayerFactory)
    {
        _style = new TelemetryPresetToolbarStyle();

        var layout = new SpringLayout();
        Layout = layout;

        _addButton = controlsFactory.CreateSimpleButton(ADD_SIMPLE_BUTTON_SKIN_ID);
        _addButton.SkinApplied += buttons_OnSkinApplied;
        _addButton.ToolTipInfo.Title = LocalizableResource.PTZPresetToolbar_AddButton_ToolTip;
        Controls.Add(_addButton);

        _removeButton = controlsFactory.CreateSimpleButton(REMOVE_SIMPLE_BUTTON_SKIN_ID);
        _removeButton.SkinApplied += buttons_OnSkinApplied;
        _removeButton.ToolTipInfo.Title = LocalizableResource.PTZPresetToolbar_RemoveButton_ToolTipTitle;
        Controls.Add(_removeButton);

        _editButton = controlsFactory.CreateSimpleButton(EDIT_SIMPLE_BUTTON_SKIN_ID);
        _editButton.ToolTipInfo.Title = LocalizableResource.PTZPresetToolbar_EditButton_ToolTipTitle;
        _editButton.SkinApplied += buttons_OnSkinApplied;
        Controls.Add(_editButton);

        _okButton = controlsFactory.CreateSimpleButton(OK_SIMPLE_BUTTON_SKIN_ID);
        _okButton.Text = "Ok";
        _okButton.Name = OK_BUTTON_NAME;
        _okButton.SkinApplied += buttons_OnSkinApplied;
        // Ok starts hidden because it occupies the same bottom position as the edit button.
        _okButton.IsVisible = false;
        Controls.Add(_okButton);

        realignChildControls();
    }

    #endregion

    #region Public properties

    public bool IsRemoveButtonEnabled
    {
        get => _removeButton.IsEnabled;
        set => _removeButton.IsEnabled = value;
    }

    public bool IsAddButtonEnabled
    {
        get => _addButton.IsEnabled;
        set => _addButton.IsEnabled = value;
    }

    public bool IsEditButtonEnabled
    {
        get => _editButton.IsEnabled;
        set => _editButton.IsEnabled = value;
    }

    public bool IsOkButtonVisible
    {
        get => _okButton.IsVisible;
        // Always shows exactly one of the two buttons, either ok or edit.
        set
        {
            _okButton.IsVisible = value;
            _editButton.IsVisible = !value;
        }
    }

    #endregion

    #region Events

    /// <summary>
    /// These accessors subscribe handlers directly to the button's Click, so handlers receive the
    /// button, not the toolbar, as sender.
    /// </summary>
    public event EventHandler AddButtonClicked
    {
        add => _addButton.Click += value;
        remove => _addButton.Click -= value;
    }

    public event EventHandler RemoveButtonClicked
    {
        add => _removeButton.Click += value;
        remove => _removeButton.Click -= value;
    }

    public event EventHandler EditButtonClicked
    {
        add => _editButton.Click += value;
        remove => _editButton.Click -= value;
    }

    public event EventHandler OkButtonClicked
    {
        add => _okButton.Click += value;
        remove => _okButton.Click -= value;
    }

    #endregion

    /// <summary>
    /// Replacing the style does not re-layout. Its padding takes effect at the next
    /// realignChildControls, which runs from the constructor or OnSkinApplied.
    /// </summary>
    public TelemetryPresetToolbarStyle Style
    {
        get => _style;
        set => _style = value;
    }

    /// <summary>
    /// Resolves IResourceManager through the service locator on each skin application and sets the
    /// button size to that of its NormalBackgroundImage resource. Senders that are not
    /// ISimpleButton are ignored.
    /// </summary>
    private static void buttons_OnSkinApplied(object sender, EventArgs e)
    {
        if (sender is ISimpleButton button)
        {
            var resourceManager = ServiceLocator.GetInstance<IResourceManager>();
            button.Size = resourceManager.GetResourceSize(button.SimpleButtonStyle.NormalBackgroundImage);
        }
    }

    protected override void OnSkinApplied()
    {
        realignChildControls();
        base.OnSkinApplied();
    }

    /// <summary>
    /// Requires Layout to still be the SpringLayout set in the constructor, otherwise the cast
    /// fails. All buttons align left. Add is at the top, remove is 2 px below add, and edit and ok
    /// have their bottoms 5 px above the toolbar's bottom edge.
    /// </summary>
    private void realignChildControls()
    {
        var layout = (SpringLayout) Layout;

        Padding = _style.ToolbarPadding;

        layout.SetConstraint(Edge.Left, _addButton, 0, Edge.Left, this);
        layout.SetConstraint(Edge.Top, _addButton, 0, Edge.Top, this);

        layout.SetConstraint(Edge.Left, _removeButton, 0, Edge.Left, this);
        layout.SetConstraint(Edge.Top, _removeButton, 2, Edge.Bottom, _addButton);

        layout.SetConstraint(Edge.Left, _editButton, 0, Edge.Left, this);
        layout.SetConstraint(Edge.Bottom, _editButton, -5, Edge.Bottom, this);

        layout.SetConstraint(Edge.Left, _okButton, 0, Edge.Left, this);
        layout.SetConstraint(Edge.Bottom, _okButton, -5, Edge.Bottom, this);
    }
    
    public const string ADD_SIMPLE_BUTTON_SKIN_ID = "{42C9A30F-90BA-4d20-ABD9-A3E48ABD4DDE}";
    public const string REMOVE_SIMPLE_BUTTON_SKIN_ID = "{CEFFA70E-CCA7-4512-B23A-D519AEA8D2E3}";
    public const string EDIT_SIMPLE_BUTTON_SKIN_ID = "{BDA04715-A091-4f79-8D7F-534BB871F5F1}";
    public const string OK_SIMPLE_BUTTON_SKIN_ID = "{589F020B-5F73-4FD8-84FA-15E386AD4E7E}";

    public const string OK_BUTTON_NAME = "TelemetryPresetToolbarOkButton";
    
    #region Private fields
    private readonly ISimpleButton _addButton;
    private readonly ISimpleButton _removeButton;
    private readonly ISimpleButton _editButton;
    private readonly ISimpleButton _okButton;
    private TelemetryPresetToolbarStyle _style;
    #endregion
}
