/*
 * Carries the units that failed, with an empty message and an optional inner exception.
 */
namespace DRAREREX.BusinessLayer.Contracts
{
    using System;
    using System.Collections.Generic;
    using DRAREREX.BusinessLayer.Contracts.Configuration;

    public class UnitsFailedException : Exception
    {
        public IEnumerable<Norvivio.Bl.Config.Unit> Failed { get; }

        /// <summary>
        /// Settable after construction, unlike Failed.
        /// </summary>
        public IList<IUnitTypeDescriptor> Added { get; set; }

        public UnitsFailedException(IEnumerable<Norvivio.Bl.Config.Unit> failed, Exception inner = null)
            : base(string.Empty, inner)
        {
            Failed = failed;
        }
    }
}
