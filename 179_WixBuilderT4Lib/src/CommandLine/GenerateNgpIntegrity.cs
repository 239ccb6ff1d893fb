/*
 * Command that writes three list files into ProjectDir\Integrity. Each file holds one path per
 * line, taken from WxsGenerator.GetBinariesPathToSignFeature for fixed pairs of feature and
 * directory. "core.list" joins the paths of two features in the order the pairs are listed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using WixBuilderT4Lib.BuildProperties;
using WixBuilderT4Lib.WixSources;

namespace WixBuilderT4Lib.CommandLine
{
    class GenerateNgpIntegrity : GenerateNgp
    {
        /// <summary>
        /// The public parameterless instance serves as the prototype; real instances come from
        /// DoClone.
        /// </summary>
        public GenerateNgpIntegrity() : this(new string[] { })
        {
        }

        protected GenerateNgpIntegrity(string[] args) : base(args)
        {
        }

        protected override ConsoleCommand DoClone(string[] args)
        {
            return new GenerateNgpIntegrity(args);
        }

        protected override Dictionary<string, Action<Action<string>>> GetArtifactGenerators(WxsGenerator wxsGenerator)
        {
            // Keys are output file names inside OutputDirName; each value lists the features whose
            // paths go into that file.
            return new Dictionary<string, Action<Action<string>>>
            {
                { "raft.list",        MakeWriteFileAction(wxsGenerator, new Dictionary<string, string>{ { "server.raft"      , "DIR_SRV_Product" } }) },
                { "core.list",        MakeWriteFileAction(wxsGenerator, new Dictionary<string, string>{ { "server.anytype"   , "DIR_SRV_Product" }
                                                                                                      , { "server.standalone" , "DIR_SRV_Product" } }) },
                { "core-client.list", MakeWriteFileAction(wxsGenerator, new Dictionary<string, string>{ { "client"           , "DIR_SRV_Product" } }) },
            };
        }

        private static Action<Action<string>> MakeWriteFileAction(WxsGenerator wxsGenerator, Dictionary<string, string> components)
        {
            // The paths are looked up eagerly here, while the dictionary is built, so a failing
            // lookup stops the command before any list file is written.
            string[] paths = components.Select(kv => wxsGenerator.GetBinariesPathToSignFeature(kv.Key, kv.Value)).SelectMany(x => x).ToArray();
            return writeAction =>
            {
                foreach(string path in paths)
                    writeAction(path);
            };
        }

        protected override string MsgBeforeExecute { get { return "Generate integrity files..."; } }
        protected override string MsgOnErrorInExecute { get { return "Error while generate integrity files."; } }
        protected override string HelpDescriptionFirstLine
        {
            get
            {
                return "Generate integrity files to build `ObvetixNext_Server` project.";
            }
        }

        protected override string OutputDirName { get { return "Integrity"; } }
    }
}
