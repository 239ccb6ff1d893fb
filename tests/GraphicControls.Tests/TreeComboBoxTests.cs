using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.UI.ThemeManagement;
using Moq;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    // The combo boxes of the client's views: the timeline's archive combo and the folder selector's filtered tree.
    [TestFixture]
    public class TreeComboBoxTests
    {
        private ThemeManager _themes;
        private IResourceManager _resources;

        [OneTimeSetUp]
        public void RegisterTheme()
        {
            // The combo's text styles read the current theme's fonts.
            var fontName = new ThemeFontName("DejaVu Sans");
            _themes = new ThemeManager();
            _themes.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            ServiceLocator.RegisterInstance<IThemeManager>(_themes);
            // No skin images: the combo's pictures stay blank. (WidgetImageResourceManager keeps the first resource
            // manager it is given; fixtures run by name, so SkinImageTests has given it its own by then.)
            _resources = Mock.Of<IResourceManager>();
            ServiceLocator.RegisterInstance(_resources);
            // The item lists observe on the UI context, which the client sets at its start.
            if (CallHelper.UiSynchronizationContext == null)
                CallHelper.InitializeMainTaskScheduler();
        }

        [OneTimeTearDown]
        public void UnregisterTheme()
        {
            ServiceLocator.UnregisterInstance(_themes);
            ServiceLocator.UnregisterInstance(_resources);
        }

        private sealed class Archive
        {
            public Archive(string name) { Name = name; }
            public string Name { get; }
        }

        [Test]
        public void ArchiveComboSelectsTheArchiveItsComparerCallsEqual()
        {
            // As HorizontalTimeline's archive combo: archives match by name, not by instance.
            var combo = new CheckTreeComboBox((a, b) => a is Archive x && b is Archive y && x.Name == y.Name);
            var first = new Archive("A");
            var second = new Archive("B");
            combo.CreateItems(new IItem[] { new TreeItemDescription("A", first), new TreeItemDescription("B", second) });

            combo.SelectedData = new Archive("B");
            Assert.AreSame(second, combo.SelectedData);

            combo.SelectedData = new Archive("C");
            Assert.IsNull(combo.SelectedData);
        }

        [Test]
        public void FilteredTreeHidesTheItemsWhoseTextLacksTheSearchText()
        {
            // As the folder selector's tree: the popup's search box filters the folders.
            var combo = new TreeComboBox { NeedFilter = true };
            combo.CreateItems(new IItem[] { new TreeItemDescription("Lobby", 1), new TreeItemDescription("Parking", 2) });
            var popup = (PopupMenu)combo.Popup;

            popup.SearchText = "lob";
            CollectionAssert.AreEqual(new object[] { 1 }, combo.Items.Where(ItemListView.IsNotHiddenByFilter).Select(i => i.Data).ToArray());

            popup.SearchText = string.Empty;
            Assert.AreEqual(2, combo.Items.Count(ItemListView.IsNotHiddenByFilter));
        }
    }
}
