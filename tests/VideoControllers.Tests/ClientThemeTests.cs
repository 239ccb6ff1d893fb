using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.UI.Factories;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.ArchivePanel;
using DRAREREX.Framework.UI.GraphicControls.Calendar;
using DRAREREX.Framework.UI.GraphicControls.CollapsiblePanel;
using DRAREREX.Framework.UI.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.GraphicControls.Button;
using DRAREREX.Framework.UI.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.GraphicControls.Dialog;
using DRAREREX.Framework.UI.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.GraphicControls.Label;
using DRAREREX.Framework.UI.GraphicControls.Timeline.Horizontal;
using DRAREREX.Framework.UI.GraphicControls.TimeBox;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate.CustomSubstrate;
using DRAREREX.Framework.UI.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Controls.Monitor;
using DRAREREX.System.Video.Controls.Monitor.Board;
using DRAREREX.System.Video.Factories;
using DRAREREX.System.Video.Factories.BoardFactory;
using Moq;
using NUnit.Framework;
using DRAREREX.BusinessLayer.Contracts.Configuration.Dialog;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.GraphicControls.AlertView;
using DRAREREX.Framework.Utility;
using ComboBox = DRAREREX.Framework.UI.GraphicControls.UniversalControls.ComboBox;
using ListItem = DRAREREX.Framework.UI.GraphicControls.UniversalControls.ListItem;
using TimeEdit = DRAREREX.Framework.UI.GraphicControls.UniversalControls.TimeEdit;
using UniversalButton = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button;
using DRAREREX.Framework.UI.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.GraphicControls.ListView;
using DRAREREX.Framework.UI.GraphicControls.Timeline.Archive;

namespace VideoControllers.Tests
{
    // The client's theme (098 Client.thm) sizes the button that opens the alert panel (046
    // AlertPanelExtender's centre button) and gives the event and status boards their row heights; without these
    // skins the button and every board row are laid out with no size and nothing of them is drawn.
    public class ClientThemeTests
    {
        private ThemeManager _themes;
        private IGlobalEvents _globalEvents;
        private ResourceManager _resources;

        [SetUp]
        public void RegisterTheClientTheme()
        {
            _themes = new ThemeManager { CurrentThemeName = "Client" };
            _globalEvents = Mock.Of<IGlobalEvents>();
            ServiceLocator.RegisterInstance<IThemeManager>(_themes);
            ServiceLocator.RegisterInstance(_globalEvents);
            _resources = new ResourceManager(_themes);
            ServiceLocator.RegisterInstance<IResourceManager>(_resources);
        }

        [TearDown]
        public void UnregisterTheClientTheme()
        {
            ServiceLocator.UnregisterInstance(_themes);
            ServiceLocator.UnregisterInstance(_globalEvents);
            ServiceLocator.UnregisterInstance(_resources);
        }

        [Test]
        public void ClientThemeSizesTheAlertPanelButtonAndTheBoardRows()
        {
            var videoControls = new VideoControlsFactory(new UIControlsFactory());
            // 046 AlertPanelExtender.CENTER_BUTTON_SKIN_ID
            var centerButton = (GraphicControl)videoControls.ControlsFactory.CreateCompositeBackgroundButton("{789E874C-3CCE-45F4-BF63-F8393F0DDE98}");
            var eventBoard = (EventBoard)videoControls.CreateEventBoard(EventBoardBuilder.EVENT_SCROLL_BOARD_SKIN_ID);
            var statusBoard = (StatusBoard)videoControls.CreateStatusBoard(StatusBoardBuilder.STATUS_BOARD_SKIN_ID);
            centerButton.ApplySkin();
            eventBoard.ApplySkin();
            statusBoard.ApplySkin();

            Assert.That(centerButton.Size.Width, Is.GreaterThan(0));
            Assert.That(centerButton.Size.Height, Is.GreaterThan(0));
            Assert.That(eventBoard.Style.TextModeElementHeight, Is.GreaterThan(0));
            Assert.That(statusBoard.Style.TextModeElementHeight, Is.GreaterThan(0));
        }

        // The status board's host tile in its default image mode (034 HostStatusViewImage) has its big host button
        // (133 BigHostStatusButton; its renderer draws nothing without a style) and readable labels for the values and
        // the host's name; without these skins only the name showed, in the label's own black.
        [Test]
        public void ClientThemeDrawsTheStatusBoardsHostTile()
        {
            var factory = new UIControlsFactory();
            var button = (DRAREREX.Framework.UI.GraphicControls.DeviceInfo.BigHostStatusButton)factory.CreateBigHostStatusButton(
                DRAREREX.System.Video.Controls.Monitor.Board.StatusView.HostStatusViewImage.BIG_HOST_STATUS_BUTTON_SKIN_ID);
            button.InfoObject = Mock.Of<DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo.IHostStatusInfoObject>();
            var value = (Label)factory.CreateLabel(DRAREREX.Framework.UI.GraphicControls.DeviceInfo.BaseStatusButton.BIG_LABEL_SKIN_ID);
            var name = (Label)factory.CreateLabel(DRAREREX.System.Video.Controls.Monitor.Board.StatusView.BaseStatusViewImage.LABEL_SKIN_ID);
            button.ApplySkin();
            value.ApplySkin();
            name.ApplySkin();

            Assert.That(button.Size.Width, Is.GreaterThan(0));
            Assert.That(_resources.GetResourceSize(button.StatusButtonStyle.TopImageGreen).Width, Is.GreaterThan(0));
            Assert.That(value.Style.FontParams.Color, Is.Not.EqualTo(Color.Black));
            Assert.That(name.Style.FontParams.Color, Is.Not.EqualTo(Color.Black));
        }

