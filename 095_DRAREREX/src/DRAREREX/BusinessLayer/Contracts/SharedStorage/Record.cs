/*
 * Holds stored key/value records together with a revision string. RecordInfo has the same fields
 * without the value, and XConflict is an exception that carries only a message.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts.SharedStorage
{
    public class Record
    {
        public string Key { get; set; }
        public byte[] Value { get; set; }
        public string Revision { get; set; }
    }

    public class RecordInfo
    {
        public string Key { get; set; }
        public string Revision { get; set; }
    }

    public class XConflict : Exception
    {
        public XConflict(string message) : base(message) { }
    }

}
