    
/*
 * Pairs a camera id with its IP address, both as strings.
 */
namespace DRAREREX.Intellect.Analytics.Contract
{
    public class IntellectCamera
    {
        public string Id { get; set; }
        public string Ip { get; set; }
    }
}