        // A channel's overlay (133 VideoChannelElementsView, VideoSourceStatus, 003
        // HorizontalTimelineRenderer) takes its size, colours and style only from the theme; without these skins the
        // title is drawn with no colour, the top-panel buttons with no size, the time box, status label and logos not
        // at all, and the timeline throws on every frame for want of a font.
        [Test]
        public void ClientThemeSkinsTheControlsOverAVideoChannel()
        {
            var configurationStorage = Mock.Of<IConfigurationStorage>();
            ServiceLocator.RegisterInstance(configurationStorage);
            var frameTimer = Mock.Of<IFrameTimer>();
            ServiceLocator.RegisterInstance(frameTimer);
            try
            {
                var factory = new UIControlsFactory();
                var frame = (MonitorVideoFrame)factory.CreateMonitorVideoFrame(VideoMonitorView.MONITOR_VIDEO_FRAME_SKIN_ID, null);
                var statusLabel = (Label)factory.CreateLabel(VideoSourceStatus.VIDEO_FRAME_STATUS_LABEL_SKIN_ID);
                var elements = (VideoChannelElementsView)factory.CreateVideoChannelElements(VideoChannelElementsPresenter.ELEMENTS_SKIN_ID, true, false, false);
                var timeBox = (TimeBox)factory.CreateTimeBox(VideoChannelElementsView.TOP_PANEL_TIME_BOX_SKIN_ID);
                var timeline = (HorizontalTimeline)factory.CreateHorizontalTimeline();
                frame.ApplySkin();
                statusLabel.ApplySkin();
                elements.ApplySkin();
                timeBox.ApplySkin();
                timeline.ApplySkin();

                Assert.That(frame.Style.IsVideoFrameStatusVisible, Is.True);
                foreach (var logoSkinId in new[] { frame.Style.ConnectionBrokenLogoSkinId, frame.Style.NoSourceLogoSkinId, frame.Style.NoContentLogoSkinId, frame.Style.NoArchiveLogoSkinId })
                {
                    var logo = (ImageBox)factory.CreateImageBox(logoSkinId);
                    logo.ApplySkin();
                    Assert.That(logo.Image, Is.Not.Null, logoSkinId);
                }
                Assert.That(statusLabel.Style.FontParams.Font.FontFamily, Is.Not.Null);
                // Black is the label's own default, unreadable on the frame's black background.
                Assert.That(statusLabel.Style.FontParams.Color, Is.Not.EqualTo(Color.Black));
                Assert.That(elements.Style.DefaultTextColor.A, Is.GreaterThan(0));
                Assert.That(elements.Style.AlphaInDeselectedMode, Is.GreaterThan(0));
                foreach (var button in new IGraphicControl[] { elements.BookmarkButton, elements.ExportStart, elements.ZoomInButton, elements.ZoomOutButton,
                             elements.ImmersionButton, elements.FastSearchButton, elements.VideoFramePtzControlsSwitcher })
                {
                    ((GraphicControl)button).ApplySkin();
                    Assert.That(button.Size.Width, Is.GreaterThan(0), button.SkinId);
                }
                Assert.That(timeBox.TimeBoxStyle, Is.Not.Null);
                Assert.That(timeline.Style.FontParams.Font.FontFamily, Is.Not.Null);
            }
            finally
            {
                ServiceLocator.UnregisterInstance(configurationStorage);
                ServiceLocator.UnregisterInstance(frameTimer);
            }
        }

        // The substrate's video-state switchers (133 BaseCustomSubstrate) stand in the column it keeps
        // beside the selected channel (ToolbarButtonsWidth); 034's ChannelContainer puts the channel in front of the
        // substrate, so a switcher wider than the column lies under the channel and its Archive button takes no click.
        [Test]
        public void ClientThemeFitsTheSubstrateSwitchersInTheColumnBesideTheChannel()
        {
            var businessLayer = Mock.Of<IBusinessLayerProvider>(p =>
                p.MainConfigurationManager.UIOptions.VideoFrameButtonDock == VideoFrameButtonDockStyle.Outside);
            ServiceLocator.RegisterInstance(businessLayer);
            try
            {
                var substrate = (BaseCustomSubstrate)new UIControlsFactory().CreateLiveOnlySubstrate(string.Empty);
                var switchers = substrate.VideoStateSwitchers.ToList();
                Assert.That(switchers, Has.Count.EqualTo(2));
                foreach (var switcher in switchers)
                {
                    ((GraphicControl)switcher.LiveArchiveButton).ApplySkin();
                    ((GraphicControl)switcher.SearchModeButton).ApplySkin();
                    Assert.That(switcher.Width, Is.GreaterThan(0).And.LessThanOrEqualTo(substrate.ToolbarButtonsWidth), switcher.GetType().Name);
                }
            }
            finally
            {
                ServiceLocator.UnregisterInstance(businessLayer);
            }
        }

