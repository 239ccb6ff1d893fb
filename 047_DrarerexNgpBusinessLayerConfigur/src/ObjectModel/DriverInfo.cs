/*
 * Pairs a driver's name with its version, as a value type.
 */
using System;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    struct DriverInfo
    {
        public string Name{get; set;}
        public DriverVersion Version{get; set;}
    }
}
