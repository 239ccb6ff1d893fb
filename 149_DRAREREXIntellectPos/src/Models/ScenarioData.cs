/*
 * Event count for one scenario, identified by name and integer id.
 */
namespace DRAREREX.Intellect.Pos.Models
{
    public class ScenarioData
    {
        public string ScenarioName { get; set; }
        public int ScenarioId { get; set; }
        public int CountEvents { get; set; }
    }
}