        // A channel's archive timeline (133 HorizontalTimeline) shows its play, pause, speed, frame, fragment and
        // time-span buttons and its cursor background only as the theme sizes them; without their skins the buttons have
        // no size and the archive can't be played, paused or stepped from the channel.
        [Test]
        public void ClientThemeSizesTheChannelTimelinesPlaybackButtons()
        {
            var factory = new UIControlsFactory();
            foreach (var skinId in new[] { HorizontalTimeline.PLAY_BUTTON_SKIN_ID, HorizontalTimeline.PAUSE_BUTTON_SKIN_ID,
                         HorizontalTimeline.INCREASE_SPEED_BUTTON_SKIN_ID, HorizontalTimeline.REDUCE_SPEED_BUTTON_SKIN_ID,
                         HorizontalTimeline.PREVIOUS_FRAME_BUTTON_SKIN_ID, HorizontalTimeline.NEXT_FRAME_BUTTON_SKIN_ID,
                         HorizontalTimeline.PREVIOUS_FRAGMENT_BUTTON_SKIN_ID, HorizontalTimeline.NEXT_FRAGMENT_BUTTON_SKIN_ID,
                         HorizontalTimeline.BACKWARD_TIMESPAN_BUTTON_SKIN_ID, HorizontalTimeline.FORWARD_TIMESPAN_BUTTON_SKIN_ID })
            {
                var button = (GraphicControl)factory.CreateSimpleButton(skinId);
                button.ApplySkin();
                Assert.That(button.Size.Width, Is.GreaterThan(0), skinId);
                Assert.That(button.Size.Height, Is.GreaterThan(0), skinId);
            }
            var cursor = (ImageBox)factory.CreateImageBox(HorizontalTimeline.CURSOR_BACKGROUND_SKIN_ID);
            cursor.ApplySkin();
            Assert.That(cursor.Image, Is.Not.Null);
        }

        // The channel title's camera button opens the channel's menu (034 VideoMonitorView's context menu, its
        // items from 133's menu builders); the menu takes its item heights only from the theme and throws on opening
        // without them, and the menu's slider takes the font of its item's label style.
        [Test]
        public void ClientThemeStylesTheChannelsCameraMenu()
        {
            var factory = new UIControlsFactory();
            var menu = (ContextMenu)factory.CreateContextMenu(VideoMonitorView.CONTEXT_MENU_SKIN_ID);
            var item = (MenuItem)factory.CreateMenuItem(ContextMenu.MENU_ITEM_SKIN_ID, "FreeCellMenuItem", null, "Free cell");
            menu.ApplySkin();
            item.ApplySkin();

            Assert.That(menu.Style, Is.Not.Null);
            Assert.That(menu.Style.NormalMenuItemHeight, Is.GreaterThan(0));
            Assert.That(menu.Style.SelectedMenuItemHeight, Is.GreaterThan(0));
            Assert.That(item.SimpleButtonStyle.NormalLabelStyle?.FontParams?.Font, Is.Not.Null);
        }

        // In the layout editing mode the selected cell's substrate (133 EditingModeSubstrate) has edge and
        // corner buttons, sized by the theme, over its swap area; a press on the right edge button reaches that
        // button (whose drag resizes the cell), not the swap area under it (whose press drags the camera away).
        [Test]
        public void ClientThemeSizesTheEditedCellsEdgeButtonsAndAPressReachesThem()
        {
            var substrate = (EditingModeSubstrate)new UIControlsFactory().CreateEditingModeSubstrate(string.Empty);
            substrate.ApplySkin();
            substrate.SetFixButtonsVisibility(true, true, true, true);
            substrate.Size = new Size(400, 300);
            substrate.ValidateLayout();

            var pressed = substrate.GetChildrenAtPoint(new Point(392, 150)).FirstOrDefault() as ISimpleButton;

            Assert.That(pressed, Is.Not.Null.And.Not.SameAs(substrate.SwapWindow));
            Assert.That(pressed.Tag, Is.EqualTo(CellFixingDirection.Right));
        }

        // The object tree in the left side toolbar opens with the layouts tab's tree toggle (046 LayoutPanel), which
        // 133's SimpleToggleButton sizes to its skin's ToggleImageSize alone; a host's cameras open with its tree item's
        // expand button (133 TreeItem), drawn from the theme's TreeView.Expand images. Without them both have no size,
        // so neither the tree nor any camera in it can be reached.
        [Test]
        public void ClientThemeSizesTheObjectTreeToggleAndTheTreeItemsExpandButton()
        {
            // 046 LayoutPanel.LEFT_TREE_BUTTON_SKIN_ID
            var toggle = (GraphicControl)new UIControlsFactory().CreateSimpleToggleButton("{0AB1F6A6-DE6F-4AB3-8E7D-AF315B9B3DE0}");
            toggle.ApplySkin();
            // 133 TreeItem's expand button
            var expand = new DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button("TreeView.Expand", false, false, false, true);

            Assert.That(toggle.Size.Width, Is.GreaterThan(0));
            Assert.That(toggle.Size.Height, Is.GreaterThan(0));
            Assert.That(expand.Size.Width, Is.GreaterThan(0));
            Assert.That(expand.Size.Height, Is.GreaterThan(0));
        }

