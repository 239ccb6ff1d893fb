/*
 * Describes a detector by string id and name, plus text for both lane directions.
 */
namespace DRAREREX.Intellect.Auto.Models {

  public class Detector {

    public string Id { get; set; }
    public string Name { get; set; }
    public string ForwardLaneDirection { get; set; }
    public string BackwardLaneDirection { get; set; }
    
  }

}
