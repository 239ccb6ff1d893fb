using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using Moq;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Logic;
using NUnit.Framework;
using AlertState = Norvivio.Bl.Events.AlertState;

namespace GraphicControls.Tests
{
    // The archive search panel's rules (the main window's fragment search): a rule's view bound to the camera's
    // selected query edits that query's parameter and puts it into the search filter; and the macro editor's
    // rule views, built on the same theme. (Named to run after
    // SkinImageTests, which must give WidgetImageResourceManager its resource manager first.)
    [TestFixture]
    public class UniversalSearchRuleTests
    {
        private ThemeManager _themes;
        private IResourceManager _resources;
        private ITextureManager _textures;

        [OneTimeSetUp]
        public void RegisterTheme()
        {
            var fontName = new ThemeFontName("DejaVu Sans");
            _themes = new ThemeManager();
            _themes.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            ServiceLocator.RegisterInstance<IThemeManager>(_themes);
            _resources = Mock.Of<IResourceManager>();
            ServiceLocator.RegisterInstance(_resources);
            // The labels measure their text through the texture manager.
            _textures = Mock.Of<ITextureManager>();
            ServiceLocator.RegisterInstance(_textures);
        }

        [OneTimeTearDown]
        public void UnregisterTheme()
        {
            ServiceLocator.UnregisterInstance(_themes);
            ServiceLocator.UnregisterInstance(_resources);
            ServiceLocator.UnregisterInstance(_textures);
        }

        private static ArchiveDataSource sourceSelecting(ICriterion criterion)
        {
            var camera = new Mock<ICameraAdapter>();
            var queries = new Mock<IQueryManager>();
            queries.Setup(m => m.SelectedQuery).Returns(new KeyValuePair<ICameraAdapter, IQuery>(camera.Object, Mock.Of<IQuery>(q => q.Criterion == criterion)));
            camera.Setup(c => c.QueryManager).Returns(queries.Object);
            var channel = new Mock<IVideoChannel>();
            channel.Setup(c => c.Camera).Returns(camera.Object);
            return new ArchiveDataSource(channel.Object, new[] { camera.Object });
        }

        [Test]
        public void PlateRuleSearchesThePlateTextAmongPlateRecognitionEventsOfAnyInitiator()
        {
            var criterion = new LPRCriterion();
            criterion.Parameters.OfType<LPRParameter>().Single().LPR = "A123";
            var source = sourceSelecting(criterion);

            new LPRPropertyView { DataSource = source };

            Assert.AreEqual("A123", source.Filter.LPRText);
            var initiator = source.Filter.Initiators.Single();
            Assert.AreEqual(EventFilter.LPR, initiator.AlertFlagType);
            Assert.AreEqual(EventFilter.All, initiator.Initiators);
        }

        // A new period re-enters the search, which builds the rule again for the query; its detector-event
        // filter is shown again and goes into the search filter.
        [Test]
        public void AnEventRuleBuiltAgainShowsItsShownFilterAndSearchesItsEventType()
        {
            System.Threading.SynchronizationContext.SetSynchronizationContext(new System.Threading.SynchronizationContext());
            DRAREREX.Framework.Utility.CallHelper.InitializeMainTaskScheduler();
            var criterion = new EventsCriterion();
            criterion.Parameters.OfType<EventFilterParameter>().Single().EventType = EventFilter.DetectorEvents;
            // a camera with no detectors and no rays (the filter's initiator list is built from them)
            var camera = new Mock<ICameraAdapter> { DefaultValue = DefaultValue.Mock };
            camera.Setup(c => c.QueryManager.SelectedQuery).Returns(new KeyValuePair<ICameraAdapter, IQuery>(camera.Object, Mock.Of<IQuery>(q => q.Criterion == criterion)));
            var source = new ArchiveDataSource(Mock.Of<IVideoChannel>(c => c.Camera == camera.Object), new[] { camera.Object });

            var rule = new EventSearchRuleView { DataSource = source };

            Assert.AreEqual(1, rule.PropertyControls<EventPropertyView>().Count());
            Assert.That(() => source.Filter.Initiators.Select(i => i.AlertFlagType).ToArray(), Is.EqualTo(new[] { EventFilter.DetectorEvents }).After(5000, 50));
        }

        // Before a camera is bound the panel offers only the time rule; its add button adds it.
        [Test]
        public void TimeRuleIsAddedToThePanelWithNoCameraBound()
        {
            var view = new ArchiveSearchRulesView();
            var add = (DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button)view.Controls.Single(c => c.Name == "AddPropertyButton");

            Assert.DoesNotThrow(() => add.ProcessMouseClick(new DRAREREX.Framework.Utility.ChainedMouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, 5, 5, 0)));
            Assert.AreEqual(1, view.PropertyControls<TimeSearchRuleView>().Count());
        }

        [TestCase(true, false, GenderType.Male)]
        [TestCase(false, true, GenderType.Female)]
        [TestCase(true, true, GenderType.Unknown)] // both genders filter nothing
        public void FaceRuleFiltersByTheOneGenderChecked(bool male, bool female, GenderType expected)
        {
            var criterion = new FaceCriterion();
            var gender = criterion.Parameters.OfType<GenderParameter>().Single();
            gender.IsMale = male;
            gender.IsFemale = female;
            var source = sourceSelecting(criterion);

            new GenderPropertyView { DataSource = source };

            Assert.AreEqual(expected, source.Filter.Gender);
        }