        // The alert review's escalate button opens 133 AlertEscalateDialog (a BaseDialog); its Apply and Cancel
        // buttons take their size from the dialog button skin and its caption close button from its skin's image, so
        // without these skins the dialog can be neither applied nor closed.
        [Test]
        public void ClientThemeSizesTheEscalateDialogsButtons()
        {
            var factory = new UIControlsFactory();
            // 133 BaseDialog's default button skin and DEFAULT_CAPTION_BAR_CLOSE_BUTTON_SKIN_ID
            var apply = (GraphicControl)factory.CreateCompositeBackgroundButton("{26C0C772-74E9-4C00-8225-E633316D1892}");
            var close = (SimpleButton)factory.CreateSimpleButton(BaseDialog.DEFAULT_CAPTION_BAR_CLOSE_BUTTON_SKIN_ID);
            apply.ApplySkin();
            close.ApplySkin();

            Assert.That(apply.MinimumSize.Width, Is.GreaterThan(0));
            Assert.That(apply.MinimumSize.Height, Is.GreaterThan(0));
            Assert.That(close.SimpleButtonStyle.NormalBackgroundImage, Is.Not.Null);
        }

        // A channel with an alert left for review shows the alert's archive in its preview (133 AlertPreview's
        // bordered frame); its video data has an empty tracking set (119 AlertPreviewFiller binds no VMDA source), so 003's
        // frame renderer makes its tracking drawer from the frame style's detector-object images, which only the theme gives; without
        // them every frame of the preview threw and the channel was not drawn.
        [Test]
        public void ClientThemeGivesTheAlertPreviewFrameItsDetectorObjectImages()
        {
            ServiceLocator.RegisterInstance(Mock.Of<ITextureManager>());
            try
            {
                var preview = new UIControlsFactory().CreateAlertPreview(AlertButtonVisibilityController.ALERT_PREVIEW_SKIN_ID,
                    AlertButtonVisibilityController.VIDEO_FRAME_SKIN_ID, 1, 1);
                var frame = (BorderedVideoFrame)preview.Frame;
                frame.ApplySkin();

                Assert.DoesNotThrow(() => frame.Renderer.GetObjectLabel(frame, new Rectangle(10, 10, 20, 20)));
            }
            finally
            {
                ServiceLocator.UnregisterInstance<ITextureManager>();
            }
        }

        // The channel menu's DetectorDataShow (a camera whose detector records object tracks) makes 003's frame renderer
        // draw the tracking set on the channel's own frame (034 VideoMonitorView's {31BFA797-...}), whose tracking drawer
        // takes its detector-object images from that skin's style; without their names every frame threw.
        [Test]
        public void ClientThemeGivesTheChannelFrameItsDetectorObjectImages()
        {
            ServiceLocator.RegisterInstance(Mock.Of<ITextureManager>());
            ServiceLocator.RegisterInstance(Mock.Of<IConfigurationStorage>());
            ServiceLocator.RegisterInstance(Mock.Of<IFrameTimer>());
            try
            {
                var frame = (MonitorVideoFrame)new UIControlsFactory().CreateMonitorVideoFrame(VideoMonitorView.MONITOR_VIDEO_FRAME_SKIN_ID, null);
                frame.ApplySkin();

                Assert.DoesNotThrow(() => frame.Renderer.GetObjectLabel(frame, new Rectangle(10, 10, 20, 20)));
            }
            finally
            {
                ServiceLocator.UnregisterInstance<ITextureManager>();
                ServiceLocator.UnregisterInstance<IConfigurationStorage>();
                ServiceLocator.UnregisterInstance<IFrameTimer>();
            }
        }

        // The right side toolbar's archive panel (133 ArchivePanel) stacks its play control, the
        // events register's caption and the timeline; the play control, its buttons and the caption take their sizes only
        // from the theme, so without these skins they are laid out with no height and the panel shows blank.
        [Test]
        public void ClientThemeSizesTheArchivePanelsPlayControlAndEventsCaption()
        {
            ServiceLocator.RegisterInstance(Mock.Of<IHotKeysInputManager>());
            try
            {
                var panel = (ArchivePanel)new UIControlsFactory().CreateArchivePanel(string.Empty);
                panel.ApplySkin();
                panel.Bounds = new Rectangle(0, 0, 180, 1000);
                panel.ValidateLayout();

                var playControl = (PlayControl)panel.PlayControl;
                Assert.That(playControl.Height, Is.GreaterThan(0));
                Assert.That(playControl.Controls.OfType<SimpleButton>().Count(b => b.Height > 0), Is.GreaterThan(4));
                Assert.That(panel.Controls.OfType<CollapsiblePanel>().Single().Height, Is.GreaterThan(0));
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IHotKeysInputManager>();
            }
        }

