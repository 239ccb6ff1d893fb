using System;

namespace garvito.ngp.BusinessLayer.Global
{
    /// <summary>
    /// A time zone (schedule) of the domain; roles refer to it by Id.
    /// </summary>
    public class Timezone
    {
        public Guid Id { get; set; }

        public Name Name { get; set; }
    }
}
