using System;

namespace garvito.ngp.BusinessLayer.Global
{
    /// <summary>
    /// A group of cameras of the domain; groups nest under a root group.
    /// </summary>
    public class Group
    {
        public Guid Id { get; set; }

        public Name Name { get; set; }
    }
}
