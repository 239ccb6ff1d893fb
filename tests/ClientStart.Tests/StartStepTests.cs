using System;
using System.Runtime.Serialization;
using DRAREREX.Application.Common;
using DRAREREX.Application.Common.CommandLine;
using DRAREREX.Application.LanriNix.CommandLine;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.SystemMonitor;
using NUnit.Framework;

namespace ClientStart.Tests
{
    // The start step as Program joins it: the command line is read, then AppRunInitializer.DecorateRun
    // sets up the shared services and hands the run its configuration storage.
    public class StartStepTests
    {
        [Test]
        public void CommandLineReachesTheDecoratedRun()
        {
            string cultureSeen = null;
            int exit = Helpers.ParseArgsAndRun<UiCmdOptions>(new[] { "--culture_name", "en-US" },
                opts => AppRunInitializer.DecorateRun((env, storage) =>
                {
                    cultureSeen = storage.CultureName;
                    Assert.That(ServiceLocator.GetInstance<IConfigurationStorage>(), Is.SameAs(storage));
                    Assert.That(ServiceLocator.GetInstance<SerializationBinder>(), Is.InstanceOf<OldVersionDeserializationBinder>());
                    return 3;
                }, new Environment(opts.CultureName, true), null, "Test"));

            Assert.That(exit, Is.EqualTo(3));
            Assert.That(cultureSeen, Is.EqualTo("en-US"));
        }

        // A run that throws ends with -1; an environment that fails to set up ends with 0 and never runs.
        [Test]
        public void CrashAndFailedEnvironmentEndTheRun()
        {
            bool ran = false;
            Assert.That(AppRunInitializer.DecorateRun<Environment>((env, storage) => throw new InvalidOperationException(),
                new Environment(null, true), null, "Test"), Is.EqualTo(-1));
            Assert.That(AppRunInitializer.DecorateRun<Environment>((env, storage) => { ran = true; return 3; },
                new Environment(null, false), null, "Test"), Is.EqualTo(0));
            Assert.That(ran, Is.False);
        }

        private class Environment : IApplicationEnvironment
        {
            private readonly bool _initialized;

            public Environment(string cultureName, bool initialized)
            {
                CultureName = cultureName;
                _initialized = initialized;
            }

            public string CultureName { get; }
            public bool InitializeEnvironment() => _initialized;
            public IConnectionCmdOptions ConnectionCmdOptions => null;
            public string ApplicationName => "Test";
            public bool IsTrayIconSupported => false;
            public string ApplicationSuffix => string.Empty;
            public bool IsStartedWithMonitorParameter => false;
            public int StartMonitorIndex => 0;
            public bool IsExternalSetup => false;
            public int RestApiPort => 0;
            public int AnimationTimerInterval => 0;
            public ScreenEx StartApplicationScreen => null;
            public bool IsHardwareAcceleration => false;
            public bool IsTestMode => true;
            public int OpenGLMaxTextureSize => 0;
        }
    }
}
