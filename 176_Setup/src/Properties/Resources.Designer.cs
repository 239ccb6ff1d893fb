namespace Setup.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Setup.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со strong-typing.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string Absent
        {
            get
            {
                return ResourceManager.GetString("Absent", resourceCulture);
            }
        }
        
        internal static string Acrobat
        {
            get
            {
                return ResourceManager.GetString("Acrobat", resourceCulture);
            }
        }
        
        internal static string BASE
        {
            get
            {
                return ResourceManager.GetString("BASE", resourceCulture);
            }
        }
        
        internal static string ClientDescription
        {
            get
            {
                return ResourceManager.GetString("ClientDescription", resourceCulture);
            }
        }
        
        internal static string Delete_obvetixNext_before_install_obvetixOne
        {
            get
            {
                return ResourceManager.GetString("Delete_obvetixNext_before_install_obvetixOne", resourceCulture);
            }
        }
        
        internal static string Delete_obvetixNext_before_install_obvetixOne_caption
        {
            get
            {
                return ResourceManager.GetString("Delete_obvetixNext_before_install_obvetixOne_caption", resourceCulture);
            }
        }
        
        internal static string Dotnet45
        {
            get
            {
                return ResourceManager.GetString("Dotnet45", resourceCulture);
            }
        }
        
        internal static string Dotnet46
        {
            get
            {
                return ResourceManager.GetString("Dotnet46", resourceCulture);
            }
        }
        
        internal static string DRIVERS
        {
            get
            {
                return ResourceManager.GetString("DRIVERS", resourceCulture);
            }
        }
        
        internal static string ErrorBadWinVer
        {
            get
            {
                return ResourceManager.GetString("ErrorBadWinVer", resourceCulture);
            }
        }
        
        internal static string ErrorFindMstFiles
        {
            get
            {
                return ResourceManager.GetString("ErrorFindMstFiles", resourceCulture);
            }
        }
        
        internal static string Finish
        {
            get
            {
                return ResourceManager.GetString("Finish", resourceCulture);
            }
        }
        
        internal static string Guardant_amd64
        {
            get
            {
                return ResourceManager.GetString("Guardant_amd64", resourceCulture);
            }
        }
        
        internal static string Guardant_x86
        {
            get
            {
                return ResourceManager.GetString("Guardant_x86", resourceCulture);
            }
        }
        
        internal static string InstallationWizard
        {
            get
            {
                return ResourceManager.GetString("InstallationWizard", resourceCulture);
            }
        }
        
        internal static string Installed
        {
            get
            {
                return ResourceManager.GetString("Installed", resourceCulture);
            }
        }
        
        internal static string InstallFailed
        {
            get
            {
                return ResourceManager.GetString("InstallFailed", resourceCulture);
            }
        }
        
        internal static string InstallFinished
        {
            get
            {
                return ResourceManager.GetString("InstallFinished", resourceCulture);
            }
        }
        
        internal static string Installing
        {
            get
            {
                return ResourceManager.GetString("Installing", resourceCulture);
            }
        }
        
        internal static string InstallSuccess
        {
            get
            {
                return ResourceManager.GetString("InstallSuccess", resourceCulture);
            }
        }

        internal static string IsToInstallTreeColumnHeaderText
        {
            get
            {
                return ResourceManager.GetString("IsToInstallTreeColumnHeaderText", resourceCulture);
            }
        }
        
        internal static string Message_ErrorToClient
        {
            get
            {
                return ResourceManager.GetString("Message_ErrorToClient", resourceCulture);
            }
        }
        
        internal static string Newerversion
        {
            get
            {
                return ResourceManager.GetString("Newerversion", resourceCulture);
            }
        }
        
        internal static string Nodistr
        {
            get
            {
                return ResourceManager.GetString("Nodistr", resourceCulture);
            }
        }
        
        internal static string Oldversion
        {
            get
            {
                return ResourceManager.GetString("Oldversion", resourceCulture);
            }
        }
        
        internal static string Postgres
        {
            get
            {
                return ResourceManager.GetString("Postgres", resourceCulture);
            }
        }
        
        internal static string Program_SetLanguage_Invalid_language_parameter
        {
            get
            {
                return ResourceManager.GetString("Program_SetLanguage_Invalid_language_parameter", resourceCulture);
            }
        }
        
        internal static string RaftLauncher_x64
        {
            get
            {
                return ResourceManager.GetString("RaftLauncher_x64", resourceCulture);
            }
        }
        
        internal static string RaftLauncher_x86
        {
            get
            {
                return ResourceManager.GetString("RaftLauncher_x86", resourceCulture);
            }
        }
        
        internal static string RaftServerDescription
        {
            get
            {
                return ResourceManager.GetString("RaftServerDescription", resourceCulture);
            }
        }
        
        internal static string RebootRequest
        {
            get
            {
                return ResourceManager.GetString("RebootRequest", resourceCulture);
            }
        }
        
        internal static string REDIST
        {
            get
            {
                return ResourceManager.GetString("REDIST", resourceCulture);
            }
        }
        
        internal static string Redist2005_x86
        {
            get
            {
                return ResourceManager.GetString("Redist2005_x86", resourceCulture);
            }
        }
        
        internal static string Redist2008_x64
        {
            get
            {
                return ResourceManager.GetString("Redist2008_x64", resourceCulture);
            }
        }
        
        internal static string Redist2008_x86
        {
            get
            {
                return ResourceManager.GetString("Redist2008_x86", resourceCulture);
            }
        }
        
        internal static string Redist2010_x64
        {
            get
            {
                return ResourceManager.GetString("Redist2010_x64", resourceCulture);
            }
        }
        
        internal static string Redist2010_x86
        {
            get
            {
                return ResourceManager.GetString("Redist2010_x86", resourceCulture);
            }
        }
        
        internal static string Reinstall
        {
            get
            {
                return ResourceManager.GetString("Reinstall", resourceCulture);
            }
        }
        
        internal static string ServerClientDescription
        {
            get
            {
                return ResourceManager.GetString("ServerClientDescription", resourceCulture);
            }
        }
        
        internal static string vcredist2013_x64
        {
            get
            {
                return ResourceManager.GetString("vcredist2013_x64", resourceCulture);
            }
        }
        
        internal static string vcredist2013_x86
        {
            get
            {
                return ResourceManager.GetString("vcredist2013_x86", resourceCulture);
            }
        }
        
        internal static string vcredist2017_x641
        {
            get
            {
                return ResourceManager.GetString("vcredist2017_x641", resourceCulture);
            }
        }
        
        internal static string vcredist2017_x861
        {
            get
            {
                return ResourceManager.GetString("vcredist2017_x861", resourceCulture);
            }
        }
        
        internal static string Version_being_installed_not_compatible_caption
        {
            get
            {
                return ResourceManager.GetString("Version_being_installed_not_compatible_caption", resourceCulture);
            }
        }
        
        internal static string Version_being_installed_not_compatible_text
        {
            get
            {
                return ResourceManager.GetString("Version_being_installed_not_compatible_text", resourceCulture);
            }
        }
    }
}
