/*
 * Holds the default-mode option; a non-null path makes the tool run watermark verification.
 */
using CommandLine;

namespace DRAREREX.Application.CmdTool
{
  public class CmdToolOptions
  {
    [Option("watermark", HelpText = "Parameter for starting Watermark utility instead of application ")]
    public string WatermarkCheckingPath { get; set; }
  }
}
