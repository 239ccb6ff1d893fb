using System;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters;
using Google.Protobuf.WellKnownTypes;
using Norvivio.Bl.Events;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // An event board's archive-integrity filter has no subject: it takes events of its state from any
    // storage, and no others. A filter named after an object keeps that name.
    public class BoardEventFilterTests
    {
        private static IntegritySystemEvent integrityEvent(IntegrityEvent.Types.EState state, string storage)
        {
            var blEvent = new Norvivio.Bl.Events.Event
            {
                EventType = EEventType.EtIntegrityEvent,
                Body = Any.Pack(new IntegrityEvent { State = state, Timestamp = DateTime.Now.ToUtcTimestamp() })
            };
            blEvent.Subjects.Add(storage);
            return new IntegritySystemEvent(blEvent, "domain");
        }

        [Test]
        public void IntegrityFilterTakesItsStateFromAnySubject()
        {
            var filter = new IntegritySystemEventFilter(IntegrityEvent.Types.EState.SiCompromised);

            Assert.That(filter.Accept(integrityEvent(IntegrityEvent.Types.EState.SiCompromised, "hosts/A/MultimediaStorage.A")), Is.True);
            Assert.That(filter.Accept(integrityEvent(IntegrityEvent.Types.EState.SiCompromised, "hosts/B/MultimediaStorage.B")), Is.True);
            Assert.That(filter.Accept(integrityEvent(IntegrityEvent.Types.EState.SiTrusted, "hosts/A/MultimediaStorage.A")), Is.False);
        }

        [Test]
        public void FilterNamedAfterAnObjectWithAnOpenBraceKeepsThatName()
        {
            var filter = new PredefinedEventFilter(new ComponentRef { AccessPoint = "hosts/N1/DeviceIpint.1/SourceEndpoint.video:0:0", FriendlyName = "Gate {north" });

            var name = Task.Run(() => filter.Name);

            Assert.That(name.Wait(TimeSpan.FromSeconds(10)), Is.True, "reading the name never ends");
            Assert.That(name.Result, Is.EqualTo("Gate {north"));
        }
    }
}
