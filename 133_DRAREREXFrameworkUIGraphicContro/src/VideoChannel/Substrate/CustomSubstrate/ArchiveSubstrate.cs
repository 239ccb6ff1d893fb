/*
 * Overlays a video channel with archive tools: a rollback toolbar pinned bottom-left, a button
 * that jumps to the alert, a caption with the alert initiator, and an externally supplied bottom
 * toolbar to the right of the rollback toolbar. CreateToolbarElements builds the rollback toolbar
 * and both buttons, and AddCustomContainers then installs the bottom toolbar. Activate sets
 * visibility from the channel state, calls the base class, and refreshes the alert time on the
 * timeline. Every position is kept in the shared SpringLayout by setConstraintsToBottomToolbar,
 * which runs again on activation, when a bottom toolbar is added and whenever the search button's
 * visibility changes.
 */
namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate.CustomSubstrate;

using global::System;
using global::System.Diagnostics.CodeAnalysis;
using global::System.Drawing;
using global::System.Linq;
using global::System.Windows.Forms;

using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate.ArchiveToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.Utility;

/// <summary>
/// Класс наложения на видео-канал, содержащий инструментарий по работе с архивом.
/// </summary>
public class ArchiveSubstrate : BaseSubstrateWithBottomToolbar, IArchiveSubstrate
{
    /// <summary>
    /// Used only as the Name of the rollback toolbar; that toolbar is created and skinned with
    /// ALERT_SUBSTRATE_SKIN_ID.
    /// </summary>
    private const string ROLLBACK_BOTTOM_TOOLBAR_SKIN_ID = "{34A1A733-5A9D-4C4B-8F3A-9D51BA6336D1}";

    /// <summary>
    /// Скин-идентификатор наложения, отображающего панель, в случае наличия тревоги или вызова.
    /// </summary>
    public const string ALERT_SUBSTRATE_SKIN_ID = "{E4157D10-9206-4D27-ADC9-18329CA6E85B}";

    /// <summary>
    /// Скин-идентификатор панели тревоги.
    /// </summary>
    public const string ALARM_VIEW_TOOLBAR_SKIN_ID = "{1877246D-1CF4-416D-877D-9655366711A8}";

    /// <summary>
    /// Скин-идентификатор кнопки, отвечает за переключение на видео с тревогой.
    /// </summary>
    public const string GOTO_ALERT_BUTTON_SKIN_ID = "{3D200B7F-0573-49ec-90B1-B29BC6950617}";

    /// <summary>
    /// Скин-идентификатор инфо о вызывающем, отренедеренном в виде TextBox.
    /// </summary>
    public const string TEXT_ALERT_BUTTON_SKIN_ID = "{04ECF7FD-3109-44B3-96CE-1C7D4A19D636}";
    
    /// <summary>
    /// Both buttons are assigned in createRollbackBottomToolbar; null! relies on
    /// CreateToolbarElements, marked MemberNotNull, having run before any use.
    /// </summary>
    private ISimpleButton _gotoAlertButton = null!;
    private ISimpleButton _textAlertInfo = null!;

    /// <summary>
    /// Null until AddCustomContainers receives a non-null control.
    /// </summary>
    private IGraphicControl? _bottomToolbar;

    ///<summary>
    /// Инициализирует новый экземпляр наложения архива.
    /// </summary>
    public ArchiveSubstrate(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory) :
        base(skinId, renderer, factory)
    {
    }

    /// <summary>
    /// Событие вызывается при нажатии кнопки перехода на видео с тревогой.
    /// </summary>
    public event EventHandler? GotoCurrentAlertRequested;

    /// <inheritdoc cref="BaseSubstrateWithBottomToolbar.GetControlPadding"/>
    public override Padding GetControlPadding()
    {
        // Reserves 22 pixels at the bottom only when the bottom toolbar is attached and visible,
        // and controls are either allowed outside the screen or not allowed on it; otherwise it
        // stays 0.
        var bottomPadding = 0;
        if (this.isBottomToolbarVisible())
        {
            if (this.IsAllowOutsideScreenControls || !this.IsAllowOnScreenControls)
            {
                bottomPadding = 22;
            }
        }

        // The Padding constructor takes (left, top, right, bottom), so this value ends up in
        // Right; setConstraintsToBottomToolbar reads that Right value to inset the bottom toolbar.
        var topPadding = 0;
        if (this.Channel != null)
        {
            topPadding = this.ToolbarButtonsWidth;
        }

        return new(0, 0, topPadding, bottomPadding);
    }

