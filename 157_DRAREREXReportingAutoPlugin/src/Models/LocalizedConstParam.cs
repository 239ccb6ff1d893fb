/*
 * Pairs a constant parameter name with its localized display text.
 */
namespace DRAREREX.Reporting.AutoPlugin.Models
{
    public class LocalizedConstParam
    {
        public string Name { get; set; }
        public string LocalizedName { get; set; }
    }
}
