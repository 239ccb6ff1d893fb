using System;
using DRAREREX.BusinessLayer.Utility;
using garvito.ngp.BusinessLayer;
using garvito.ngp.Common;
using NUnit.Framework;

namespace BusinessLayer.Utility.Tests
{
    /// <summary>
    /// The rules the remote file browser rests on: what counts as a CD-ROM, and which host failures are
    /// swallowed and which reach the caller.
    /// </summary>
    public class RemoteFileSystemExtensionsTests
    {
        private sealed class HostFile : RemoteFile
        {
            public Func<FSPermissions> ReadPermissions = () => FSPermissions.ReadOnly;
            public Func<long> ReadSize = () => 0;

            public FSPermissions Permissions => ReadPermissions();
            public long Size { get => ReadSize(); set { } }
            public string Name => "file";
            public string Path => "/file";
            public RemoteFolder Parent => null;
            public byte[] Content { get; set; }
            public byte[] this[int offset, int size] { get => null; set { } }
        }

        [Test]
        public void CdRomIsReadOnlyWithEmptyOrDeniedSize()
        {
            Assert.That(new HostFile { ReadPermissions = () => FSPermissions.ReadWrite }.IsCdRomDrive(), Is.False);
            Assert.That(new HostFile().IsCdRomDrive(), Is.True);
            Assert.That(new HostFile { ReadSize = () => 10 }.IsCdRomDrive(), Is.False);
            Assert.That(new HostFile { ReadSize = () => throw new UnauthorizedAccessException() }.IsCdRomDrive(), Is.True);
        }

        [Test]
        public void LostConnectionReachesCallerOtherFailuresGiveNone()
        {
            var lost = new NetworkConnectionException("lost", null);
            var file = new HostFile { ReadPermissions = () => throw new InvalidOperationException("wrapped", lost) };
            Assert.That(Assert.Throws<NetworkConnectionException>(() => file.GetPermissions()), Is.SameAs(lost));

            file.ReadPermissions = () => throw new InvalidOperationException("other");
            Assert.That(file.GetPermissions(), Is.EqualTo(FSPermissions.None));
            Assert.That(file.IsAlive(), Is.False);
        }
    }
}
