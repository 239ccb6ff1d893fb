using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    /// <summary>
    /// Объект этого класса является заглушкой
    /// </summary>
    public class FakeUnit : BaseUnit
    {

        /// <summary>
        /// With no application, the type name falls back to the class name.
        /// </summary>
        public FakeUnit()
            : base(null)
        {
        }
    }
}
