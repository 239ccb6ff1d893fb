/*
 * Save and Load contract with a modified flag and an event for its changes.
 */
using System;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    public interface IPersistent
    {
        void Save();
        void Load();
        bool IsModified { get; }
        event EventHandler IsModifiedChanged;
    }
}
