using System;
using DRAREREX.Framework.UI.Utility.Wizard;
using DRAREREX.Framework.UI.Utility.Wizard.Contracts;
using DRAREREX.Framework.Utility;
using NUnit.Framework;

namespace UI.Utility.Tests
{
    /// <summary>
    /// The support tool's wizard (system information, collecting logs, finish) as WizardController
    /// drives it: the view only raises events, the states decide where to go.
    /// </summary>
    [TestFixture]
    public class WizardTests
    {
        private class Page : AbstractPage
        {
        }

        private class State : AbstractState<Page>
        {
            public Func<State, IState> Next = _ => null;
            public bool FinalPageClosed;
            public bool? AbortedWhileClosing;

            public State(IState previousState, bool isFinish = false)
                : base(new Page(), previousState)
            {
                SetNextStateAvailability(!isFinish);
                if (isFinish)
                {
                    SetFinishState(true);
                }
            }

            public override IState GetNextState() => Next(this);

            public override void ProcessFinalPageClosing() => FinalPageClosed = true;

            public override void AbortProcess(bool closing) => AbortedWhileClosing = closing;

            public void RequestBack() => OnPreviousPageRequested();
        }

        private class View : IWizardView
        {
            public event EventHandler NextPageRequested;
            public event EventHandler PreviousPageRequested;
            public event EventHandler FinalPageClosing;
            public event DataEventHandler<bool> ProcessAborted;

            public IPage Page { get; set; }

            public void ShowButtons(bool show)
            {
            }

            public void Close()
            {
            }

            public void Next() => NextPageRequested.Call(this);
            public void Back() => PreviousPageRequested.Call(this);
            public void Finish() => FinalPageClosing.Call(this);
            public void Abort(bool closing) => ProcessAborted.Call(this, closing);
        }

        private View _view;
        private State _systemInformation;
        private State _collectingLogs;
        private State _finish;

        [SetUp]
        public void SetUp()
        {
            _view = new View();
            _systemInformation = new State(null)
            {
                Next = first => _collectingLogs = new State(first) { Next = second => _finish = new State(second, true) }
            };
            new WizardController(_view, _systemInformation);
        }

        [Test]
        public void NextAndBackWalkThePagesInOrderUpToTheFinishPage()
        {
            Assert.AreSame(_systemInformation.TypedPage, _view.Page);
            Assert.IsFalse(_view.Page.IsPreviousPageAvailable);

            _view.Next();
            Assert.AreSame(_collectingLogs.TypedPage, _view.Page);
            Assert.IsTrue(_view.Page.IsPreviousPageAvailable);

            _view.Back();
            Assert.AreSame(_systemInformation.TypedPage, _view.Page);

            _view.Next();
            _view.Next();
            Assert.AreSame(_finish.TypedPage, _view.Page);
            Assert.IsTrue(_view.Page.IsFinishPage);
            Assert.IsFalse(_view.Page.IsNextPageAvailable);
            Assert.IsFalse(_view.Page.IsCancelAvailable);

            _view.Finish();
            Assert.IsTrue(_finish.FinalPageClosed);
        }

        [Test]
        public void OnlyTheCurrentStateCanSendTheWizardBackOrBeAborted()
        {
            _view.Next();
            _view.Next();
            var finish = _finish;

            finish.RequestBack();
            Assert.AreSame(_collectingLogs.TypedPage, _view.Page);

            // The finish state left behind is detached: a second request changes nothing.
            finish.RequestBack();
            Assert.AreSame(_collectingLogs.TypedPage, _view.Page);

            _view.Abort(true);
            Assert.AreEqual(true, _collectingLogs.AbortedWhileClosing);
            Assert.IsNull(finish.AbortedWhileClosing);
        }
    }
}
