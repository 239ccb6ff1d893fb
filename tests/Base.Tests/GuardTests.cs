using System;
using NUnit.Framework;

namespace Base.Tests
{
    public class SmokeTests
    {
        [Test]
        public void Runs() { Assert.Pass(); }
    }
}
