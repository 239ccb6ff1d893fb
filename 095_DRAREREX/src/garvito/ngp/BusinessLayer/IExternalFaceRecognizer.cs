using Drarerex.Ngp.BusinessLayer.Configuration;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// An external face recognition service a host works with (older business layer): a face list at an address, with
    /// its settings (address, port, recognizer type, list id).
    /// </summary>
    public interface IExternalFaceRecognizer : IComponent, IConfigurable
    {
    }
}
