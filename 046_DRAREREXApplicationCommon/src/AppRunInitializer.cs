/*
 * Sets up the shared services that an application run needs, and wraps the run itself with logging
 * and crash handling. DecorateRun registers the monitor controller and the environment in the
 * ServiceLocator and resets logging. It installs the unhandled-exception hook and a serialization
 * binder, then creates a ConfigurationStorage that lives only while the supplied run function
 * executes. The remaining helpers are not called here. Each builds a service from a
 * ConfigurationStorage or IThemeManager and registers it, so a theme manager has to exist before
 * InitResourceManager can be called.
 */
namespace DRAREREX.Application.Common
{
    using global::System;
    using global::System.Diagnostics;
    using global::System.Windows.Forms;

    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.BaseUtils.Logging;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.UI.Contracts.Controllers;
    using DRAREREX.Framework.UI.Contracts.ThemeManagement;
    using DRAREREX.Framework.UI.GraphicControls.OpenGL;
    using DRAREREX.Framework.UI.ThemeManagement;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.UI.Utility.Theme;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.Contracts;
    using DRAREREX.Framework.Utility.DependencyInjector;
    
    public static class AppRunInitializer
    {
        private static readonly ILogger ContextLog = Log.WithContext(typeof(AppRunInitializer));
        
        /// <summary>
        /// Returns one of three exit codes: the value from runFunc, -1 if an exception escapes, or
        /// 0 when the environment declines to initialize. On every path the finally block logs the
        /// code and shuts the log down.
        /// </summary>
        public static int DecorateRun<TAppEnv>(
            global::System.Func<TAppEnv, ConfigurationStorage, int> runFunc,
            TAppEnv appEnvironment,
            ISystemMonitorController screenController,
            string programName)
            where TAppEnv : IApplicationEnvironment
        {
            ServiceLocator.RegisterInstance(screenController);
            ServiceLocator.RegisterInstance<IApplicationEnvironment>(appEnvironment);

            Log.Reset();
            int processId = Process.GetCurrentProcess().Id;
            ContextLog.Info("==================================================");
            ContextLog.Info($"{programName} application started, PID={processId}");
            
            int exit = 0;

            try
            {
                // Compatible text rendering is switched off only for Persian. WinForms accepts
                // this call only before the first window is created, so it has to stay ahead of
                // runFunc.
                if (GlobalizationUtils.IsPersian())
                {
                    Application.SetCompatibleTextRenderingDefault(false);
                }

                UnhandledExceptionHook.Init();

                ServiceLocator.RegisterInstance<global::System.Runtime.Serialization.SerializationBinder>(new OldVersionDeserializationBinder());

                // The using disposes the storage once runFunc returns or throws, so runFunc must
                // not keep the storage after its call ends.
                using (ConfigurationStorage configurationStorage = InitConfigurationStorage())
                {
                    // A non-empty culture name from the environment overrides the stored one. A
                    // null or empty name leaves the stored value unchanged.
                    if (!string.IsNullOrEmpty(appEnvironment.CultureName))
                    {
                        configurationStorage.CultureName = appEnvironment.CultureName;
                    }

                    // When InitializeEnvironment returns false, runFunc is skipped and 0 is
                    // returned. The finally block still runs, so the exit is logged with code 0.
                    if (!appEnvironment.InitializeEnvironment())
                    {
                        return 0;
                    }

                    exit = runFunc(appEnvironment, configurationStorage);
                }
            }
            catch (Exception ex)
            {
                ContextLog.Error(ex, "Program has been crashed");
                exit = -1;
            }
            finally
            {
                // logExited calls Log.Shutdown, so any logging after DecorateRun returns happens
                // after shutdown.
                logExited(programName, exit);
            }

            return exit;
        }

        private static void logExited(string programName, int exitCode)
        {
            ContextLog.Info($"{programName} application exited with code {exitCode}");
            ContextLog.Info("==================================================");
            Log.Shutdown();
        }

        /// <summary>
        /// The caller owns the returned storage and must dispose it, as DecorateRun does with its
        /// using block.
        /// </summary>
        public static ConfigurationStorage InitConfigurationStorage(bool monitorChanges = false)
        {
            ConfigurationStorage configurationStorage = new(monitorChanges);
            ServiceLocator.RegisterInstance<IConfigurationStorage>(configurationStorage);
            return configurationStorage;
        }
        
        public static void InitializeLocalization(ConfigurationStorage configurationStorage)
        {
            try
            {
                // Only ArgumentException is caught and logged, for example one raised for a
                // culture name that is not accepted; any other exception propagates to the caller.
                LocalizationManager.InitThreadLocalization(configurationStorage.CultureName, configurationStorage.CalendarType);
            }
            catch (ArgumentException exception)
            {
                ContextLog.Error(exception, "Initialization of specific culture was unsuccessful.");
            }
        }
        
        public static ThemeManager InitThemeManager(ConfigurationStorage configurationStorage)
        {
            Guard.ArgumentNotNull(configurationStorage, nameof(configurationStorage));
            ThemeManager themeManager = new ThemeManager { CurrentThemeName = configurationStorage.ApplicationThemeName };

            ITheme theme = themeManager.CurrentTheme;
            CheckFont(theme.NormalFontName, "NormalFont");
            CheckFont(theme.ShortSpaceFontName, "ShortSpaceFont");
            CheckFont(theme.PixelFontName, "PixelFont");

            ServiceLocator.RegisterInstance<IThemeManager>(themeManager);
            return themeManager;

            // Compares the font name the theme requests with the name that a ThemeFont built at
            // size 1 resolves to. A case-insensitive mismatch means a substitute system font is
            // used, and this only produces a warning.
            void CheckFont(ThemeFontName themeFontName, string fontId)
            {
                string currentThemeFontName = themeFontName.GetValue();
                string currentSystemFontName = new ThemeFont(themeFontName, 1f, (ThemeFontRatio)null).FontName;
                if (!string.Equals(currentThemeFontName, currentSystemFontName, StringComparison.OrdinalIgnoreCase))
                {
                    ContextLog.Warn($"The system font '{currentSystemFontName}' will be used as the theme font '{currentThemeFontName}' for {fontId}");
                }
            }
        }
        
        /// <summary>
        /// Also registers a new TextureManager as ITextureManager; only the ResourceManager is
        /// returned.
        /// </summary>
        public static ResourceManager InitResourceManager(IThemeManager themeManager)
        {
            ResourceManager resourceManager = new ResourceManager(themeManager);
            ServiceLocator.RegisterInstance<IResourceManager>(resourceManager);
            ServiceLocator.RegisterInstance<ITextureManager>(new TextureManager());
            return resourceManager;
        }
    }
}