        // The fragment search's rules (133 RulesView, ArchiveSearchRulesView) are added from their add button,
        // drawn from the theme's Rules.Empty2 images; without them it has no size and no rule can be added.
        [Test]
        public void ClientThemeSizesTheSearchRulesAddButton()
        {
            var rules = new DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.RulesView();

            Assert.That(rules.MinimumSize, Is.EqualTo(new Size(24, 24)));
        }

        // The escalate dialog (133 AlertEscalateDialog) lays its role and priority combo boxes out at their
        // preferred size, taken from the box and drop-down button images; their lists draw on the list background with
        // the item images; the dialog's skin keeps it as wide as its Apply and Cancel buttons, which otherwise stick out
        // of it, where a click closes the dialog as cancelled.
        [Test]
        public void ClientThemeSizesTheEscalateDialogsComboBoxesAndWidth()
        {
            // The labels measure their text with the texture manager; the item lists observe on the UI context.
            var textures = Mock.Of<ITextureManager>();
            ServiceLocator.RegisterInstance(textures);
            if (CallHelper.UiSynchronizationContext == null)
                CallHelper.InitializeMainTaskScheduler();
            try
            {
                var dialog = (AlertEscalateDialog)new UIControlsFactory().CreateAlertEscalateDialog();
                dialog.ApplySkin();
                var content = dialog.Controls.OfType<IWidget>().Select(w => w.Controls).Single(c => c.OfType<ComboBox>().Any());
                var combos = content.OfType<ComboBox>().ToList();
                var buttons = content.OfType<GraphicControl>().Where(c => c is ICompositeBackgroundButton).ToList();
                buttons.ForEach(b => b.ApplySkin());

                Assert.That(combos, Has.Count.EqualTo(2));
                foreach (var combo in combos)
                {
                    combo.ValidateLayout();
                    Assert.That(combo.View.MinimumSize.Height, Is.GreaterThan(0));
                    Assert.That(combo.Controls.OfType<UniversalButton>().Single().MinimumSize.Width, Is.GreaterThan(0));
                    Assert.That(combo.PreferredSize.Height, Is.GreaterThan(0));
                    Assert.That(combo.Items.BackgroundImage.IsEmpty, Is.False);
                }
                var priority = combos.Single(c => c.SelectedData != null).Items.Controls.OfType<ListItem>().First();
                Assert.That(priority.Panel.BackgroundImage.IsEmpty, Is.False);
                Assert.That(buttons, Has.Count.EqualTo(2));
                Assert.That(dialog.MinimumSize.Width, Is.GreaterThanOrEqualTo(buttons.Sum(b => b.MinimumSize.Width)));
            }
            finally
            {
                ServiceLocator.UnregisterInstance(textures);
            }
        }

        // A severity that shows the event search rule's Comment box (133 EventPropertyView) leaves its Severity and
        // Initiators lists as high as their boxes: a combo (133 BaseCombo) takes its height from its box and button, so
        // the rule grows instead of squeezing the lists to nothing.
        [Test]
        public void ClientThemeKeepsTheEventRulesListsAsHighAsTheirBoxes()
        {
            var textures = Mock.Of<ITextureManager>();
            ServiceLocator.RegisterInstance(textures);
            if (CallHelper.UiSynchronizationContext == null)
                CallHelper.InitializeMainTaskScheduler();
            try
            {
                var rule = new DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties.EventPropertyView();
                var combos = ((DRAREREX.Framework.UI.Layouts.BoxLayout)rule.Layout).Items.OfType<DRAREREX.Framework.UI.GraphicControls.UniversalControls.BaseCombo>().ToList();
                ((ComboBox)combos[0]).SelectedData = EventFilter.Alerts;
                rule.ValidateLayout();

                Assert.That(combos, Has.Count.EqualTo(2));
                foreach (var combo in combos)
                    Assert.That(combo.Height, Is.EqualTo(combo.View.Height).And.GreaterThan(0));
            }
            finally
            {
                ServiceLocator.UnregisterInstance(textures);
            }
        }

