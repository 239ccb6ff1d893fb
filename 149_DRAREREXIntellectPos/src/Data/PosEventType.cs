/*
 * Pairs a CLR Type with a display name for IPosEventType; the constructor sets both once, and
 * their setters are private.
 */
using DRAREREX.Intellect.Pos.Contracts;
using System;

namespace DRAREREX.Intellect.Pos.Data
{
    class PosEventType : IPosEventType
    {
        public PosEventType(Type type, string name)
        {
            Type = type;
            DisplayName = name;
        }
        public Type Type { get; private set; }
        public string DisplayName { get; private set; }
    }
}
