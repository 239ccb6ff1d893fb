namespace DRAREREX.Reporting.Pos.Models
{
    /// <summary>
    /// Process-wide static state where the analyzer publishes its progress and running flag.
    /// </summary>
    public class PVAnalizerConfig
    {        
        public static string CurrentTerminalAnalizer { get; set;}
        public static string TerminalsLeft { get; set; }
        public static bool IsRunanalyze { get; set; }
    }
}
