/*
 * Command that takes a file path as its second argument and rewrites that file as UTF-8 without a
 * byte-order mark.
 */
using System.IO;
using System.Text;


namespace WixBuilderT4Lib.CommandLine
{
    class StripUtf8Bom : ConsoleCommand
    {
        public StripUtf8Bom() : this(new string[] { })
        {
        }

        protected StripUtf8Bom(string[] args) : base(args)
        {
        }

        protected override ConsoleCommand DoClone(string[] args)
        {
            return new StripUtf8Bom(args);
        }

        protected override int RawArgsCount { get { return 2; } }

        protected override string DoGetHelpArgs()
        {
            return "<file_path>";
        }

        protected override string DoGetHelpDescription()
        {
            return "Strip UTF-8 file <file_path> of BOM.";
        }

        protected override void DoExecute()
        {
            string tmpFile = Path.GetTempFileName();
            // Reading consumes a leading BOM if present. Writing without a BOM ends every line
            // with Environment.NewLine, so line endings are normalized and a final newline is
            // added.
            File.WriteAllLines(tmpFile, File.ReadLines(FilePath, new UTF8Encoding(true)), new UTF8Encoding(false));
            // The original is deleted first because File.Move throws when the destination already
            // exists.
            File.Delete(FilePath);
            File.Move(tmpFile, FilePath);
        }

        protected override string MsgBeforeExecute { get { return "Strip '" + FilePath + "' of UTF-8 BOM..."; } }
        protected override string MsgOnErrorInExecute { get { return "Error while strip '" + FilePath + "' of UTF-8 BOM"; } }


        /// <summary>
        /// Index 0 holds the command name, as IsCorrect requires.
        /// </summary>
        string FilePath { get { return RawArgs[1]; } }

    }
}
