using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using DRAREREX.Framework.UI.Utility;
using NUnit.Framework;

namespace UI.Utility.Tests
{
    /// <summary>
    /// Small helpers that the dialogs and loaders use, given ordinary input.
    /// </summary>
    [TestFixture]
    public class UtilityHelperTests
    {
        /// <summary>
        /// Hands over at most three bytes per Read, as network and decoder streams may.
        /// </summary>
        private class ChunkedStream : MemoryStream
        {
            public ChunkedStream(byte[] data) : base(data) { }

            public override int Read(byte[] buffer, int offset, int count)
            {
                return base.Read(buffer, offset, Math.Min(count, 3));
            }
        }

        [Test]
        public void ReadIntoMemory_CopiesTheWholeStreamWhereverItStandsAndHoweverItReads()
        {
            var data = Encoding.ASCII.GetBytes("map image bytes");

            var written = new MemoryStream();
            written.Write(data, 0, data.Length);
            Assert.That(written.ReadIntoMemory().ToArray(), Is.EqualTo(data), "a stream just written to stands at its end");

            Assert.That(new ChunkedStream(data).ReadIntoMemory().ToArray(), Is.EqualTo(data));
        }

        [Test, Timeout(10000)]
        public void NameValidators_AnswerAtOnceAndTakeDottedDomainNames()
        {
            const string error = "error";
            var domainValidator = new DomainNameValidator();
            var serverValidator = new ServerNameValidator();

            // A long name with one character that is not allowed, typed at the end.
            var name = new string('a', 40) + "_";
            Assert.That(serverValidator.Validate(name), Is.Not.Empty);
            Assert.That(domainValidator.Validate(name, error), Is.EqualTo(error));

            Assert.That(serverValidator.Validate("Server-1"), Is.Empty);
            Assert.That(domainValidator.Validate("Domain-1", error), Is.Empty);
            Assert.That(domainValidator.Validate("video.example.com", error), Is.Empty);
        }

        [Test]
        public void NaturalComparer_SortsNumbersByValueAndAnswersBothOrdersAlike()
        {
            var comparer = new NaturalComparer();

            Assert.That(comparer.Compare("Camera 01 b", "Camera 1 a"), Is.GreaterThan(0));
            Assert.That(comparer.Compare("Camera 1 a", "Camera 01 b"), Is.LessThan(0));
            Assert.That(comparer.Compare("Zone A1", "ZoneA 1"), Is.EqualTo(-comparer.Compare("ZoneA 1", "Zone A1")));

            var names = new[] { "Camera 10", "Camera 2", "Camera 01 b", "Camera 1 a" };
            Assert.That(names.OrderBy(n => n, comparer), Is.EqualTo(new[] { "Camera 1 a", "Camera 01 b", "Camera 2", "Camera 10" }));
        }

        [Test]
        public void SpectrumColorComparer_PutsGraysFromWhiteToBlackBeforeTheColours()
        {
            var colors = new[] { Color.Red, Color.Black, Color.Blue, Color.White, Color.Gray };

            Assert.That(colors.OrderBy(c => c, new SpectrumColorComparer()).Select(c => c.Name),
                Is.EqualTo(new[] { "White", "Gray", "Black", "Red", "Blue" }));
        }
    }
}
