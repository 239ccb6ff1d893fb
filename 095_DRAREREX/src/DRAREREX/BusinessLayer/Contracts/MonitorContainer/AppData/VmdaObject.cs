/*
 * One tracked object at a Timestamp: Id, numeric ObjectType, box edges, optional color,
 * temperature, unique id and name.
 */
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using System;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData
{
    public struct VmdaObject
    {
        public int Id { get; set; }
        public int ObjectType { get; set; }
        public Double Left { get; set; }
        public Double Top { get; set; }
        public Double Right { get; set; }
        public Double Bottom { get; set; }
        public Norvivio.Bl.Primitive.HsvColor Hsv { get; set; }
        /// <summary>
        /// Temperature is a class, so a default VmdaObject has a null Temperature.
        /// </summary>
        public Temperature Temperature { get; set; }
        public DateTime Timestamp { get; set; }
        public int? UniqueObjectId { get; set; }
        public string ObjectName { get; set; }
    }
}