        // The export dialog (133 ExportNotesDialog) picks an interval with its period's calendar and confirm
        // buttons and time edits (a text box between spin buttons, sized from their images), its format combo is laid
        // out at its images' size, and its skin keeps it as wide as its Print, Export and Cancel buttons.
        [Test]
        public void ClientThemeSizesTheExportDialogsTimeFieldsFormatAndWidth()
        {
            var textures = Mock.Of<ITextureManager>();
            ServiceLocator.RegisterInstance(textures);
            // The period's date pickers read the calendar type from the configuration storage.
            var configurationStorage = Mock.Of<IConfigurationStorage>();
            ServiceLocator.RegisterInstance(configurationStorage);
            if (CallHelper.UiSynchronizationContext == null)
                CallHelper.InitializeMainTaskScheduler();
            try
            {
                var factory = new UIControlsFactory();
                var dialog = new ExportNotesDialog(Mock.Of<IArchiveController>(), factory, factory.CreateGraphicControlRenderer(), ESecondaryDialog.None, false);
                dialog.ApplySkin();
                var content = dialog.Controls.OfType<IWidget>().Select(w => w.Controls).Single(c => c.OfType<ComboBox>().Any());
                var format = content.OfType<ComboBox>().Single();
                var timeEdits = content.OfType<TimeEdit>().ToList();
                // The select-cameras, text-overlay and advanced buttons (133 SecondaryDialog.OPEN_BUTTON_SKIN_ID) sit on
                // rows of their own, so they don't add to the width of the Print, Export and Cancel row.
                var buttons = content.OfType<GraphicControl>().Where(c => c is ICompositeBackgroundButton && c.IsVisible && c.SkinId != SecondaryDialog.OPEN_BUTTON_SKIN_ID).ToList();
                buttons.ForEach(b => b.ApplySkin());
                format.ValidateLayout();

                Assert.That(format.PreferredSize.Height, Is.GreaterThan(0));
                Assert.That(timeEdits, Has.Count.EqualTo(2));
                foreach (var timeEdit in timeEdits)
                {
                    Assert.That(timeEdit.MinimumSize.Height, Is.GreaterThan(0));
                    Assert.That(timeEdit.Controls.OfType<UniversalButton>().Select(b => b.MinimumSize.Width), Has.All.GreaterThan(0));
                }
                // The period's calendar and confirm buttons (the path's folder button has no image).
                Assert.That(content.OfType<UniversalButton>().Count(b => b.GetType() == typeof(UniversalButton) && b.MinimumSize.Width > 0), Is.EqualTo(4));
                Assert.That(dialog.MinimumSize.Width, Is.GreaterThanOrEqualTo(buttons.Sum(b => b.MinimumSize.Width)));
            }
            finally
            {
                ServiceLocator.UnregisterInstance(textures);
                ServiceLocator.UnregisterInstance(configurationStorage);
            }
        }

        // The date/time picker (133 ArchivePositionSelectorDialog, opened by the export dialog's
        // calendar buttons and by the archive panel's date) has its background only from its skin, and its time picker's
        // hour, minute and second fields (133 Picker) their size, text place and up/down button's images, and its AM/PM
        // button its image; without them the dialog was drawn without a background and each field at 0x0.
        [Test]
        public void ClientThemeDrawsTheDateTimePickersBackgroundAndTimeFields()
        {
            var textures = Mock.Of<ITextureManager>();
            ServiceLocator.RegisterInstance(textures);
            var configurationStorage = Mock.Of<IConfigurationStorage>();
            ServiceLocator.RegisterInstance(configurationStorage);
            try
            {
                var factory = new UIControlsFactory();
                var dialog = (ArchivePositionSelectorDialog)factory.CreateTimelineCursorPositioningDialog(string.Empty);
                dialog.ApplySkin();
                var fields = dialog.TimePicker.Pickers.Cast<Picker>().ToList();
                fields.ForEach(f => f.ApplySkin());
                var buttons = fields.Select(f => f.Controls.OfType<PickerButton>().Single()).ToList();
                buttons.ForEach(b => b.ApplySkin());
                // The AM/PM button, shown in a 12-hour culture.
                var pmButton = (SimpleButton)dialog.TimePicker.PmButton;
                pmButton.ApplySkin();

                Assert.That(dialog.BackgroundColor.A, Is.GreaterThan(0));
                Assert.That(fields.Select(f => f.Size.Width * f.Size.Height), Has.All.GreaterThan(0));
                Assert.That(fields.Select(f => f.TimeControlBounds.Width * f.TimeControlBounds.Height), Has.All.GreaterThan(0));
                Assert.That(buttons.Select(b => b.Style?.IncreaseImageNormal), Has.All.Not.Null);
                Assert.That(pmButton.SimpleButtonStyle?.NormalBackgroundImage, Is.Not.Null);
            }
            finally
            {
                ServiceLocator.UnregisterInstance(textures);
                ServiceLocator.UnregisterInstance(configurationStorage);
            }
        }

        // The right side toolbar's strip (133 RightSideButtonsPanel, 18 px wide) holds the PTZ, archive and
        // event tabs with turned text; they take their size from their skins, without which the PTZ tab that opens and
        // closes the telemetry panel has no size and can't be clicked.
        [Test]
        public void ClientThemeSizesTheSideStripsTabs()
        {
            var strip = new UIControlsFactory().CreateRightSideControlPanel(string.Empty);
            foreach (var tab in new[] { strip.ToPTZButton, strip.ToArchiveButton, strip.ToEventButton })
            {
                ((GraphicControl)tab).ApplySkin();
                Assert.That(tab.Width, Is.GreaterThan(0).And.LessThanOrEqualTo(strip.Width), tab.SkinId);
                Assert.That(tab.Height, Is.GreaterThan(0), tab.SkinId);
            }
        }

