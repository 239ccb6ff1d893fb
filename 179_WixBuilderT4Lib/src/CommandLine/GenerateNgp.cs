/*
 * Shared base for the commands that generate files from the build settings. It reads each setting
 * from an environment variable named with the "WIXBL_" prefix and builds a typed property for it.
 * It collects these into a PropertiesContext and initialises a WxsGenerator from input files in
 * ProjectDir\WixAutogen. It then writes every artifact the subclass lists into
 * ProjectDir\OutputDirName. Each artifact is gathered as lines first and written as UTF-8 without
 * BOM.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using WixBuilderT4Lib.BuildProperties;
using WixBuilderT4Lib.WixSources;

namespace WixBuilderT4Lib.CommandLine
{
    abstract class GenerateNgp : ConsoleCommand
    {
        protected GenerateNgp(string[] args) : base(args)
        {
        }

        /// <summary>
        /// Only the command name itself is expected as an argument.
        /// </summary>
        protected override int RawArgsCount { get { return 1; } }

        protected override string DoGetHelpArgs()
        {
            return string.Empty;
        }

        protected override string DoGetHelpDescription()
        {
            List<string> helpMsg = new List<string> { HelpDescriptionFirstLine
                                                      , "    Mandatory environment variables:" };

            // Lists one variable per build property, e.g. "      WIXBL_ProjectDir".
            helpMsg.AddRange(BuildProperties.Keys.Select(name => "      " + GetEnvVarName(name)));

            return string.Join(Environment.NewLine, helpMsg);
        }

        protected override void DoExecute()
        {
            // Each factory receives the property name and its environment value; the first missing
            // variable throws before any file is read or written.
            PropertiesContext propertiesContext = new PropertiesContext(BuildProperties.Select(kv => (kv.Key, kv.Value))
                                                                                        .Select(kv => kv.Value(kv.Key, GetBuildProperty(kv.Key)))
                                                                                        .ToArray());

            WxsGenerator wxsGenerator = WxsGenerator.InitFromFiles(WixItemsNameIdPrefix
                                                                   , propertiesContext
                                                                   , Path.Combine(GetBuildProperty(BuildPropertyName_ProjectDir), WixAutogenDirName)
                                                                   , WixFilesMapQcsv
                                                                   , WixPropertiesQcsv
                                                                   , WixAdditionalXmls);

            // Artifacts are written one after another, so a failure in a later one leaves the
            // earlier files already written.
            foreach (KeyValuePair<string, Action<Action<string>>> tupleArtifactAction in GetArtifactGenerators(wxsGenerator))
            {
                string artifactName      = tupleArtifactAction.Key;
                Action<Action<string>> generateArtifact = tupleArtifactAction.Value;

                List<string> lines = new List<string>();
                // The generator pushes each line through this callback, and the lines are gathered
                // before the file is written.
                generateArtifact(l => lines.Add(l));

                // Overwrites any existing file; the output directory must already exist or
                // File.WriteAllLines throws.
                File.WriteAllLines(Path.Combine(GetBuildProperty(BuildPropertyName_ProjectDir), OutputDirName, artifactName),
                                   lines,
                                   new UTF8Encoding(false));
            }
        }

        protected abstract Dictionary<string, Action<Action<string>>> GetArtifactGenerators(WxsGenerator wxsGenerator);

        readonly string[] WixAdditionalXmls = new string[]{ "wix-additional-directories.xml"
                                                      , "wix-additional-featurefiles.xml"
                                                      , "wix-additional-features.xml"
                                                      , "wix-additional-files.xml"
                                                      };


        private string GetEnvVarName(string buildPropName)
        {
            // For example "Platform" becomes "WIXBL_Platform".
            return "WIXBL_" + buildPropName;
        }


        /// <summary>
        /// Maps each build property name to a factory for its typed property; the keys also define
        /// which environment variables are required. The Platform factory ignores the name and uses
        /// its own fixed "Platform".
        /// </summary>
        readonly Dictionary<string, Func<string, string, IProperty>> BuildProperties = new Dictionary<string, Func<string, string, IProperty>>
        {
            { "SolutionDir"                , (n, v) => new Property(n, v) }
           ,{ BuildPropertyName_ProjectDir , (n, v) => new Property(n, v) }
            , { "Platform"                 , (n, v) => new Platform(v) }
            , { "DistributeDemoKey"        , (n, v) => new BoolProperty(n, v) }
            , { "RequestedLanguages"       , (n, v) => new StrArrayProperty(n, v) }
            , { "VendorName"               , (n, v) => new Property(n, v) }
            , { "ProductName"              , (n, v) => new Property(n, v) }
            , { "NgpServiceName"           , (n, v) => new Property(n, v) }
            , { "NgpServiceDisplayName"    , (n, v) => new Property(n, v) }
            , { "NgpServiceDescription"    , (n, v) => new Property(n, v) }
            , { "CloudUrl"                 , (n, v) => new Property(n, v) }
        };

        string GetBuildProperty(string name)
        {
            // Guards against asking for a name that has no factory and so is not listed in the
            // help.
            if (!BuildProperties.ContainsKey(name))
                throw new Exception("Internal: Build property " + name + " is not expected.");

            string varName = GetEnvVarName(name);
            string result = Environment.GetEnvironmentVariable(varName);
            // A variable that is set but empty passes this check, since only null counts as
            // missing.
            if (result == null)
                throw new Exception("Environment variable " + varName + " not exists.");

            return result;
        }

        protected abstract string HelpDescriptionFirstLine { get; }
        protected abstract string OutputDirName { get; } 

        const string BuildPropertyName_ProjectDir = "ProjectDir";
        protected const string WixAutogenDirName  = "WixAutogen";

        const string WixItemsNameIdPrefix = "SRV";

        const string WixFilesMapQcsv   = "wix-files-map.qcsv";
        const string WixPropertiesQcsv = "wix-properties.qcsv";
    }
}
