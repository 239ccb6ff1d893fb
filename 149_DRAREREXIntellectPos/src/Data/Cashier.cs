/*
 * Cashier with id, name and optional hire and fire dates; the setters are internal, so only this
 * assembly assigns them.
 */
using System;
using DRAREREX.Intellect.Pos.Contracts;

namespace DRAREREX.Intellect.Pos.Data
{
    public class Cashier : ICashier
    {

        public string Id { get; internal set; }

        public string Name { get; internal set; }

        public DateTime? Hired { get; internal set; }

        public DateTime? Fired { get; internal set; }
    }
}
