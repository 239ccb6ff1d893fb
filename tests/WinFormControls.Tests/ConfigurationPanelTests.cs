using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog;
using Moq;
using NUnit.Framework;

namespace WinFormControls.Tests
{
    /// <summary>
    /// The configuration dialogs' controls: the keys the property grid lets through, a dialog made without its tree, the
    /// devices dialog's delete keys, and the cameras kept checked in the same-camera list when its tree is rebuilt.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ConfigurationPanelTests
    {
        // The trees observe on the UI context, which the client sets at its start.
        [SetUp]
        public void SetUp() => TreeNodeComposerTests.SetUpUiContext();

        private sealed class Grid : ConfigurationPropertyGrid
        {
            public bool Handles(Keys keys)
            {
                var message = new Message();
                return ProcessCmdKey(ref message, keys);
            }
        }

        [Test]
        public void OnlyCtrlCIsSwallowedByThePropertyGrid()
        {
            var grid = new Grid();
            Assert.That(grid.Handles(Keys.Control | Keys.C), Is.True);
            Assert.That(grid.Handles(Keys.Control | Keys.S), Is.False);
        }

        private sealed class Dialog : BaseConfigurationDialogWithDisplayableObjects
        {
            public Dialog() : base("Test", DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar.ConfigurationTabs.Devices,
                DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.BaseDialogFeatures.Buttons) { }
        }

        [Test]
        public void ADialogWithoutTheTreeIsMade()
        {
            // The dialog's fonts come from the program's theme.
            var fontName = new ThemeFontName("Tahoma", "DejaVu Sans");
            var themeManager = new ThemeManager();
            themeManager.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            ServiceLocator.RegisterInstance<IThemeManager>(themeManager);
            try
            {
                Assert.DoesNotThrow(() => new Dialog().Dispose());
            }
            finally
            {
                ServiceLocator.UnregisterInstance(themeManager);
            }
        }

        private sealed class Devices : DeviceConfigurationDialog
        {
            public Devices() : base("Test", Factory(), new Mock<IFrameTimer>().Object) { }

            // The previews are the video engine's; here they are plain controls.
            private static IUIControlsFactory Factory()
            {
                var factory = new Mock<IUIControlsFactory> { DefaultValue = DefaultValue.Mock };
                factory.Setup(f => f.CreateDevicePreview(It.IsAny<IFrameTimer>(), It.IsAny<bool>()))
                    .Returns(() => Mock.Of<DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IDevicePreview>(p => p.Control == new Control()));
                factory.Setup(f => f.CreateTextSourcePreview(It.IsAny<IFrameTimer>()))
                    .Returns(() => Mock.Of<DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ITextSourcePreview>(p => p.Control == new Control()));
                return factory.Object;
            }

            public void Press(Keys keys) => OnTreeViewKeyDown(new KeyEventArgs(keys));
        }

        [Test]
        public void ShiftDeleteInTheFolderViewCutsAndDeletesNothing()
        {
            // The dialog's graphic controls are made on the UI thread: this one becomes it, with the same UI context.
            System.Threading.SynchronizationContext.SetSynchronizationContext(DRAREREX.Framework.Utility.CallHelper.UiSynchronizationContext);
            DRAREREX.Framework.Utility.CallHelper.InitializeMainTaskScheduler();
            var fontName = new ThemeFontName("Tahoma", "DejaVu Sans");
            var themeManager = new ThemeManager();
            themeManager.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            ServiceLocator.RegisterInstance<IThemeManager>(themeManager);
            var resources = new Mock<IResourceManager> { DefaultValue = DefaultValue.Mock };
            resources.Setup(r => r.GetResource(It.IsAny<string>())).Returns(() => new Bitmap(16, 16));
            ServiceLocator.RegisterInstance(resources.Object);
            ServiceLocator.RegisterInstance(Mock.Of<IWinFormControlAppearanceSetter>(a => a.Style == new WinFormControlStyle()));
            try
            {
                using (var dialog = new Devices())
                {
                    dialog.SetObjectRemoveEnabled(true);
                    // The user clicks the folders tab under the tree.
                    System.Collections.Generic.IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
                    var folders = All(dialog).OfType<DeviceOrFolderSwitcher>().Single().Labels.Last();
                    typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(folders, new object[] { System.EventArgs.Empty });
                    var deletes = 0;
                    dialog.DisplayableObjectsCollectionDeleted += (sender, e) => deletes++;

                    dialog.Press(Keys.Delete | Keys.Shift);
                    Assert.That(deletes, Is.EqualTo(0));
                    dialog.Press(Keys.Delete);
                    Assert.That(deletes, Is.EqualTo(1));
                }
            }
            finally
            {
                ServiceLocator.UnregisterInstance(themeManager);
                ServiceLocator.UnregisterInstance<IResourceManager>();
                ServiceLocator.UnregisterInstance<IWinFormControlAppearanceSetter>();
            }
        }

        [Test]
        public void ACameraUncheckedUnderACheckedServerStaysUncheckedWhenTheListIsRebuilt()
        {
            object server = new object(), first = new object(), second = new object();
            TreeNode Tree() => new TreeNode("all", new[] { new TreeNode("server", new[] { new TreeNode("1") { Tag = first }, new TreeNode("2") { Tag = second } }) { Tag = server } });

            using (var dialog = new SameCameraCollectionDialog())
            {
                var tree = Tree();
                dialog.Initialize(tree);
                tree.Nodes[0].Checked = true;
                tree.Nodes[0].Nodes[0].Checked = false;

                var rebuilt = Tree();
                dialog.Initialize(rebuilt);

                Assert.That(rebuilt.Nodes[0].Nodes[0].Checked, Is.False);
                Assert.That(rebuilt.Nodes[0].Nodes[1].Checked, Is.True);
                Assert.That(dialog.SelectedNodes.Select(n => n.Tag), Has.No.Member(first).And.Member(second));
            }
        }
    }
}