    /// <inheritdoc />
    public override bool IsModeSupported(MonitorViewMode mode, IVideoChannel? channel)
    {
        // Supported only in normal or immersion-normal mode, with a channel in Archive or Alert
        // state, or in Normal state with an archive source. Because && binds tighter than ||, the
        // archive-source check applies only to Normal.
        if (mode.IsNormal || mode.IsImmersionNormal)
        {
            if (channel != null)
            {
                if (channel.State == VideoChannelStateType.Normal && channel.IsArchiveDataSourceAvailable ||
                    channel.State == VideoChannelStateType.Archive ||
                    channel.State == VideoChannelStateType.Alert)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <inheritdoc cref="BaseSubstrateWithBottomToolbar.Activate"/>
    public override void Activate(ISelectableControl control, IVideoChannel? channel)
    {
        // The caller must pass a channel here; the goto button and the initiator caption are shown
        // only in Alert state.
        _gotoAlertButton.IsVisible = _textAlertInfo.IsVisible = 
            channel!.State is VideoChannelStateType.Alert;

        // The rollback toolbar needs both Alert state and this access check, and the same pair
        // decides its width below.
        var cheked = SecurityPermissionChecker.CheckAlertAccess(Norvivio.Bl.Security.EAlertAccess.AlertArchiveQuickTask);
        RollbackBottomToolbar.IsVisible = channel.State is VideoChannelStateType.Alert && cheked;

        if (channel.State is VideoChannelStateType.Alert && cheked)
        {
            // The width comes from refreshing the toolbar's own collection, and the height of 43
            // matches the bottom toolbar. In the other branch a width of 0 collapses it, so the
            // bottom toolbar, anchored to its right edge, starts at the substrate's left edge.
            var width = RollbackBottomToolbar.UpdateBottomToolbarCollection();
            RollbackBottomToolbar.Size = new(width, 43);
        }
        else
        {
            RollbackBottomToolbar.Size = new(0, 43);
        }

        // Compared against Channel before base.Activate is called; the timeline alert time is
        // refreshed only when the two differ.
        var needUpdateTimeline = channel != Channel;

        base.Activate(control, channel);

        if (needUpdateTimeline)
        {
            SetAlertTime(Channel!.Camera!.Zone);
        }

        // Runs last, so the constraints pick up the rollback width and the button visibility set
        // above.
        this.setConstraintsToBottomToolbar();
    }
    
    /// <summary>
    /// Добавить к наложению виджеты, требуемые для данного наложения.
    /// </summary>
    /// <param name="bottomControl">Виджет и/или контрол с нижней панелью управления.</param>
    public void AddCustomContainers(IGraphicControl? bottomControl)
    {
        // Detaches any previous bottom toolbar first, so a repeated call replaces it instead of
        // stacking a second one.
        this.removeCustomContainers();

        if (bottomControl == null)
        {
            return;
        }

        this._bottomToolbar = bottomControl;
        // Starts at zero width; its real extent comes from the left and right spring constraints
        // set below.
        this._bottomToolbar.Size = new(0, 43);
        this.Controls.Add(this._bottomToolbar);

        // The goto button is not added to this substrate's Controls; it lives inside a Widget
        // bottom toolbar, and the Contains check prevents adding it twice on repeated calls.
        if (this._bottomToolbar is Widget widget && !widget.Controls.Contains(this._gotoAlertButton))
        {
            widget.Controls.Add(this._gotoAlertButton);
        }

        this.setConstraintsToBottomToolbar();

        this._bottomToolbar.IsVisible = true;
        // Raises the rollback toolbar and the goto button above the newly added bottom toolbar.
        this.BringControlsToFront();
    }

    /// <summary>
    /// Возвращает виджет откатной нижней панели с кнопками управления куда будет отмотан видеопоток при нажатии "Старт" на 
    /// виджете таймлайна.
    /// </summary>
    public ISubstrateBottomToolbar RollbackBottomToolbar { get; private set; }

    /// <summary>
    /// Отображает информацию (телефон и имя) об источнике инициирования тревоги.
    /// </summary>
    /// <param name="text">Имя и телефон.</param>
    public void SetAlertInitiatorInfo(string text)
    {
        // The text goes on a disabled button that acts as a caption above the rollback toolbar.
        this._textAlertInfo.Text = text;
    }

    /// <summary>
    /// Отобразить время заблокированного события по указанному времени.
    /// </summary>
    /// <param name="securedZone">Объект для получения информации.</param>
    public void SetAlertTime(ISecuredZoneProxy securedZone)
    {
        // Only an IArchiveToolbar has a timeline; any other bottom toolbar is left unchanged.
        // DateTime.MinValue is passed when there is no channel or the channel is in Archive state.
        // For example, a channel in Alert state passes the zone's LatestAlertTIme.
        if (this._bottomToolbar is IArchiveToolbar toolbar)
        {
            toolbar.Timeline.SetCurrentAlertTime(
                this.Channel == null || this.Channel.State == VideoChannelStateType.Archive
                    ? DateTime.MinValue
                    : securedZone.LatestAlertTIme,
                securedZone
            );
        }
    }

    /// <inheritdoc cref="BaseSubstrate.UpdateButtons"/>
    protected override void UpdateButtons(bool isTimeCompressorOn = false)
    {
        // The property pattern also null-checks Channel. Since && short-circuits, Channel.State
        // below is read only when this is true.
        var playbackButtonsActive = this.Channel is { IsArchiveDataSourceAvailable: true, Camera: not null };
        // The search button also needs archive control access, and the view must be Alone or have
        // no linked channels on any side.
        var archiveButtonActive =
            playbackButtonsActive && this.Channel.CheckControlAccess(VideoChannelControlAccess.Archive) &&
            (this.Channel.View.Alignment == LinkedAlignment.Alone ||
             !this.Channel.View.LeftChannels
                .Concat(this.Channel.View.RightChannels)
                .Concat(this.Channel.View.TopChannels)
                .Concat(this.Channel.View.BottomChannels)
                .Any());

        // With this vendor flag, the button rules apply regardless of outside-screen controls or
        // the time compressor. The archive button shows only in Normal state, and search shows in
        // Normal or Archive.
        if (OemSpecialVendors.IsLorrifen)
        {
            this.ArchiveButton.IsVisible = playbackButtonsActive && this.Channel.State == VideoChannelStateType.Normal;
            this.SearchButton.IsVisible =
                archiveButtonActive &&
                (this.Channel.State == VideoChannelStateType.Normal ||
                 this.Channel.State == VideoChannelStateType.Archive);
        }
        else if (!this.IsAllowOutsideScreenControls && !isTimeCompressorOn)
        {
            // The same rules apply when controls stay on screen and the time compressor is off.
            this.ArchiveButton.IsVisible = playbackButtonsActive && this.Channel.State == VideoChannelStateType.Normal;
            this.SearchButton.IsVisible =
                archiveButtonActive &&
                (this.Channel.State == VideoChannelStateType.Normal ||
                 this.Channel.State == VideoChannelStateType.Archive);
        }
        else
        {
            // Otherwise both buttons are hidden.
            this.ArchiveButton.IsVisible = false;
            this.SearchButton.IsVisible = false;
        }

        base.UpdateButtons(isTimeCompressorOn);
    }

    /// <inheritdoc />
    protected override void BringControlsToFront()
    {
        base.BringControlsToFront();

        // Raised after the base controls and in this order: first the rollback toolbar, then the
        // goto button.
        this.Controls.BringToFront(this.RollbackBottomToolbar);
        this.Controls.BringToFront(this._gotoAlertButton);
    }

    /// <inheritdoc />
    [MemberNotNull(nameof(RollbackBottomToolbar))]
    [MemberNotNull(nameof(_gotoAlertButton))]
    [MemberNotNull(nameof(_textAlertInfo))]
    protected override void CreateToolbarElements()
    {
        // The base builds its elements first, because createRollbackBottomToolbar subscribes to
        // SearchButton.
        base.CreateToolbarElements();
        this.createRollbackBottomToolbar();
    }

    private void removeCustomContainers()
    {
        if (this._bottomToolbar != null)
        {
            // Removing the control from SpringLayout as well keeps its constraints from referring
            // to a detached control.
            this.SpringLayout.RemoveLayoutControl(this._bottomToolbar);
            this.Controls.Remove(this._bottomToolbar);
        }
    }

    [MemberNotNull(nameof(RollbackBottomToolbar))]
    private void createRollbackBottomToolbar()
    {
        // Hidden and 120 wide at first; Activate later sets its visibility and width from the
        // alert state and access.
        this.RollbackBottomToolbar = this.ControlsFactory.CreateVideoChannelSubstrateBottomToolbar(ALERT_SUBSTRATE_SKIN_ID);
        this.RollbackBottomToolbar.Size = new(120, 43);
        this.RollbackBottomToolbar.Name = ROLLBACK_BOTTOM_TOOLBAR_SKIN_ID;
        this.RollbackBottomToolbar.ApplySkin();
        this.RollbackBottomToolbar.IsVisible = false;
        this.RollbackBottomToolbar.Layer = this.ControlsFactory.LayerFactory.GetTopLayer();
        this.Controls.Add(this.RollbackBottomToolbar);


        // Not added to Controls here; AddCustomContainers places it in a Widget bottom toolbar.
        this._gotoAlertButton = this.ControlsFactory.CreateSimpleButton(GOTO_ALERT_BUTTON_SKIN_ID);
        this._gotoAlertButton.AutoSize = true;
        this._gotoAlertButton.Click += this.gotoAlertButton_Click;
        this._gotoAlertButton.Layer = this.ControlsFactory.LayerFactory.GetTopLayer();
        this._gotoAlertButton.ToolTipInfo.Title =
            DRAREREX.Framework.UI.LocalizableResources.StringResources.VideoChannelSubstrate_GotoAlertButton_ToolTip;

        this._textAlertInfo = this.ControlsFactory.CreateSimpleButton(TEXT_ALERT_BUTTON_SKIN_ID);
        this._textAlertInfo.AutoSize = true;
        // Disabled so it only displays text.
        this._textAlertInfo.IsEnabled = false;
        this._textAlertInfo.Layer = ControlsFactory.LayerFactory.GetTopLayer();
        this.Controls.Add(this._textAlertInfo);

        // Showing or hiding search changes where Archive and Live are anchored, so the constraints
        // are rebuilt.
        this.SearchButton.VisibleChanged += (_, _) => this.setConstraintsToBottomToolbar();
    }

    private void gotoAlertButton_Click(object? sender, EventArgs e)
    {
        // Raises GotoCurrentAlertRequested through the Call helper, with the substrate as sender.
        this.GotoCurrentAlertRequested.Call(this);
    }

    private void setConstraintsToBottomToolbar()
    {
        // The rollback toolbar sits at the bottom-left, and the caption sits directly above it,
        // left-aligned.
        this.SpringLayout.SetConstraint(Edge.Left, this.RollbackBottomToolbar, 0, Edge.Left, this);
        this.SpringLayout.SetConstraint(Edge.Bottom, this.RollbackBottomToolbar, 0, Edge.Bottom, this);

        this.SpringLayout.SetConstraint(Edge.Left, this._textAlertInfo, 0, Edge.Left, this.RollbackBottomToolbar);
        this.SpringLayout.SetConstraint(Edge.Bottom, this._textAlertInfo, 0, Edge.Top, this.RollbackBottomToolbar);

        // The bottom toolbar spans from the rollback toolbar's right edge to the substrate's right
        // edge minus Padding.Right. With a rollback width of 0, it starts at the left edge.
        this.SpringLayout.SetConstraint(Edge.Left, this._bottomToolbar!, 0, Edge.Right, this.RollbackBottomToolbar);
        this.SpringLayout.SetConstraint(Edge.Right, this._bottomToolbar!, -this.GetControlPadding().Right, Edge.Right,
            this);
        this.SpringLayout.SetConstraint(Edge.Bottom, this._bottomToolbar!, 0, Edge.Bottom, this);

        // Search, Archive and Live share the bottom toolbar's bottom edge.
        this.SpringLayout.SetConstraint(Edge.Bottom, this.SearchButton, 0, Edge.Bottom, this._bottomToolbar!);
        this.SpringLayout.SetConstraint(Edge.Bottom, this.ArchiveButton, 0, Edge.Bottom, this._bottomToolbar!);
        this.SpringLayout.SetConstraint(Edge.Bottom, this.LiveButton, 0, Edge.Bottom, this._bottomToolbar!);


        // A visible search button takes the rightmost slot, and Archive and Live both sit to its
        // left. Otherwise Archive and Live anchor to the bottom toolbar's right edge, all with an
        // offset of 1.
        if (this.SearchButton.IsVisible)
        {
            this.SpringLayout.SetConstraint(
                Edge.Right, this.SearchButton, 1, Edge.Right, this._bottomToolbar!);
            this.SpringLayout.SetConstraint(
                Edge.Right, this.ArchiveButton, 1, Edge.Left, this.SearchButton);
            this.SpringLayout.SetConstraint(
                Edge.Right, this.LiveButton, 1, Edge.Left, this.SearchButton);
        }
        else
        {
            this.SpringLayout.SetConstraint(
                Edge.Right, this.ArchiveButton, 1, Edge.Right, this._bottomToolbar!);
            this.SpringLayout.SetConstraint(
                Edge.Right, this.LiveButton, 1, Edge.Right, this._bottomToolbar!);
        }

        // The time compressor button goes to the top-left of the bottom toolbar and its exit
        // button to the bottom-right.
        this.SpringLayout.SetConstraint(Edge.Top, this.TimeCompressorButton, 0, Edge.Top, this._bottomToolbar!);
        this.SpringLayout.SetConstraint(Edge.Left, this.TimeCompressorButton, 0, Edge.Left, this._bottomToolbar!);

        this.SpringLayout.SetConstraint(Edge.Bottom, this.TimeCompressorExitButton, 0, Edge.Bottom,
            this._bottomToolbar!);
        this.SpringLayout.SetConstraint(Edge.Right, this.TimeCompressorExitButton, 0, Edge.Right, this._bottomToolbar!);
    }
    
    private bool isBottomToolbarVisible()
    {
        // True only when a bottom toolbar is attached and its Visible state is set; this feeds the
        // bottom padding in GetControlPadding.
        return this._bottomToolbar != null &&
               this._bottomToolbar.GetStateValue(ControlState.Visible);
    }
}