        // The macro editor's rules: a rule view edits the rule at its place in its parent's list.
        private class MacroRuleList : ViewWithProperties, IMacroRules
        {
            public List<GuiMacroRule> Rules { get; } = new List<GuiMacroRule>();
            public int StartIndex => 0;
            protected override void OnInsertPropertyView(ViewWithProperties view, int index) => Controls.Add(view);
        }

        private class SpeakerRuleView : MacroObjectRuleView<GuiMacroRule>
        {
            public Task<IEnumerable<MacroComponentNamedValue<string>>> Speakers(bool deviceSpeakers) => GetSpeakersAsync(deviceSpeakers);
        }

        private static MacroDataSource macroSource(IDomainServiceProxy domain)
        {
            return new MacroDataSource(null, null, null) { Root = Mock.Of<IRootContainer>(r => r.DomainService == domain) };
        }

        // A rule that requires a comment for a confirmed alarm keeps it when its view is filled and read back.
        [Test]
        public void AlertRuleKeepsTheConfirmedAlarmThatRequiresAComment()
        {
            var view = new AlertRequiredCommentPropertyView();

            view.RequiredComment = new List<AlertState.Types.ESeverity> { AlertState.Types.ESeverity.SvAlarm, AlertState.Types.ESeverity.SvFalse };

            CollectionAssert.AreEquivalent(new[] { AlertState.Types.ESeverity.SvAlarm, AlertState.Types.ESeverity.SvFalse }, view.RequiredComment);
        }

        // An existing counter rule opened in the editor keeps its operation when another property is edited.
        [Test]
        public void CounterRuleKeepsItsStoredOperationWhenEdited()
        {
            var domain = new Mock<IDomainServiceProxy>();
            domain.Setup(d => d.GetCountersAsync(It.IsAny<CancellationToken>()))
                .ReturnsAsync(new[] { new CounterConfig { Guid = "c1", Name = "Entrance" } });
            var list = new MacroRuleList { DataSource = macroSource(domain.Object) };
            var rule = new GuiCounterActionRule { CounterId = "c1", Action = CounterAction.Types.EOperation.Stop };
            list.Rules.Add(rule);

            var view = (CounterActionRuleView)list.AddPropertyView(typeof(CounterActionRuleView), false);
            var counter = view.PropertyControls<CounterPropertyView>().Single();
            // the operation is loaded right after the counter, once the counters have come
            Assert.That(() => counter.Value, Is.EqualTo("c1").After(5000, 50));
            Thread.Sleep(200);
            view.IsModified = true;

            Assert.AreEqual(CounterAction.Types.EOperation.Stop, rule.Action);
        }

        private static garvito.ngp.BusinessLayer.ITypedContainer<T> container<T>(params T[] items) where T : class, DRAREREX.BusinessLayer.Contracts.Domain.INamedComponent
        {
            var container = new Mock<garvito.ngp.BusinessLayer.ITypedContainer<T>>();
            container.Setup(c => c.GetEnumerator()).Returns(() => ((IEnumerable<T>)items).GetEnumerator());
            return container.Object;
        }

        // A condition saved for a detector's second event is found as that event, not as the detector's first.
        [Test]
        public void DetectorConditionIsFoundAsItsOwnEventOfTheDetector()
        {
            const string supplier = "hosts/Server1/AVDetector.1/EventSupplier";
            var motion = Mock.Of<DRAREREX.BusinessLayer.Contracts.Domain.IDetectorEvent>(e => e.Name == "Motion" && e.EventSupplierName == supplier);
            var tamper = Mock.Of<DRAREREX.BusinessLayer.Contracts.Domain.IDetectorEvent>(e => e.Name == "Tamper" && e.EventSupplierName == supplier);
            var detector = Mock.Of<IDetector>(d => d.Events == new[] { motion, tamper });
            var camera = Mock.Of<garvito.ngp.BusinessLayer.ICamera>(c => c.Detectors == container(detector));
            var domain = Mock.Of<garvito.ngp.BusinessLayer.IDomain>(d => d.Cameras == container(camera));

            var info = DetectorInfo.FromCondition(domain, new DetectorInfo(camera, detector, tamper).CreateCondition(default));

            Assert.AreSame(tamper, info.Event);
        }

        // A voice rule that offers device speakers lists the domain's device speakers beside its host speakers.
        [Test]
        public async Task SpeakerChoiceWithDeviceSpeakersListsTheDeviceSpeakers()
        {
            var domain = new Mock<IDomainServiceProxy>();
            domain.Setup(d => d.GetComponentsAsync(It.IsAny<ComponentType>(), It.IsAny<EViewMode>(), It.IsAny<CancellationToken>()))
                .ReturnsAsync(new List<Component>());
            domain.Setup(d => d.GetComponentsAsync(ComponentType.Speaker, It.IsAny<EViewMode>(), It.IsAny<CancellationToken>()))
                .ReturnsAsync(new List<Component> { new Component { AccessPoint = "hosts/Server1/DeviceIpint.1/SourceEndpoint.speaker:0", DisplayName = "Hall speaker" } });
            var view = new SpeakerRuleView { DataSource = macroSource(domain.Object) };

            var speakers = await view.Speakers(true);

            CollectionAssert.AreEqual(new[] { "Hall speaker" }, speakers.Select(s => s.DisplayName).ToArray());
        }
    }
}
