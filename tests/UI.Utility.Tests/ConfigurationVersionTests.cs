using System;
using System.Reflection;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Configuration.SerializableObjects;
using NUnit.Framework;

namespace UI.Utility.Tests
{
    /// <summary>
    /// Stored configuration loaded back through its deserialization constructors, as data written
    /// by an older or a newer version of the client: the version check each class names decides.
    /// </summary>
    [TestFixture]
    public class ConfigurationVersionTests
    {
        /// <summary>
        /// The entries the object writes now, with the version entry set to the given version.
        /// </summary>
        private static T load<T>(ISerializable saved, string versionEntry, int version)
        {
            var written = new SerializationInfo(typeof(T), new FormatterConverter());
            saved.GetObjectData(written, new StreamingContext());
            var info = new SerializationInfo(typeof(T), new FormatterConverter());
            foreach (SerializationEntry entry in written)
            {
                info.AddValue(entry.Name, entry.Name == versionEntry ? version : entry.Value);
            }
            try
            {
                return (T)Activator.CreateInstance(typeof(T), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                    null, new object[] { info, new StreamingContext() }, null);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        [Test]
        public void CameraConfiguration_LoadsOlderDataAndRefusesNewer()
        {
            var saved = new CameraConfiguration("camera 1");

            var older = load<CameraConfiguration>(saved, "KeyToCameraConfigMap.version", 1);
            Assert.That(older.CameraName, Is.EqualTo("camera 1"));
            Assert.That(older.Queries, Is.Null, "version 1 data has no queries to read");
            Assert.Throws<InvalidOperationException>(() => load<CameraConfiguration>(saved, "KeyToCameraConfigMap.version", 4));
        }

        [Test]
        public void PTZTimeoutSettings_LoadDataOfAnyVersion()
        {
            var saved = new PTZTimeoutSettings { PTZMaxIdleTimeInSeconds = 90 };

            Assert.That(load<PTZTimeoutSettings>(saved, "PTZTimeoutSettings_version", 5).PTZMaxIdleTimeInSeconds, Is.EqualTo(90));
        }
    }
}
