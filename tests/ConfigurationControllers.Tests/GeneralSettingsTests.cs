using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Configuration.SerializableObjects;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects;
using Moq;
using NUnit.Framework;
using Settings = DRAREREX.BusinessLayer.Contracts.Configuration.Settings;

namespace ConfigurationControllers.Tests
{
    /// <summary>
    /// The general tab's settings pages: an edit in the page's editor marks the page changed, and applying
    /// it saves the edited value through the configuration manager and leaves the page unchanged.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class GeneralSettingsTests
    {
        private ThemeManager _themeManager;
        private IWinFormControlAppearanceSetter _appearanceSetter;

        [SetUp]
        public void SetUp()
        {
            // The editors take their look from the program's theme.
            var fontName = new ThemeFontName("Tahoma", "DejaVu Sans");
            _themeManager = new ThemeManager();
            _themeManager.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            _appearanceSetter = new DRAREREX.Framework.UI.Component.WinFormControlAppearanceSetter(_themeManager, "{00000000-0000-0000-0000-000000000001}");
            ServiceLocator.RegisterInstance<IThemeManager>(_themeManager);
            ServiceLocator.RegisterInstance<IWinFormControlAppearanceSetter>(_appearanceSetter);
        }

        [TearDown]
        public void TearDown()
        {
            ServiceLocator.UnregisterInstance(_themeManager);
            ServiceLocator.UnregisterInstance(_appearanceSetter);
        }

        [Test]
        public void AlertTimeoutEditIsSavedOnApply()
        {
            var live = new AlertTimeoutSettings { AlertPendingMaxTimeInSeconds = 300 };
            Settings.IAlertTimeoutSettings saved = null;
            var manager = new Mock<IConfigurationManager>();
            manager.SetupGet(m => m.AlertTimeoutSettings).Returns(live);
            manager.Setup(m => m.SaveAlertTimeoutSettings(It.IsAny<Settings.IAlertTimeoutSettings>()))
                   .Callback<Settings.IAlertTimeoutSettings>(s => saved = s);

            var page = AlertTimeoutSettingsConfigurableObject.Create(manager.Object);
            // Selected in the tab: its properties are loaded before its editor is shown.
            page.Descriptor.AcquireProperties();
            var editor = (AlertTimeoutSettingsEditor)page.GetEditor();
            Assert.That(editor.AlertPendingMaxTimeInSeconds, Is.EqualTo(300));

            // The operator sets the pending limit's minutes from 5 to 2.
            var pendingPicker = editor.Controls.Find("_alertPendingMaxTimeInSecondsNumeric", true).Single();
            ((NumericUpDown)pendingPicker.Controls.Find("_minutesUpDown", true).Single()).Value = 2;
            Assert.That(page.EditingStatus, Is.EqualTo(EditingStatus.Changed));

            page.ApplyChanges(null).GetAwaiter().GetResult();

            Assert.That(saved, Is.Not.Null);
            Assert.That(saved.AlertPendingMaxTimeInSeconds, Is.EqualTo(120));
            Assert.That(page.EditingStatus, Is.EqualTo(EditingStatus.Unchanged));
        }

        [Test]
        public void LogonLockTimeEditIsSavedOnApply()
        {
            // The application options' logon page sets the idle lock time the idle tracking reads.
            IUIOptions saved = null;
            var manager = new Mock<IConfigurationManager>();
            manager.SetupGet(m => m.UIOptions).Returns(new UIOptions());
            manager.Setup(m => m.SaveUIOptions(It.IsAny<IUIOptions>())).Callback<IUIOptions>(o => saved = o);
            // Saving refreshes the media engine's options from the stored UI options.
            var storage = Mock.Of<IConfigurationStorage>(st => st.UIOptions == new UIOptions());
            var environment = new Mock<DRAREREX.Framework.Utility.Contracts.IApplicationEnvironment> { DefaultValue = DefaultValue.Mock };
            ServiceLocator.RegisterInstance(storage);
            ServiceLocator.RegisterInstance(environment.Object);

            var page = LogonConfigurableObject.Create(manager.Object);
            page.Descriptor.AcquireProperties();
            var editor = page.GetEditor();
            // The operator sets the lock time's minutes from 0 to 1.
            ((DateTimePicker)editor.Controls.Find("_lockAppTimePicker", true).Single()).Value = DateTime.Today.AddMinutes(1);
            Assert.That(page.EditingStatus, Is.EqualTo(EditingStatus.Changed));

            try
            {
                page.ApplyChanges(null).GetAwaiter().GetResult();
            }
            finally
            {
                ServiceLocator.UnregisterInstance(storage);
                ServiceLocator.UnregisterInstance(environment.Object);
            }

            Assert.That(saved.LockAppTime, Is.EqualTo(TimeSpan.FromMinutes(1)));
            Assert.That(page.EditingStatus, Is.EqualTo(EditingStatus.Unchanged));
        }

        [Test]
        public void JournalDepthTypedAfterTheClampIsSavedOnApply()
        {
            // 5000 typed shows 1000 (the designer's limit), then 6 typed; Apply saves what the field shows.
            Settings.IJournalSettings saved = null;
            var page = createJournalPage(s => saved = s);
            using (var host = new Form())
            {
                host.Controls.Add(page.GetEditor());
                host.Show();
                var depth = (NumericUpDown)host.Controls.Find("_depthOfStoringSystemJournalNumeric", true).Single();
                var cleanup = (NumericUpDown)host.Controls.Find("_cleanupPeriodNumeric", true).Single();
                var typing = depth.Controls.OfType<TextBox>().Single();
                foreach (var typed in new[] { "5000", "6" })
                {
                    depth.Focus();
                    typing.Text = typed;
                    cleanup.Focus();
                }
                page.ApplyChanges(null).GetAwaiter().GetResult();
            }

            Assert.That(saved.SystemJournalRetentionPeriodDays, Is.EqualTo(6));
        }

        [Test]
        public void AppliedJournalPageHasNothingUnsaved()
        {
            var page = createJournalPage(s => { });
            using (var host = new Form())
            {
                host.Controls.Add(page.GetEditor());
                host.Show();
                ((NumericUpDown)host.Controls.Find("_depthOfStoringSystemJournalNumeric", true).Single()).Value = 7;
                page.ApplyChanges(null).GetAwaiter().GetResult();
            }

            // The tab's Apply caption and the question on Exit both read the pages' status.
            Assert.That(page.EditingStatus, Is.EqualTo(EditingStatus.Unchanged));
        }

        private static JournalSettingsConfigurableObject createJournalPage(Action<Settings.IJournalSettings> onSave)
        {
            var manager = new Mock<IConfigurationManager>();
            manager.SetupGet(m => m.JournalSettings).Returns(new JournalSettings());
            manager.Setup(m => m.SaveJournalSettings(It.IsAny<Settings.IJournalSettings>())).Callback(onSave);
            var page = JournalSettingsConfigurableObject.Create(manager.Object);
            page.Descriptor.AcquireProperties();
            return page;
        }

        [Test]
        public void GeneralDialogShownWithItsSkinSizesItsTreeIcons()
        {
            // The client settings page puts the general dialog on the form, which applies its skin.
            // The dialog's tree observes on the UI context, which the client sets at its start.
            if (DRAREREX.Framework.Utility.CallHelper.UiSynchronizationContext == null)
            {
                System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                DRAREREX.Framework.Utility.CallHelper.InitializeMainTaskScheduler();
            }
            var icon = new Mock<IBitmapWrapper>();
            icon.SetupGet(i => i.Bitmap).Returns(new Bitmap(16, 16));
            var resources = new Mock<IResourceManager>();
            resources.Setup(r => r.GetSvgResource(It.IsAny<Size>(), It.IsAny<string>(), It.IsAny<Color?>(), It.IsAny<Color?>(), It.IsAny<bool>()))
                     .Returns(icon.Object);
            ServiceLocator.RegisterInstance<IResourceManager>(resources.Object);
            try
            {
                var dialog = new GeneralConfigurationDialog("GeneralConfigurationDialogSkin", null);
                dialog.BaseStyle = new DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.BaseConfigurationDialogStyle
                {
                    TreeIconSize = new Size(20, 20), StateIconSize = new Size(16, 16), PropertyStatusIconSize = new Size(12, 12)
                };
                using (var form = new Form())
                {
                    form.Controls.Add(dialog);
                    var tree = (TreeView)dialog.Controls.Find("LeftSideTreeView", true).Single();
                    Assert.That(tree.ImageList.ImageSize, Is.EqualTo(new Size(20, 20)));
                }
            }
            finally
            {
                ServiceLocator.UnregisterInstance(resources.Object);
            }
        }

        [Test]
        public void CommonExportPageShowsTheDomainsPdfAreas()
        {
            // The export page puts the domain's PDF areas on its preview panel's area editor.
            var loaded = new DRAREREX.BusinessLayer.Configuration.Settings.CommonExportSettings { PdfCommentPosition = new RectangleF(0.1f, 0.6f, 0.8f, 0.3f) };
            var manager = new Mock<IConfigurationManager>();
            manager.SetupGet(m => m.CommonExportSettings).Returns(loaded);
            var page = CommonExportSettingsConfigurableObject.Create(manager.Object);
            page.Descriptor.AcquireProperties();
            var resources = new Mock<IResourceManager> { DefaultValue = DefaultValue.Mock };
            ServiceLocator.RegisterInstance<IResourceManager>(resources.Object);
            try
            {
                var editor = (CommonExportSettingsEditor)page.GetEditor();

                Assert.That(editor.PdfCommentPosition, Is.EqualTo(loaded.PdfCommentPosition));
            }
            finally
            {
                ServiceLocator.UnregisterInstance(resources.Object);
            }
        }

        [Test]
        public void JournalEditIsPublishedToTheTabsStatusCount()
        {
            var manager = new Mock<IConfigurationManager>();
            manager.SetupGet(m => m.JournalSettings).Returns(new JournalSettings());
            var page = JournalSettingsConfigurableObject.Create(manager.Object);
            page.Descriptor.AcquireProperties();
            var editor = page.GetEditor();
            // Shown in the dialog, the editor's bindings are live.
            var host = new Form();
            host.Controls.Add(editor);
            host.Show();
            // The tab's controller recounts its status (and so enables Apply) from each page's StatusChanged.
            var published = new System.Collections.Generic.List<EditingStatus>();
            using (page.StatusChanged.Subscribe(p => published.Add(p.EditingStatus)))
            {
                // The operator raises the journal's depth from 1 to 2 days.
                ((NumericUpDown)editor.Controls.Find("_depthOfStoringSystemJournalNumeric", true).Single()).Value = 2;
            }

            Assert.That(published, Does.Contain(EditingStatus.Changed));
            host.Dispose();
        }

        [Test]
        public void DisposedHotKeysPageStopsFollowingTheDomainsMacros()
        {
            // The page's macro list observes on the UI context, which the client sets at its start.
            if (DRAREREX.Framework.Utility.CallHelper.UiSynchronizationContext == null)
            {
                System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                DRAREREX.Framework.Utility.CallHelper.InitializeMainTaskScheduler();
            }
            var followers = 0;
            var roots = new Mock<IExtendedObservableList<IRootContainer>>();
            roots.Setup(r => r.Connect(It.IsAny<Func<IRootContainer, bool>>()))
                 .Returns(System.Reactive.Linq.Observable.Create<DynamicData.IChangeSet<IRootContainer>>(o => { followers++; return () => followers--; }));
            var provider = new Mock<IBusinessLayerProvider>();
            provider.SetupGet(p => p.RootCollection.Roots).Returns(roots.Object);
            var keys = new Mock<DRAREREX.Framework.UI.Contracts.Joystick.IHotKeysInputManager> { DefaultValue = DefaultValue.Mock };
            var builder = new DRAREREX.Framework.Joystick.HkCommandBuilder();
            ServiceLocator.RegisterInstance(provider.Object);
            ServiceLocator.RegisterInstance(keys.Object);
            ServiceLocator.RegisterInstance(builder);
            try
            {
                var page = HotKeysSettingsConfigurableObject.Create();
                Assert.That(followers, Is.EqualTo(1));

                page.Dispose();

                Assert.That(followers, Is.Zero);
            }
            finally
            {
                ServiceLocator.UnregisterInstance(provider.Object);
                ServiceLocator.UnregisterInstance(keys.Object);
                ServiceLocator.UnregisterInstance(builder);
            }
        }
    }
}