        // The archive panel's timeline (133 ArchiveTimeline) and its time scale draw only from their
        // skins' styles (their renderers take every image from them and draw nothing without), the events register's
        // list takes its row images from the panel's style, and the more-action button and the bookmark and export
        // buttons it opens take their size only from the theme; the scale spans the timeline's height.
        [Test]
        public void ClientThemeStylesTheArchivePanelsTimelineAndEventsList()
        {
            ServiceLocator.RegisterInstance(Mock.Of<IHotKeysInputManager>());
            try
            {
                var factory = new UIControlsFactory();
                // 046 SideToolbarExtender.ARCHIVE_PANEL_SKIN
                var panel = (ArchivePanel)factory.CreateArchivePanel("{33E05DB2-E420-4084-9A20-E31E78851BC5}");
                panel.ApplySkin();
                panel.Bounds = new Rectangle(0, 0, 180, 1000);
                panel.ValidateLayout();
                var timeline = (ArchiveTimeline)panel.Timeline;
                timeline.ValidateLayout();
                var bookmark = (GraphicControl)factory.CreateCompositeBackgroundButton(ArchiveTimeline.BOOKMARK_BUTTON_SKIN_ID);
                var export = (GraphicControl)factory.CreateCompositeBackgroundButton(ArchiveTimeline.EXPORT_BUTTON_SKIN_ID);
                bookmark.ApplySkin();
                export.ApplySkin();

                Assert.That(timeline.Style, Is.Not.Null);
                Assert.That(timeline.Style.Archive, Is.Not.Null);
                Assert.That(timeline.Style.FlagBookmark, Is.Not.Null);
                Assert.That(timeline.Scale.Style.DayIcon, Is.Not.Null);
                Assert.That(timeline.Scale.Height, Is.EqualTo(timeline.Height));
                Assert.That(timeline.Controls.OfType<SimpleToggleButton>().Single().Height, Is.GreaterThan(0));
                Assert.That(panel.Style.EventsViewBookmarkImage, Is.Not.Null);
                Assert.That(((ListView)panel.EventsView).Style.RowFont, Is.Not.Null);
                Assert.That(bookmark.Height, Is.GreaterThan(0));
                Assert.That(export.Height, Is.GreaterThan(0));
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IHotKeysInputManager>();
            }
        }

        // The selected PTZ camera's in-picture switcher turns mouse PTZ on (119 VideoFramePTZController
        // subscribes to the frame's mouse only while it is checked), the position cross shows a drag's direction and
        // reads its CrossResourceSet on every mouse down, the zoom control takes its normal image's size, and the
        // strip's archive-max button sits in the 18 px strip; without their skins they have no size or no images.
        [Test]
        public void ClientThemeSkinsThePtzControls()
        {
            var factory = new UIControlsFactory();
            var switcher = (DRAREREX.Framework.UI.GraphicControls.Button.ToggleButton.SimpleToggleButton)factory.CreateSimpleToggleButton(VideoChannelElementsView.VIDEO_FRAME_PTZ_SWITCHER_SKIN_ID);
            var position = factory.CreateVideoFramePTZPositionControl(VideoChannelElementsView.VIDEO_FRAME_PTZ_POSITION_SKIN_ID);
            var zoom = factory.CreateVideoFramePTZZoomControl(VideoChannelElementsView.VIDEO_FRAME_PTZ_ZOOM_SKIN_ID);
            var strip = factory.CreateRightSideControlPanel(string.Empty);
            foreach (var control in new[] { switcher, (GraphicControl)position, (GraphicControl)zoom, (GraphicControl)strip.ToArchiveMaxButton })
                control.ApplySkin();
            Assert.That(switcher.SimpleButtonStyle.NormalBackgroundImage, Is.Not.Null);
            Assert.That(switcher.SimpleButtonStyle.CheckedBackgroundImage, Is.Not.Null);
            foreach (var control in new[] { (GraphicControl)zoom, (GraphicControl)strip.ToArchiveMaxButton })
                Assert.That(control.Width > 0 && control.Height > 0, control.SkinId);
            Assert.That(strip.ToArchiveMaxButton.Width, Is.LessThanOrEqualTo(strip.Width));
            Assert.That(position.CrossResourceSet, Is.Not.Null);
            Assert.DoesNotThrow(() => position.ShowDirection(PointF.Empty));
        }

        // The area zoom's rectangle (the PTZ area zoom of 046 AreaZoomExtender, the channel's digital area zoom)
        // is drawn by 003 AreaZoomViewRenderer in its view's style's colours, which only the theme gives.
        [Test]
        public void ClientThemeStylesTheAreaZoomViews()
        {
            var factory = new UIControlsFactory();
            // 046 AreaZoomExtender.AREA_ZOOM_VIEW_SKIN_ID
            var telemetry = (GraphicControl)factory.CreateTelemetryAreaZoomView("{D344425A-DF52-4334-990F-1A92E9BF8234}");
            var digital = (GraphicControl)factory.CreateDigitalAreaZoomView(VideoChannelElementsView.AREA_ZOOM_VIEW_SKIN_ID);
            foreach (var view in new[] { telemetry, digital })
            {
                view.ApplySkin();
                Assert.That(((DRAREREX.Framework.UI.Contracts.GraphicControls.AreaZoomView.IAreaZoomView)view).Style, Is.Not.Null, view.SkinId);
            }
        }

