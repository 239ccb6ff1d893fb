/*
 * Command that writes five WiX source documents into ProjectDir\WixAutogen. Each one comes from a
 * WxsGenerator writer method, and the base class passes each method a line sink.
 */
using System;
using System.Collections.Generic;

using WixBuilderT4Lib.BuildProperties;
using WixBuilderT4Lib.WixSources;

namespace WixBuilderT4Lib.CommandLine
{
    class GenerateNgpWxs : GenerateNgp
    {
        public GenerateNgpWxs() : this(new string[] { })
        {
        }

        protected GenerateNgpWxs(string[] args) : base(args)
        {
        }

        protected override ConsoleCommand DoClone(string[] args)
        {
            return new GenerateNgpWxs(args);
        }

        protected override Dictionary<string, Action<Action<string>>> GetArtifactGenerators(WxsGenerator wxsGenerator)
        {
            // Each method group becomes an Action<Action<string>> and runs only when the base loop
            // reaches it, so the documents are produced and written in turn.
            return new Dictionary<string, Action<Action<string>>>
            {
                { "Properties.wxi",   wxsGenerator.WritePropertiesWxiDocument },
                { "Files.wxs",        wxsGenerator.WriteFilesWxsDocument },
                { "Features.wxs",     wxsGenerator.WriteFeaturesWxsDocument },
                { "FeatureFiles.wxs", wxsGenerator.WriteFeatureFilesWxsDocument },
                { "Directories.wxs",  wxsGenerator.WriteDirectoriesWxsDocument },
            };
        }

        protected override string MsgBeforeExecute { get { return "Generate *.wxs files..."; } }
        protected override string MsgOnErrorInExecute { get { return "Error while generate *.wxs files."; } }
        protected override string HelpDescriptionFirstLine
        {
            get
            {
                return "Generate *.wxs files to build `ObvetixNext_Server` project.";
            }
        }

        /// <summary>
        /// Output goes to the same WixAutogen directory that the generator reads its input files
        /// from.
        /// </summary>
        protected override string OutputDirName { get { return WixAutogenDirName; } }
    }
}