        // The telemetry panel's continuous joystick and levers (133 AbstractPseudo3DControl) take their size,
        // normal image and slice images (a component folder of the theme's resources) only from their skins, and the
        // levers panel its height; without them the joystick and levers have no size and can't be dragged.
        [Test]
        public void ClientThemeSkinsTheTelemetryPanelsJoystickAndLevers()
        {
            var factory = new UIControlsFactory();
            var joystick = (DRAREREX.Framework.UI.GraphicControls.Pseudo3DControl.AbstractPseudo3DControl)factory.CreateJoystick(DRAREREX.Framework.UI.GraphicControls.TelemetryPanel.TelemetryPanel.JOYSTICK_SKIN_ID);
            var lever = (DRAREREX.Framework.UI.GraphicControls.Pseudo3DControl.AbstractPseudo3DControl)factory.CreateLever(
                DRAREREX.Framework.UI.GraphicControls.TelemetryPanel.LeversPanel.CONTINUOUS_ZOOM_LEVER_SKIN_ID,
                DRAREREX.Framework.UI.GraphicControls.TelemetryPanel.LeversPanel.CONTINUOUS_ZOOM_LEVER_LABEL_SKIN_ID);
            var levers = (GraphicControl)factory.CreateLeversPanel(DRAREREX.Framework.UI.GraphicControls.TelemetryPanel.TelemetryPanel.LEVERS_PANEL_SKIN_ID);
            foreach (var control in new GraphicControl[] { joystick, lever, levers })
                control.ApplySkin();

            Assert.That(joystick.Width > 0 && joystick.Height > 0, "joystick size");
            Assert.That(joystick.ImageMatrix.GetLength(0), Is.GreaterThan(1));
            Assert.That(joystick.ImageMatrix.GetLength(1), Is.GreaterThan(1));
            Assert.That(lever.Width > 0 && lever.Height > 0, "lever size");
            Assert.That(lever.ImageMatrix.GetLength(1), Is.GreaterThan(1));
            Assert.That(levers.Height, Is.GreaterThanOrEqualTo(lever.Height));
        }

        // A bookmark's card on the channel (133 BookmarkView) is placed by its style's margins, which only the
        // theme gives (without them placing a new bookmark's card threw, before the observer sent it to the server), and
        // the remove dialog reads its warning image's name from the theme when its skin is applied.
        [Test]
        public void ClientThemeStylesTheBookmarkCardAndTheRemoveDialog()
        {
            // The labels measure their text with the texture manager; the card observes on the UI context.
            var textures = Mock.Of<ITextureManager>();
            ServiceLocator.RegisterInstance(textures);
            if (CallHelper.UiSynchronizationContext == null)
                CallHelper.InitializeMainTaskScheduler();
            try
            {
                var factory = new UIControlsFactory();
                var bookmark = new Norvivio.Bl.Bookmarks.Bookmark { Title = "root", Message = "Van at gate" };
                var card = (DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.BookmarkView)factory.CreateBookmarkView(bookmark, null, true);
                var remove = (DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.RemoveBookmarkDialog)factory.CreateRemoveBookmarkDialog(bookmark);
                card.ApplySkin();

                Assert.That(card.Style, Is.Not.Null);
                Assert.That(card.Style.HorizontalMargin, Is.GreaterThan(0));
                Assert.DoesNotThrow(() => remove.ApplySkin());
            }
            finally
            {
                ServiceLocator.UnregisterInstance(textures);
            }
        }

        // The top panel's export and notification panels (046 TopPanelExtender; 119 ArchiveActionPanelController
        // and NotificationPanelManager open them at their PanelHeight) take their height only from their skins; without
        // them an export's result and an export refused for an empty interval open a panel 0 px high.
        [Test]
        public void ClientThemeSizesTheExportAndNotificationPanels()
        {
            var textures = Mock.Of<ITextureManager>();
            ServiceLocator.RegisterInstance(textures);
            if (CallHelper.UiSynchronizationContext == null)
                CallHelper.InitializeMainTaskScheduler();
            try
            {
                var factory = new UIControlsFactory();
                // 046 TopPanelExtender.EXPORT_PANEL_SKIN_ID and NOTIFICATION_PANEL_SKIN_ID
                var export = (DRAREREX.Framework.UI.GraphicControls.Export.ExportPanel)factory.CreateArchiveExportPanel("{c076722a-5872-49f5-8734-5cdc7acaddb0}");
                var notification = (DRAREREX.Framework.UI.GraphicControls.NotificationPanel.NotificationPanel)factory.CreateNotificationPanel("{6E39FE8F-7133-496e-BD95-3D24AB999999}");
                export.ApplySkin();
                notification.ApplySkin();

                Assert.That(export.PanelHeight, Is.GreaterThan(0));
                Assert.That(notification.PanelHeight, Is.GreaterThan(0));
            }
            finally
            {
                ServiceLocator.UnregisterInstance(textures);
            }
        }

        // In the layout menu's delete mode each layout of the top panel's layouts tab shows its delete button
        // (133 LayoutThumbnail, GlobalConsts.CLOSE_BUTTON_SKIN_ID), which takes its picture only from its skin; without
        // it the button drew nothing and no layout could be deleted.
        [Test]
        public void ClientThemeGivesTheLayoutsDeleteButtonItsPicture()
        {
            // 133 LayoutThumbnail's delete button
            var delete = (SimpleButton)new UIControlsFactory().CreateSimpleButton("{E0EB6D1A-7778-4560-81B3-F144414E2F97}");
            delete.ApplySkin();

            Assert.That(delete.SimpleButtonStyle.NormalBackgroundImage, Is.Not.Null);
        }
    }
}
